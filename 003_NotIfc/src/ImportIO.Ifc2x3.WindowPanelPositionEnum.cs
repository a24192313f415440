/*
 * Translates IfcWindowPanelPositionEnum between text and Entry. Parsing checks the special tokens
 * in a fixed order and then tries an enum name. Formatting switches on the entry's DataEntry state
 * and never consults the value for Null or Inheritance.
 */
using System;
using NotIfc.Ifc2x3;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcWindowPanelPositionEnum> result)
        {
            data = data.Trim();
            // Comparisons are ordinal and exact, so "inline(-1)" is not caught here and goes on to
            // the enum parse.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcWindowPanelPositionEnum>(DataEntry.Null, IfcWindowPanelPositionEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcWindowPanelPositionEnum>(DataEntry.Inheritance, IfcWindowPanelPositionEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<IfcWindowPanelPositionEnum>(DataEntry.Value, IfcWindowPanelPositionEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse<IfcWindowPanelPositionEnum>(data.Trim('.'), out var value);
            // On failure the out value is the zero value, so an Invalid entry never carries the
            // rejected text.
            result = new Entry<IfcWindowPanelPositionEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcWindowPanelPositionEnum> data)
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
                    // This branch keeps unrecognised states from being written as valid tokens.
                    return "ERROR";
            }
        }
    }
}
