using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Obtevia.Telemetry
{
	/// <summary>
	/// System variables for a RequestTelemetry item.
	/// </summary>
	[Serializable]
	public class RequestData
	{
        [JsonProperty(PropertyName = "baseType")]
        public string BaseType;
        
        [JsonProperty(PropertyName = "baseData")]
        public RequestBaseData BaseData;
        
		[JsonProperty(PropertyName = "properties")]
		public Dictionary<string, string> Properties;

		/// <summary>
		/// The telemetry's Id is passed along when set; otherwise the base data makes its own.
		/// </summary>
		public RequestData(RequestTelemetry requestTelemetry)
		{
			BaseType = RequestEnvelope.Type;
			BaseData = new RequestBaseData(requestTelemetry.Name, requestTelemetry.BaseDataProperties, requestTelemetry.Measurements, requestTelemetry.Url, requestTelemetry.Duration, requestTelemetry.ResponseCode, requestTelemetry.Success);
			if (requestTelemetry.Id != null)
				BaseData.Id = requestTelemetry.Id;
			Properties = requestTelemetry.DataProperties;
		}
	}

	[Serializable]
	public class RequestBaseData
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

		[JsonProperty(PropertyName = "responseCode")]
		public string ResponseCode;

		[JsonProperty(PropertyName = "success")]
		public bool Success;


		public RequestBaseData(string name, Dictionary<string, string> properties, Dictionary<string, double> measurements, string url, System.TimeSpan duration, string responseCode, bool success)
		{
			Name = name;
			Properties = properties;
			Measurements = measurements;
			// A new Guid is generated here as a default; RequestData replaces it with
			// RequestTelemetry.Id when one is set.
			Id = System.Guid.NewGuid().ToString();
			Url = url;
			Duration = duration;
			ResponseCode = responseCode;
			Success = success;
		}
	}
}
