/*
 * Opening this named scope also records an Information event named after it, with the given
 * parameters, once the base scope is set up.
 */
using System.Runtime.CompilerServices;

namespace Obtevia.Telemetry
{
	public class TelemetryLoggerScope : NamedScope
	{
		public TelemetryLoggerScope(LoggerScope parent, QLogArea logAreaFlag, in string name,
		                            System.Collections.Generic.Dictionary<string, object> parameters = null)
			: base(parent, logAreaFlag, in name)
		{
			QTelemetry.TrackEvent(name, parameters);
		}
	}
}
