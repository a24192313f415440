/*
 * Converts IfcUnitEnum attributes between STEP-style text and an Entry that pairs a DataEntry
 * state with the enum value. TryFromIfcString reads text and ToIfcString writes it back. There is
 * no ".." case here, so ".." trims to an empty name, fails to parse and yields Invalid.
 */
using System;
using NotIfc.Ifc2x3;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcUnitEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcUnitEnum>(DataEntry.Null, IfcUnitEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcUnitEnum>(DataEntry.Inheritance, IfcUnitEnum.NULL);
                return true;
            }

            // Trim('.') strips every outer dot, turning ".NAME." into "NAME". The match is
            // case-sensitive, and on failure value holds the enum's zero value, which is stored
            // with Invalid.
            var success = Enum.TryParse<IfcUnitEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcUnitEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcUnitEnum> data)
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
                    return "ERROR";
            }
        }
    }
}
