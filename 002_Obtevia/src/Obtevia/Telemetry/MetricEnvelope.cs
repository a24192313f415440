/*
 * Wraps a MetricTelemetry in an envelope typed "MetricData", timestamped from the telemetry
 * header, whose data holds one Metric plus the telemetry's two property dictionaries. MetricData
 * decides the metric kind: a positive Count yields an aggregation carrying count, max, min and
 * standard deviation, otherwise a plain measurement with only name and value.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtevia.Telemetry
{
	[Serializable]
	public class MetricEnvelope : Envelope
	{
		/// <summary>
		/// Also used by MetricData as its BaseType, so envelope and data name the same type.
		/// </summary>
		public static string Type = "MetricData";
		
		[JsonProperty(PropertyName = "data")]
		public MetricData Data;

		/// <summary>
		/// Constructor which takes a Metric Telemetry object.
		/// </summary>
		/// <param name="metricTelemetry"></param>
		public MetricEnvelope(MetricTelemetry metricTelemetry) : base(Type, metricTelemetry.Header.TimeStamp)
		{
			Data = new MetricData(metricTelemetry);
		}
	}

	/// <summary>
	/// System variables for a telemetry item.
	/// </summary>
	[Serializable]
	public class MetricData
	{
		[JsonProperty(PropertyName = "baseType")]
		public string BaseType;
		[JsonProperty(PropertyName = "baseData")]
		public MetricBaseData BaseData;
		[JsonProperty(PropertyName = "properties")]
		public Dictionary<string, string> Properties;

		public MetricData(MetricTelemetry metricTelemetry)
		{
			BaseType = MetricEnvelope.Type;
			
			// Example: QTelemetry.TrackMetric("latency", 12) sets Count to 1, Max and Min to 12
			// and StandardDeviation to 0, so this picks the aggregation branch; a Count of 0 or
			// below picks the measurement.
			var metric = metricTelemetry.Count > 0
				? new Metric(metricTelemetry.Name, metricTelemetry.Value, metricTelemetry.Count, metricTelemetry.Max,
				             metricTelemetry.Min, metricTelemetry.StandardDeviation)
				: new Metric(metricTelemetry.Name, metricTelemetry.Value);
			
			BaseData = new MetricBaseData(metric, metricTelemetry.BaseDataProperties);
			Properties = metricTelemetry.DataProperties;
		}
	}

	[Serializable]
	public class MetricBaseData
	{
		[JsonProperty(PropertyName = "metrics")]
		public Metric[] Metrics;
		[JsonProperty(PropertyName = "properties")]
		public Dictionary<string, string> Properties;

		public MetricBaseData(Metric metric, Dictionary<string, string> properties)
		{
			Metrics = new[] {metric};
			Properties = properties;
		}
	}

	[Serializable]
	public class Metric
	{
		/// <summary>
		/// Values written to the kind field: 0 for a single measurement, 1 for an aggregate.
		/// </summary>
		public const int Measurement = 0;
		public const int Aggregation = 1;
		
		[JsonProperty(PropertyName = "name")]
		public string Name;
		[JsonProperty(PropertyName = "value")]
		public double Value;
		[JsonProperty(PropertyName = "kind")]
		public int Kind;
		[JsonProperty(PropertyName = "count")]
		public int Count;
		[JsonProperty(PropertyName = "min")]
		public double Min;
		[JsonProperty(PropertyName = "max")]
		public double Max;
		[JsonProperty(PropertyName = "stdDev")]
		public double StdDev;

		/// <summary>
		/// Count, Min, Max and StdDev keep their default of 0 in a measurement.
		/// </summary>
		public Metric(string metricName, double value)
		{
			Name = metricName;
			Value = value;
			Kind = Measurement;
		}

		/// <summary>
		/// Takes max before min, and both are doubles, so a swapped call still compiles; StdDev
		/// stays 0 here.
		/// </summary>
		public Metric(string metricName, double value, int count, double max, double min)
		{
			Name = metricName;
			Value = value;
			Kind = Aggregation;
			Count = count;
			Max = max;
			Min = min;
		}

		public Metric(string metricName, double value, int count, double max, double min, double stdDev)
		{
			Name = metricName;
			Value = value;
			Kind = Aggregation;
			Count = count;
			Max = max;
			Min = min;
			StdDev = stdDev;
		}
	}
	
}
