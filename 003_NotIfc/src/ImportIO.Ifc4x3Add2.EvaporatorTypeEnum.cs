/*
 * Maps IFC text to Entry<IfcEvaporatorTypeEnum> and back. Null, inheritance and ".." are handled
 * as fixed tokens, and other text is matched by member name after trimming whitespace and dots.
 */
using System;

namespace NotIfc
{
    using NotIfc.Ifc4x3Add2;

    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcEvaporatorTypeEnum> result)
        {
            // Trimming here lets the exact string tests below ignore outer whitespace; a null
            // reference throws.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcEvaporatorTypeEnum>(DataEntry.Null, IfcEvaporatorTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcEvaporatorTypeEnum>(DataEntry.Inheritance, IfcEvaporatorTypeEnum.NULL);
                return true;
            }
            // This branch must run before the general parse, since ".." with its dots removed is
            // empty and would fail.
            if (data == "..")
            {
                result = new Entry<IfcEvaporatorTypeEnum>(DataEntry.Value, IfcEvaporatorTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcEvaporatorTypeEnum);
            // When parsing fails, value falls back to the enum default and the entry is tagged
            // Invalid.
            if (Enum.TryParse<IfcEvaporatorTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcEvaporatorTypeEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcEvaporatorTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // Zero-valued members print $, matching the Null case, rather than a
                        // dotted name.
                        return data.Value != 0 ? "." + data.Value.ToString() + "." : "$";
                    case DataEntry.Null:
                        return "$";
                    case DataEntry.Invalid:
                        return "ERROR";
                    case DataEntry.Inheritance:
                        return "*";
                }
                return "ERROR";
        }
    }
}
