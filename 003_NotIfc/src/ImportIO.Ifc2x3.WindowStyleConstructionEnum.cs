/*
 * Maps IfcWindowStyleConstructionEnum attributes between STEP text and Entry. The reader is the
 * entry point for imported strings, and its result feeds the writer. Together they round-trip "$",
 * "*" and dotted names, while ".." comes back as ".NOTDEFINED.".
 */
using System;
using NotIfc.Ifc2x3;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcWindowStyleConstructionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcWindowStyleConstructionEnum>(DataEntry.Null, IfcWindowStyleConstructionEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcWindowStyleConstructionEnum>(DataEntry.Inheritance, IfcWindowStyleConstructionEnum.NULL);
                return true;
            }

            // ".." is the only way to reach NOTDEFINED through this shortcut. A literal
            // ".NOTDEFINED." reaches it through Enum.TryParse below.
            if (data == "..")
            {
                result = new Entry<IfcWindowStyleConstructionEnum>(DataEntry.Value, IfcWindowStyleConstructionEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse<IfcWindowStyleConstructionEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcWindowStyleConstructionEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcWindowStyleConstructionEnum> data)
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
                    // The dots are added around the member name, so a value of NOTDEFINED prints
                    // as ".NOTDEFINED.".
                    return "." + data.Value + ".";

                default:
                    // Invalid falls through to here.
                    return "ERROR";
            }
        }
    }
}
