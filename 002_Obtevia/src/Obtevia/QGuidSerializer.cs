/*
 * Converts QGuid values through one shared instance. Binary uses the QGuid overloads of the reader
 * and writer, and JSON uses the IfcGuid text in both directions.
 */
using Newtonsoft.Json.Linq;
using System.IO;

namespace Obtevia
{
    public class QGuidSerializer : ISerializer<QGuid>
    {
        private QGuidSerializer() { }
        public static readonly QGuidSerializer Instance = new QGuidSerializer();
        public QGuid FromBinary(BinaryReader reader) => reader.ReadQGuid();
        
        public QGuid FromJson(JToken token)
        {
            string text = (string)token;
            return new QGuid(in text);
        }

        public void ToBinary(QGuid value, BinaryWriter writer) => writer.Write(value);

        public JToken ToJson(QGuid value) => value.IfcGuid;
    }
}
