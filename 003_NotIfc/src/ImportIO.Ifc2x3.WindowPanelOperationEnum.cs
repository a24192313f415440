/*
 * Converts IfcWindowPanelOperationEnum attributes to and from STEP tokens. The parser returns true
 * for the Null, Inheritance and Value outcomes, and returns false with an Invalid entry otherwise.
 * The formatter maps each DataEntry state back to a token.
 */
using System;
using NotIfc.Ifc2x3;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcWindowPanelOperationEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcWindowPanelOperationEnum>(DataEntry.Null, IfcWindowPanelOperationEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcWindowPanelOperationEnum>(DataEntry.Inheritance, IfcWindowPanelOperationEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<IfcWindowPanelOperationEnum>(DataEntry.Value, IfcWindowPanelOperationEnum.NOTDEFINED);
                return true;
            }

            // Trace: " .NAME. " is trimmed by the first Trim, loses its dots here, and parses to
            // Value NAME if that member exists. Otherwise the zero value is stored with Invalid.
            var success = Enum.TryParse<IfcWindowPanelOperationEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcWindowPanelOperationEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcWindowPanelOperationEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";

                case DataEntry.Inheritance:
                    return "*";

                case DataEntry.Value:
                    // The zero value is treated like an absent one, so a Value entry holding it
                    // round-trips as Null.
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
