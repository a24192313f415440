using System;
using Newtonsoft.Json;

namespace Obtevia.Telemetry
{
	[Serializable]
    public class PageViewEnvelope : Envelope
    {
	    /// <summary>
	    /// Also used as the baseType inside PageViewData.
	    /// </summary>
	    public static string Type = "PageViewData";
	    
	    [JsonProperty(PropertyName = "data")]
	    public PageViewData Data;

		/// <summary>
		/// Constructor which takes a Page View Telemetry object.
		/// </summary>
		/// <param name="pageViewTelemetry"></param>
		public PageViewEnvelope(PageViewTelemetry pageViewTelemetry) : base(Type, pageViewTelemetry.Header.TimeStamp)
		{
			Data = new PageViewData(pageViewTelemetry);
		}
    }
}
