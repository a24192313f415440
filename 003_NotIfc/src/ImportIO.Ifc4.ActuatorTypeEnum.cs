/*
 * Moves IfcActuatorTypeEnum values between file text and Entry. TryFromIfcString trims the input,
 * resolves the marker tokens, then parses a dotted name. ToIfcString turns each state back into
 * its token.
 */
using System;
using NotIfc.Ifc4;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcActuatorTypeEnum> result)
        {
            // A null input string throws here, before any check.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcActuatorTypeEnum>(DataEntry.Null, IfcActuatorTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcActuatorTypeEnum>(DataEntry.Inheritance, IfcActuatorTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                // ".." counts as a real value, not an absent one, so it is stored with the Value
                // state.
                result = new Entry<IfcActuatorTypeEnum>(DataEntry.Value, IfcActuatorTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse<IfcActuatorTypeEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcActuatorTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcActuatorTypeEnum> data)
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
                        // Value entries holding the zero value collapse to "$".
                        return "$";
                    }
                    return "." + data.Value + ".";

                default:
                    return "ERROR";
            }
        }
    }
}
