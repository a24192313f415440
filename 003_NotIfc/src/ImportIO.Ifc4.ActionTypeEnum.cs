/*
 * Converts IfcActionTypeEnum attributes between STEP text and Entry. The reader settles the marker
 * tokens before it calls Enum.TryParse, and the writer needs the DataEntry state to choose between
 * "$", "*", ".NAME." and "ERROR".
 */
using System;
using NotIfc.Ifc4;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcActionTypeEnum> result)
        {
            data = data.Trim();
            // Both forms collapse to Null. NULL is stored only as a filler value.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcActionTypeEnum>(DataEntry.Null, IfcActionTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcActionTypeEnum>(DataEntry.Inheritance, IfcActionTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<IfcActionTypeEnum>(DataEntry.Value, IfcActionTypeEnum.NOTDEFINED);
                return true;
            }

            // Trim('.') removes all outer dots, so ".NAME" and "NAME." parse the same as ".NAME.".
            var success = Enum.TryParse<IfcActionTypeEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcActionTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcActionTypeEnum> data)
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
                    return "." + data.Value + ".";

                default:
                    // Returned for Invalid entries.
                    return "ERROR";
            }
        }
    }
}
