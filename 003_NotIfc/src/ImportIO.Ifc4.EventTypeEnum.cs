/*
 * Converts event type entries between Entry form and text. Five kinds of input succeed: $ and
 * INLINE(-1) as null, * as inheritance, .. as NOTDEFINED, and a dotted or bare member name. A bare
 * name parses because trimming dots from text that has none leaves it unchanged.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcEventTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcEventTypeEnum>(DataEntry.Null, Ifc4.IfcEventTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcEventTypeEnum>(DataEntry.Inheritance, Ifc4.IfcEventTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcEventTypeEnum>(DataEntry.Value, Ifc4.IfcEventTypeEnum.NOTDEFINED);
                return true; 
            }

            // The match is case-sensitive, so the text must equal the member name exactly.
            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcEventTypeEnum value);
            result = new Entry<Ifc4.IfcEventTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcEventTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // This keeps NULL out of dotted output; $ is the only null token written.
                    if (data.Value == Ifc4.IfcEventTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
