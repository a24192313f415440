/*
 * Base class for telemetry envelopes serialized to JSON. The constructors set the item name and
 * timestamp, SetContext attaches the key and tags, and ToPayload turns the whole object, including
 * the fields of derived types, into indented JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtevia.Telemetry
{
  [Serializable]
  public abstract class Envelope : IEnvelope
  {
    [JsonProperty(PropertyName = "iKey")]
    public string Key;

    [JsonProperty(PropertyName = "time")]
    public DateTime Time;

    [JsonProperty(PropertyName = "name")]
    public string Name;

    [JsonProperty(PropertyName = "tags")]
    public Dictionary<string, string> Tags;

    public Envelope(string name, DateTime time)
    {
      Initialize(name, time);
    }

    public Envelope(string name, DateTime time, string instrumentationKey, Dictionary<string, string> tags)
    {
      Initialize(name, time);
      SetContext(instrumentationKey, tags);
    }

    protected void Initialize(string name, DateTime time)
    {
      Name = name;
      Time = time;
    }

    public void SetContext(string instrumentationKey, Dictionary<string, string> tags)
    {
      Key = instrumentationKey;
      Tags = tags;
    }

    public virtual string ToPayload()
    {
      // A null or empty Key yields null instead of JSON, so SetContext must run before a payload
      // can be produced.
      return string.IsNullOrEmpty(Key) ? null : JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented, LogUtils.CreateJsonSettings());
    }
  }
}
