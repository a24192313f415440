/*
 * Reads and writes IfcWorkControlTypeEnum attributes. The reader always assigns result and reports
 * success for every state except Invalid. The writer emits a token for each state and falls back
 * to "ERROR".
 */
using System;
using NotIfc.Ifc2x3;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcWorkControlTypeEnum> result)
        {
            // Trimming happens once up front, so every later comparison works on the clean text.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcWorkControlTypeEnum>(DataEntry.Null, IfcWorkControlTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcWorkControlTypeEnum>(DataEntry.Inheritance, IfcWorkControlTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<IfcWorkControlTypeEnum>(DataEntry.Value, IfcWorkControlTypeEnum.NOTDEFINED);
                return true;
            }

            // A name is matched case-sensitively, so ".notdefined." fails and yields Invalid.
            var success = Enum.TryParse<IfcWorkControlTypeEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcWorkControlTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcWorkControlTypeEnum> data)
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
                        // Writing "$" for the zero value keeps unset values in the same form as
                        // explicit nulls.
                        return "$";
                    }
                    return "." + data.Value + ".";

                default:
                    return "ERROR";
            }
        }
    }
}
