/*
 * Parses and prints external spatial element type entries. A parse returns true only with a Null,
 * Inheritance or Value entry, and false only with an Invalid one, which ToIfcString turns into
 * ERROR. A caller that ignores the return value therefore writes ERROR for bad input.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcExternalSpatialElementTypeEnum> result)
        {
            // Outer whitespace is removed once, so every following comparison and the parse see
            // the same text; null data throws.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcExternalSpatialElementTypeEnum>(DataEntry.Null, Ifc4.IfcExternalSpatialElementTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcExternalSpatialElementTypeEnum>(DataEntry.Inheritance, Ifc4.IfcExternalSpatialElementTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                // The value is NOTDEFINED rather than NULL, so the entry is written back with dots
                // instead of as $.
                result = new Entry<Ifc4.IfcExternalSpatialElementTypeEnum>(DataEntry.Value, Ifc4.IfcExternalSpatialElementTypeEnum.NOTDEFINED);
                return true; 
            }

            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcExternalSpatialElementTypeEnum value);
            result = new Entry<Ifc4.IfcExternalSpatialElementTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcExternalSpatialElementTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == Ifc4.IfcExternalSpatialElementTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
