/*
 * Parses and writes IfcExternalSpatialElementTypeEnum tokens. The parser returns true for the
 * null, inheritance and empty-enumeration tokens and for recognised member names, and false with
 * an Invalid entry otherwise; the writer maps each DataEntry tag back to text.
 */
using System;

namespace NotIfc
{
    using NotIfc.Ifc4x3Add2;

    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcExternalSpatialElementTypeEnum> result)
        {
            // Trimmed first, so "  $" and "$" are treated alike by the tests below.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcExternalSpatialElementTypeEnum>(DataEntry.Null, IfcExternalSpatialElementTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcExternalSpatialElementTypeEnum>(DataEntry.Inheritance, IfcExternalSpatialElementTypeEnum.NULL);
                return true;
            }
            // Needed because ".." with its outer dots removed is an empty string, which no member
            // name matches.
            if (data == "..")
            {
                result = new Entry<IfcExternalSpatialElementTypeEnum>(DataEntry.Value, IfcExternalSpatialElementTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcExternalSpatialElementTypeEnum);
            // The dots are trimmed from both ends, so ".NAME." matches NAME exactly, with case
            // significant.
            if (Enum.TryParse<IfcExternalSpatialElementTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcExternalSpatialElementTypeEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcExternalSpatialElementTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // Members with underlying number zero print $, the same as Null.
                        return data.Value != 0 ? "." + data.Value.ToString() + "." : "$";
                    case DataEntry.Null:
                        return "$";
                    case DataEntry.Invalid:
                        return "ERROR";
                    case DataEntry.Inheritance:
                        return "*";
                }
                // Returned only if Data is outside the four handled tags.
                return "ERROR";
        }
    }
}
