/*
 * Moves IfcVibrationIsolatorTypeEnum values between file text and Entry form. The reader sorts
 * input into Null, Inheritance or Value/Invalid states and returns false only for Invalid. The
 * writer turns those states back into "$", "*", a dotted name or "ERROR".
 */
using System;
using NotIfc.Ifc2x3;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcVibrationIsolatorTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcVibrationIsolatorTypeEnum>(DataEntry.Null, IfcVibrationIsolatorTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcVibrationIsolatorTypeEnum>(DataEntry.Inheritance, IfcVibrationIsolatorTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<IfcVibrationIsolatorTypeEnum>(DataEntry.Value, IfcVibrationIsolatorTypeEnum.NOTDEFINED);
                return true;
            }

            // Enum.TryParse also accepts a numeric string such as "3" and comma-separated names,
            // and stores them as Value even when no member has that number.
            var success = Enum.TryParse<IfcVibrationIsolatorTypeEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcVibrationIsolatorTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcVibrationIsolatorTypeEnum> data)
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

                // Reached for Invalid entries, so a failed parse is not silently written as "$".
                default:
                    return "ERROR";
            }
        }
    }
}
