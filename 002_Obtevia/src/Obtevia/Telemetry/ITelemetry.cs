/*
 * Declares telemetry contracts: a five-step severity scale, an envelope that takes an
 * instrumentation key and tags and yields a string payload, and an item that carries a header,
 * builds an envelope and renders readable text.
 */
using System.Collections.Generic;
using System.Security.Principal;

namespace Obtevia.Telemetry
{
    /// <summary>
    /// Values rise with severity, so a comparison such as level &gt;= Warning matches Warning,
    /// Error and Critical.
    /// </summary>
    public enum SeverityLevel
    {
        /// <summary>Verbose severity level.</summary>
        Verbose = 0,

        /// <summary>Information severity level.</summary>
        Information = 1,

        /// <summary>Warning severity level.</summary>
        Warning = 2,

        /// <summary>Error severity level.</summary>
        Error = 3,

        /// <summary>Critical severity level.</summary>
        Critical = 4,
    }

    public interface IEnvelope
    {
        string ToPayload();

        void SetContext(string instrumentationKey, Dictionary<string, string> tags);
    }

    public interface ITelemetry
    {
        LogMessageHeader Header { get; set; }
        IEnvelope ToEnvelope();
        string ToReadableString();
    }
}
