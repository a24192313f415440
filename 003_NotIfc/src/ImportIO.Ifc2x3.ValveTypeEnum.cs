/*
 * Parses IfcValveTypeEnum text into an Entry and formats it back. The marker strings "$",
 * "INLINE(-1)", "*" and ".." are checked before any enum parsing, and each one returns success.
 * Only a name that Enum.TryParse rejects returns false.
 */
using System;
using NotIfc.Ifc2x3;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcValveTypeEnum> result)
        {
            // Outer whitespace is removed first so that " $ " still hits the Null case. A null
            // string throws here.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcValveTypeEnum>(DataEntry.Null, IfcValveTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcValveTypeEnum>(DataEntry.Inheritance, IfcValveTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<IfcValveTypeEnum>(DataEntry.Value, IfcValveTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse<IfcValveTypeEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcValveTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcValveTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";

                case DataEntry.Inheritance:
                    return "*";

                case DataEntry.Value:
                    if (data.Value == default)
                    {
                        return "$";
                    }
                    // The enum's ToString supplies the name, so a Value of NOTDEFINED is written
                    // as ".NOTDEFINED.", even when it was read from "..".
                    return "." + data.Value + ".";

                default:
                    // Invalid entries, and any other DataEntry state, produce the literal "ERROR"
                    // rather than a STEP token.
                    return "ERROR";
            }
        }
    }
}
