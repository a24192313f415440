/*
 * Builds the data part of a page view envelope from a PageViewTelemetry. PageViewData sets the
 * base type and the outer properties, and PageViewBaseData carries name, properties, measurements,
 * id, url and duration. Values are read once when constructed, and the dictionaries are shared
 * with the telemetry rather than copied.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtevia.Telemetry
{
	/// <summary>
	/// System variables for a telemetry item.
	/// </summary>
    [Serializable]
	public class PageViewData
	{
        [JsonProperty(PropertyName = "baseType")]
        public string BaseType;
        
        [JsonProperty(PropertyName = "baseData")]
        public PageViewBaseData BaseData;


		[JsonProperty(PropertyName = "properties")]
		public Dictionary<string, string> Properties;

        public PageViewData(PageViewTelemetry pageViewTelemetry)
        {
            // Same type string as PageViewEnvelope, so the data and its envelope agree.
            BaseType = PageViewEnvelope.Type;
            // BaseDataProperties fills the base data's properties while DataProperties fills the
            // outer properties, so the two dictionaries end up at different levels of the JSON.
            BaseData = new PageViewBaseData(pageViewTelemetry.Name, pageViewTelemetry.BaseDataProperties, pageViewTelemetry.Measurements, pageViewTelemetry.Id, pageViewTelemetry.Url, pageViewTelemetry.Duration);
            Properties = pageViewTelemetry.DataProperties;
        }
	}


    [Serializable]
    public class PageViewBaseData
    {
        [JsonProperty(PropertyName = "name")]
        public string Name;

		[JsonProperty(PropertyName = "properties")]
		public Dictionary<string, string> Properties;

        [JsonProperty(PropertyName = "measurements")]
        public Dictionary<string, double> Measurements;
        
        [JsonProperty(PropertyName = "id")]
        public string Id;
        
        [JsonProperty(PropertyName = "url")]
        public string Url;
        
        [JsonProperty(PropertyName = "duration")]
        public System.TimeSpan Duration;
        

        public PageViewBaseData(string name, Dictionary<string, string> properties, Dictionary<string, double> measurements, string id, string url, System.TimeSpan duration)
        {
            Name = name;
            Properties = properties;
            Measurements = measurements;
            Id = id;
            Url = url;
            Duration = duration;
        }
    }

}
