/*
 * Packs an object-definition identifier into one uint, with a Source tag in bits 16–23 and a
 * 16-bit suffix in the low 16 bits, so equality and hashing work on that single value. The public
 * constructors build ids only for the IFC-merged and Obtevia-static sources. The private
 * constructor, also reached through Deserialize, accepts any source byte. Info maps the suffix
 * back through the lookup for its source, and Serialize and Deserialize use the same
 * byte-then-ushort layout.
 */
using System;
using System.IO;

namespace Obtevia.MicroIfc
{
    public readonly struct ObjectId : IEquatable<ObjectId>
    {
        /// <summary>
        /// Shifting right by 16 and truncating to a byte recovers the tag; the top 8 bits of _data
        /// are always zero.
        /// </summary>
        public Source Source => (Source) (byte) (_data >>16);
        private ushort _suffix => (ushort) _data;
        private readonly uint _data;

        public static readonly ObjectId Null = new ObjectId(Source.Null, 0);

        /// <summary>
        /// Any id with suffix 0 counts as null whatever its source, but == compares the raw value,
        /// so such an id need not equal Null.
        /// </summary>
        public bool IsNull => Source == Source.Null || _suffix == 0;

        public IfcObjectDefinitionEnum AsIfcObjectDefinitionEnum => Source == Source.IfcExpressMerged ? (IfcObjectDefinitionEnum)_suffix : IfcObjectDefinitionEnum.Null;

        public ObteviaObjectDefinitionEnum AsObjectDefEnumObtevia => Source == Source.ObteviaStatic ? (ObteviaObjectDefinitionEnum)_suffix : ObteviaObjectDefinitionEnum.Null;

        public ObjectId(IfcObjectDefinitionEnum value) : this(Source.IfcExpressMerged, (ushort)value)
        {
        }

        public ObjectId(ObteviaObjectDefinitionEnum value) : this(Source.ObteviaStatic, (ushort)value)
        {
        }

        private ObjectId(Source source, ushort suffix)
        {
            // Example: a source whose byte value is 2, with suffix 5, packs to 0x00020005.
            this._data = ((uint) (byte) source << 16) | suffix;
        }

        public DeclarationTable.ObjectDefInfo Info()
        {
            switch (Source)
            {
                case Source.IfcExpressMerged: return ObjectInfo.GetObjectDefInfo((IfcObjectDefinitionEnum) _suffix);
                case Source.ObteviaStatic: return ObteviaObjectDefinitionEnumInfo.Info((ObteviaObjectDefinitionEnum) _suffix);
                case Source.ObteviaSql:
                case Source.ObteviaSavedType:
                case Source.Post4X:
                    throw new NotImplementedException();
            }
            throw new NotImplementedException();
        }

        public bool Equals(ObjectId that)
        {
            return this._data == that._data;
        }

        public static bool operator ==(ObjectId left, ObjectId right)
        {
            return left._data == right._data;
        }

        public static bool operator !=(ObjectId left, ObjectId right)
        {
            return left._data != right._data;
        }

        public override bool Equals(Object obj)
        {
            if (obj is ObjectId)
            {
                ObjectId other = (ObjectId)obj;
                return this._data == other._data;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return (int) _data;
        }

        public void Serialize(BinaryWriter writer)
        {
            // Writes three bytes, the tag and then the suffix as a ushort, which Deserialize must
            // read back in this same order.
            writer.Write((byte)Source);
            writer.Write(_suffix);
        }

        public static ObjectId Deserialize(BinaryReader reader)
        {
            byte src = reader.ReadByte();
            ushort suff = reader.ReadUInt16();
            return new ObjectId((Source)src, suff);
        }
    }
}
