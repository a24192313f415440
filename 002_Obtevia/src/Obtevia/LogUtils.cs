using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Obtevia
{
    public static class LogUtils
    {
        /// <summary>
        /// Settings for log and telemetry JSON: nulls left out, enums by name, times as UTC ISO 8601.
        /// </summary>
        public static JsonSerializerSettings CreateJsonSettings() => new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc,
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            Converters = { new StringEnumConverter() }
        };
    }
}
