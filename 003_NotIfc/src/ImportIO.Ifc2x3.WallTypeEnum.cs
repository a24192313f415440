/*
 * Handles IfcWallTypeEnum text both ways. Special markers map to fixed entries, and other input
 * goes through Enum.TryParse after its dots are trimmed. Writing turns Null, Inheritance and a
 * zero Value into "$" or "*", and other values into ".NAME.".
 */
using System;
using NotIfc.Ifc2x3;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcWallTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcWallTypeEnum>(DataEntry.Null, IfcWallTypeEnum.NULL);
                return true;
            }

            // "*" records an inherited attribute. NULL is only a placeholder value, because the
            // state carries the meaning.
            if (data == "*")
            {
                result = new Entry<IfcWallTypeEnum>(DataEntry.Inheritance, IfcWallTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<IfcWallTypeEnum>(DataEntry.Value, IfcWallTypeEnum.NOTDEFINED);
                return true;
            }

            // For "..WALL.." both leading and both trailing dots go, so the lenient trim also
            // accepts doubled dots.
            var success = Enum.TryParse<IfcWallTypeEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcWallTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcWallTypeEnum> data)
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
                    // Covers Invalid and any state the cases above do not name.
                    return "ERROR";
            }
        }
    }
}
