/*
 * Wraps an exception telemetry item in an envelope named ExceptionData, timestamped from the
 * telemetry header, with its details under data.
 */
using System;
using Newtonsoft.Json;

namespace Obtevia.Telemetry
{
  [Serializable]
  public class ExceptionEnvelope : Envelope
  {
    public static string Type = "ExceptionData";

    [JsonProperty(PropertyName = "data")]
    public ExceptionData Data;

    public ExceptionEnvelope(ExceptionTelemetry exceptionTelemetry)
      : base(Type, exceptionTelemetry.Header.TimeStamp)
    {
      Data = new ExceptionData(exceptionTelemetry);
    }
  }
}
