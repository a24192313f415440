/*
 * Converts IfcEngineTypeEnum values between Entry and IFC tokens. The parser recognises null,
 * inheritance and empty-enumeration tokens directly and matches member names otherwise; the writer
 * switches on DataEntry to choose the token.
 */
using System;

namespace NotIfc
{
    using NotIfc.Ifc4x3Add2;

    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcEngineTypeEnum> result)
        {
            // After trimming, "  *  " is treated as the inheritance token below.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcEngineTypeEnum>(DataEntry.Null, IfcEngineTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcEngineTypeEnum>(DataEntry.Inheritance, IfcEngineTypeEnum.NULL);
                return true;
            }
            // The ".." token is special-cased to NOTDEFINED; stripping its dots would leave an
            // empty name that cannot parse.
            if (data == "..")
            {
                result = new Entry<IfcEngineTypeEnum>(DataEntry.Value, IfcEngineTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcEngineTypeEnum);
            // On a failed match the out value is the enum default and ent remains Invalid.
            if (Enum.TryParse<IfcEngineTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcEngineTypeEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcEngineTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // The zero check sends a zero underlying value to $ instead of ".NAME.".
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
