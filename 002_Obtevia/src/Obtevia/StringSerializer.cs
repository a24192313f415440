/*
 * Converts strings through one shared instance. Binary uses BinaryWriter's length-prefixed
 * strings, and JSON maps to and from a plain string token.
 */
using Newtonsoft.Json.Linq;
using System.IO;

namespace Obtevia
{
    public class StringSerializer : ISerializer<string>
    {
        private StringSerializer() { }
        public static readonly StringSerializer Instance = new StringSerializer();
        public string FromBinary(BinaryReader reader) => reader.ReadString();
        
        public string FromJson(JToken token) => (string)token;

        public void ToBinary(string value, BinaryWriter writer) => writer.Write(value);

        public JToken ToJson(string value) => value;
    }
}
