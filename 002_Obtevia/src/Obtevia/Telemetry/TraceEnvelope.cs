/*
 * Wraps a TraceTelemetry in an envelope typed "MessageData", timestamped from the telemetry
 * header. MessageData holds the base type and the outer properties, and MessageBaseData carries
 * the name, base properties, measurements and message. All of these are read once at construction,
 * with the dictionaries shared by reference.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtevia.Log;

namespace Obtevia.Telemetry
{
	[Serializable]
	public class TraceEnvelope : Envelope
	{
		/// <summary>
		/// Reused by MessageData as its BaseType, so data and envelope name one type.
		/// </summary>
		public static string Type = "MessageData";
		
		[JsonProperty(PropertyName = "data")]
		public MessageData Data;

		/// <summary>
		/// Constructor which takes a Trace Telemetry object.
		/// </summary>
		/// <param name="traceTelemetry"></param>
		public TraceEnvelope(TraceTelemetry traceTelemetry) : base(Type, traceTelemetry.Header.TimeStamp)
		{
			Data = new MessageData(traceTelemetry);
		}
	}

	/// <summary>
	/// System variables for a telemetry item.
	/// </summary>
	[Serializable]
	public class MessageData
	{

		[JsonProperty(PropertyName = "baseType")]
		public string BaseType;
		[JsonProperty(PropertyName = "baseData")]
		public MessageBaseData BaseData;
		[JsonProperty(PropertyName = "properties")]
		public Dictionary<string, string> Properties;
		
		public MessageData(TraceTelemetry traceTelemetry)
		{
			BaseType = TraceEnvelope.Type;
			// For a TraceTelemetry, Name and Message come from the same constructor argument, so
			// both fields carry the message text unless one is changed afterwards.
			BaseData = new MessageBaseData(traceTelemetry.Name, traceTelemetry.BaseDataProperties, traceTelemetry.Measurements, traceTelemetry.Message);
			Properties = traceTelemetry.DataProperties;
		}
	}


	[Serializable]
	public class MessageBaseData
	{
		[JsonProperty(PropertyName = "name")]
		public string Name;
		[JsonProperty(PropertyName = "properties")]
		public Dictionary<string, string> Properties;
		[JsonProperty(PropertyName = "measurements")]
		public Dictionary<string, double> Measurements;
		[JsonProperty(PropertyName = "message")]
		public string Message;

		public MessageBaseData(string name, Dictionary<string, string> properties, Dictionary<string, double> measurements, string message)
		{
			Name = name;
			Properties = properties;
			Measurements = measurements;
			Message = message;
		}
	}
}
