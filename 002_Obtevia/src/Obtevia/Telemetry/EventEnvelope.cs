/*
 * Wraps an event telemetry item in the envelope layout: the envelope's data field holds baseType,
 * then baseData with the event name, its base properties and its measurements, then a separate
 * properties map. The constructor takes the timestamp from the telemetry header and builds
 * EventData, which in turn builds EventBaseData, so one EventTelemetry feeds all three levels.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtevia.Telemetry
{
  [Serializable]
  public class EventEnvelope : Envelope
  {
    public static string Type = "EventData";

    [JsonProperty(PropertyName = "data")]
    public EventData Data;

    public EventEnvelope(EventTelemetry eventTelemetry)
      : base(Type, eventTelemetry.Header.TimeStamp)
    {
      Data = new EventData(eventTelemetry);
    }
  }

  [Serializable]
  public class EventData
  {
    [JsonProperty(PropertyName = "baseType")]
    public string BaseType;

    [JsonProperty(PropertyName = "baseData")]
    public EventBaseData BaseData;

    [JsonProperty(PropertyName = "properties")]
    public Dictionary<string, string> Properties;

    public EventData(EventTelemetry eventTelemetry)
    {
      // The same Type string names the envelope and marks baseType, so both read EventData.
      BaseType = EventEnvelope.Type;
      BaseData = new EventBaseData(eventTelemetry.Name, eventTelemetry.BaseDataProperties, eventTelemetry.Metrics);
      Properties = eventTelemetry.DataProperties;
    }
  }

  [Serializable]
  public class EventBaseData
  {
    [JsonProperty(PropertyName = "name")]
    public string Name;

    [JsonProperty(PropertyName = "properties")]
    public Dictionary<string, string> Properties;

    [JsonProperty(PropertyName = "measurements")]
    public Dictionary<string, double> Measurements;

    public EventBaseData(string name, Dictionary<string, string> properties, Dictionary<string, double> measurements)
    {
      Name = name;
      Properties = properties;
      Measurements = measurements;
    }
  }
}
