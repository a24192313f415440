/*
 * Describes a page view by name, with optional URL, duration, identifier and numeric measurements,
 * and converts it into a page view envelope.
 */
using System;
using System.Collections.Generic;

namespace Obtevia.Telemetry
{
  public class PageViewTelemetry : BaseTelemetry
  {
    /// <summary>
    /// Stays null until a caller assigns it, because no constructor creates the dictionary.
    /// </summary>
    public Dictionary<string, double> Measurements;
    public string Id;
    public string Url;
    public TimeSpan Duration;

    public PageViewTelemetry(LogMessageHeader header, string name) : base(header, name) { }
    
    public PageViewTelemetry(LogMessageHeader header, string name, string url) : base(header, name)
    {
      Url = url;
    }

    public PageViewTelemetry(LogMessageHeader header, string name, string url, TimeSpan duration) : base(header, name)
    {
      Url = url;
      Duration = duration;
    }

    public override IEnvelope ToEnvelope()
    {
      return new PageViewEnvelope(this);
    }
  }
}
