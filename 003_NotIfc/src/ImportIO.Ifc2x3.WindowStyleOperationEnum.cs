/*
 * Converts the window style panel arrangement between STEP text and Entry. In this enum NULL is 0
 * and NOTDEFINED is 11. The reader gives ".." the value 11 and gives "$" the state Null, and the
 * writer sends a Value of 0 back to "$".
 */
using System;
using NotIfc.Ifc2x3;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcWindowStyleOperationEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcWindowStyleOperationEnum>(DataEntry.Null, IfcWindowStyleOperationEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcWindowStyleOperationEnum>(DataEntry.Inheritance, IfcWindowStyleOperationEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                // Trace: ".." becomes Value NOTDEFINED (11), which the writer emits as
                // ".NOTDEFINED.".
                result = new Entry<IfcWindowStyleOperationEnum>(DataEntry.Value, IfcWindowStyleOperationEnum.NOTDEFINED);
                return true;
            }

            // Example: ".TRIPLE_PANEL_TOP." trims to "TRIPLE_PANEL_TOP" and parses to 6. "2" also
            // parses, to DOUBLE_PANEL_VERTICAL.
            var success = Enum.TryParse<IfcWindowStyleOperationEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcWindowStyleOperationEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcWindowStyleOperationEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";

                case DataEntry.Inheritance:
                    return "*";

                case DataEntry.Value:
                    // default here is NULL (0), so a parsed ".NULL." is written back as "$".
                    if (data.Value == default)
                    {
                        return "$";
                    }
                    return "." + data.Value + ".";

                default:
                    return "ERROR";
            }
        }
    }
}
