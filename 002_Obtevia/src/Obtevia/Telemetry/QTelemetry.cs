/*
 * Static entry points that build event, metric and exception telemetry and hand it to QLog. Each
 * first resolves the effective log area and returns at once if that level and area are disabled.
 * Otherwise, under a lock on one shared instance, it creates the telemetry, merges caller
 * parameters into its base data properties and logs it at the same level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Obtevia.Log;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Obtevia.Telemetry
{
	public class QTelemetry
	{
		/// <summary>
		/// Serves only as the lock object, so the three Track methods never run their build-and-log
		/// steps at the same time.
		/// </summary>
		private static QTelemetry _instance = new QTelemetry();

		public static void TrackEvent(string name, Dictionary<string, object> parameters = null)
		{
			var logArea = QLog.Instance.LogScopeProvider.EffectiveLogArea();
			if (!QLog.Instance.IsEnabled(QLogLevel.Information, logArea))
			{
				return;
			}
			lock (_instance)
			{
				EventTelemetry telemetry = new EventTelemetry(new LogMessageHeader(QLogLevel.Information, logArea), name);
				telemetry.BaseDataProperties = GetBaseDataProperties(telemetry, parameters);
				QLog.LogTelemetry(QLogLevel.Information, telemetry);
			}
		}
		
		public static void TrackMetric(string name, double value, int? count = null, double? max = null, double? min = null, double? standardDeviation = null, Dictionary<string, object> parameters = null)
		{
			var logArea = QLog.Instance.LogScopeProvider.EffectiveLogArea();
			if (!QLog.Instance.IsEnabled(QLogLevel.Information, logArea))
			{
				return;
			}

			lock (_instance)
			{
				// Missing aggregates are filled so that a single value reads as a sample of one:
				// Count 1, Max and Min equal to the value, and deviation 0.
				MetricTelemetry telemetry = new MetricTelemetry(new LogMessageHeader(QLogLevel.Information, logArea), name)	
				{
					Value = value,
					Count = count ?? 1,
					Max = max ?? value,
					Min = min ?? value,
					StandardDeviation = standardDeviation ?? 0
				};
			
				telemetry.BaseDataProperties = GetBaseDataProperties(telemetry, parameters);
				QLog.LogTelemetry(QLogLevel.Information, telemetry);
			}
		}
		
		public static void TrackException(QLogLevel level, Exception e, Dictionary<string, object> parameters = null)
		{
			var logArea = QLog.Instance.LogScopeProvider.EffectiveLogArea();
			if (!QLog.Instance.IsEnabled(level, logArea))
			{
				return;
			}

			lock (_instance)
			{
				var exceptionTelemetry = new ExceptionTelemetry(new LogMessageHeader(level, logArea), e);
				exceptionTelemetry.BaseDataProperties = GetBaseDataProperties(exceptionTelemetry, parameters);
				QLog.LogTelemetry(level, exceptionTelemetry);
			}
		}
		

		/// <summary>
		/// Each parameter value becomes a string via ToString, a null value stays null, and null
		/// parameters give an empty start. Caller keys beat context properties, which in turn beat
		/// the telemetry's own. For example, parameters {user:a} with context {user:b, env:x} yield
		/// {user:a, env:x}.
		/// </summary>
		static Dictionary<string, string> GetBaseDataProperties(BaseTelemetry t, Dictionary<string, object> parameters = null)
		{
			var properties = parameters?.ToDictionary(k => k.Key, v => v.Value?.ToString());
			if (properties == null)
			{
				properties = new Dictionary<string, string>();
			}

			//Merge parameters with context properties and telemetry properties, first value per key wins
			return 
				properties.Concat(Context.Current().GetProperties())
				          .Concat(t.BaseDataProperties)
				          .GroupBy(kv => kv.Key)
	                      .ToDictionary(g => g.Key, g => g.First().Value);
		}
	}
}
