/*
 * Converts MeasureType enum values to a 16-bit unsigned number in binary and to the member name in
 * JSON. Its constructor is private, so the shared Instance is the only one.
 */
using Newtonsoft.Json.Linq;
using Obtevia.Units;
using System;
using System.IO;

namespace Obtevia
{
    public class MeasureTypeSerializer : ISerializer<MeasureType>
    {
        private MeasureTypeSerializer() { }
        public static readonly MeasureTypeSerializer Instance = new MeasureTypeSerializer();
        public MeasureType FromBinary(BinaryReader reader) => (MeasureType)reader.ReadUInt16();

        public MeasureType FromJson(JToken token)
        {
            string typeName = token.ToString();
            // Enum.Parse throws for a name not defined on MeasureType, and it is case-sensitive
            // here.
            return (MeasureType)Enum.Parse(typeof(MeasureType), typeName);
        }

        public void ToBinary(MeasureType value, BinaryWriter writer) => writer.Write((ushort)value);
        
        public JToken ToJson(MeasureType value) => value.ToString();
    }
}
