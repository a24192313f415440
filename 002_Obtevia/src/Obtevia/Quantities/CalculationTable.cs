using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obtevia.Library;

namespace Obtevia.Quantities
{
    /// <summary>
    /// Stores and loads quantity calculator parameters for use in calculations.
    /// </summary>
    public class CalculationTable : ILibraryHolder
    {
        /// <summary>
        /// File name used when the table is stored as JSON.
        /// </summary>
        public const string FILE_NAME = "CalculationTable.json";
        
        /// <summary>
        /// Written as "FileVersion" in the JSON produced by ToJson.
        /// </summary>
        public const ushort CURRENT_FILE_VERSION = 1;

        /// <summary>
        /// Loads the quantity calculation table from a stream containing a json representation of the table.
        /// </summary>
        /// <param name="jsonStream">Stream containing a json representation of the quantity calculation table.</param>
        /// <returns>The quantity calculation table loaded from the json file.</returns>
        public static CalculationTable LoadFromJson(Stream jsonStream)
        {
            using JsonTextReader jsonReader = new JsonTextReader(new StreamReader(jsonStream));
            // Content that is not a JSON object gives null here, which is passed on to
            // LoadFromJObject.
            JObject jObject = JToken.ReadFrom(jsonReader) as JObject;

            return LoadFromJObject(jObject);
        }

        /// <summary>
        /// Loads the quantity calculation table from a json object.
        /// </summary>
        /// <param name="jObject">a json representation of the quantity calculation table.</param>
        /// <returns>The quantity calculation table contained in the json object.</returns>
        private static CalculationTable LoadFromJObject(JObject jObject)
        {
            // The JSON content is not read; a new empty table is returned whatever the input
            // holds.
            return new CalculationTable();
        }

        public static CalculationTable LoadFromBinary(BinaryReader reader)
        {
            return new CalculationTable();
        }

        public JObject ToJson()
        {
            // Produces a version field and an empty "Data" object.
            JObject jsonData = new JObject { { "FileVersion", CURRENT_FILE_VERSION }, { "Data", new JObject() } };

            return jsonData;
        }
        
        public void Serialize(BinaryWriter writer)
        {

        }
        
        public QuantityCalculator GetCalculator(string externalReferenceId)
        {
            // Always returns null, so callers must handle a missing calculator.
            return null;
        }
    }
}
