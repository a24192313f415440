using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Obtevia.Telemetry
{
	[Serializable]
    public class RequestEnvelope : Envelope
    {
	    /// <summary>
	    /// Also used as the baseType inside RequestData.
	    /// </summary>
	    public static string Type = "RequestData";
	    
	    [JsonProperty(PropertyName = "data")]
	    public RequestData Data;

		/// <summary>
		/// Constructor which takes a Request Telemetry object.
		/// </summary>
		/// <param name="requestTelemetry"></param>
		public RequestEnvelope(RequestTelemetry requestTelemetry) : base(Type, requestTelemetry.Header.TimeStamp)
		{
			Data = new RequestData(requestTelemetry);
		}
    }
}
