/*
 * Reads and writes IfcElementCompositionEnum tokens through Entry. Unlike the other parsers here,
 * it has no special case for "..", so that token goes through Enum.TryParse like any other name.
 */
using System;

namespace NotIfc
{
    using NotIfc.Ifc4x3Add2;

    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcElementCompositionEnum> result)
        {
            data = data.Trim();
            // $ and INLINE(-1) both give a Null entry holding the NULL member, and the method
            // returns true.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcElementCompositionEnum>(DataEntry.Inheritance, IfcElementCompositionEnum.NULL);
                return true;
            }
            // With no ".." branch above, ".." is stripped to an empty string, Enum.TryParse fails,
            // and the result is Invalid with a false return.
            var ent = DataEntry.Invalid;
            var value = default(IfcElementCompositionEnum);
            // The dots are stripped from both ends, so ".NAME." is matched as NAME,
            // case-sensitively.
            if (Enum.TryParse<IfcElementCompositionEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcElementCompositionEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcElementCompositionEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // A zero-valued member prints $, the same as Null.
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
