/*
 * Handles IfcActionRequestTypeEnum in the same token scheme. "$" and "INLINE(-1)" become Null, "*"
 * becomes Inheritance, ".." becomes NOTDEFINED, and other text is parsed as a dotted member name.
 * ToIfcString maps the result back to text.
 */
using System;
using NotIfc.Ifc4;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcActionRequestTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcActionRequestTypeEnum>(DataEntry.Null, IfcActionRequestTypeEnum.NULL);
                return true;
            }

            // The Inheritance case returns before any parsing, so "*" never reaches Enum.TryParse.
            if (data == "*")
            {
                result = new Entry<IfcActionRequestTypeEnum>(DataEntry.Inheritance, IfcActionRequestTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<IfcActionRequestTypeEnum>(DataEntry.Value, IfcActionRequestTypeEnum.NOTDEFINED);
                return true;
            }

            // Success picks the Value state. Failure picks Invalid and leaves the zero value in
            // the entry.
            var success = Enum.TryParse<IfcActionRequestTypeEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcActionRequestTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcActionRequestTypeEnum> data)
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
                    // The name comes from the enum's ToString, so renaming a member changes the
                    // written token.
                    return "." + data.Value + ".";

                default:
                    return "ERROR";
            }
        }
    }
}
