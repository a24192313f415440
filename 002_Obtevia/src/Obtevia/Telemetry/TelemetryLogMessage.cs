using System.Runtime.CompilerServices;

namespace Obtevia.Telemetry
{
	/// <summary>
	/// A telemetry log message
	/// </summary>
	public class TelemetryLogMessage : LogMessage
	{
		/// <summary>
		/// Telemetry object holding the actual content of the log message
		/// </summary>
		public readonly ITelemetry Telemetry;

		public TelemetryLogMessage(LogMessageHeader header, ITelemetry telemetry) : base(header)
		{
			this.Telemetry = telemetry;
		}

		public override string ToReadableString()
		{
			return "Telemetry:\n" + Telemetry.ToReadableString();
		}

		public override string ToJsonString()
		{
			// The tags are read before the envelope is built and are applied to it only if it
			// exists.
			var tags = Telemetry.Header.LogContext.GetTags();

			var envelope = Telemetry.ToEnvelope();
			if (envelope == null)
			{
				// Telemetry without an envelope produces an empty string, so callers must handle
				// empty output.
				return "";
			}
			envelope.SetContext(QEnvironment.ApplicationInsightsInstrumentationKey, tags);
			return envelope.ToPayload();
		}
	}
}
