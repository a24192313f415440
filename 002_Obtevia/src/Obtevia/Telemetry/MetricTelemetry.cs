/*
 * Carries a metric's aggregate statistics, meaning value, count, max, min and standard deviation,
 * on top of the shared base telemetry fields, and converts itself into a metric envelope.
 */
namespace Obtevia.Telemetry
{
    public class MetricTelemetry : BaseTelemetry
    {
        public double Value;
        public int Count;
        public double Max;
        public double Min;
        public double StandardDeviation;

        public MetricTelemetry(LogMessageHeader header) : base(header) { }

        public MetricTelemetry(LogMessageHeader header, string name) : base(header, name) { }

        /// <summary>
        /// Overrides the base conversion, so each telemetry kind picks its own envelope type.
        /// </summary>
        public override IEnvelope ToEnvelope()
        {
          return new MetricEnvelope(this);
        }
    }
}
