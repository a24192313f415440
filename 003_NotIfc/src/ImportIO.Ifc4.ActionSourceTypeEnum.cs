/*
 * Parses IfcActionSourceTypeEnum tokens into Entry values and formats them back. Only a failed
 * enum parse makes the reader return false, and only entries in the Value state reach the
 * dotted-name output.
 */
using System;
using NotIfc.Ifc4;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcActionSourceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcActionSourceTypeEnum>(DataEntry.Null, IfcActionSourceTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcActionSourceTypeEnum>(DataEntry.Inheritance, IfcActionSourceTypeEnum.NULL);
                return true;
            }

            // Without this check, ".." would trim to nothing and be rejected as Invalid.
            if (data == "..")
            {
                result = new Entry<IfcActionSourceTypeEnum>(DataEntry.Value, IfcActionSourceTypeEnum.NOTDEFINED);
                return true;
            }

            // Numeric text such as "7" is accepted by Enum.TryParse even if no member has that
            // value.
            var success = Enum.TryParse<IfcActionSourceTypeEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcActionSourceTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcActionSourceTypeEnum> data)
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
                    // For an undefined numeric value, ToString yields digits, so the output looks
                    // like ".7.".
                    return "." + data.Value + ".";

                default:
                    return "ERROR";
            }
        }
    }
}
