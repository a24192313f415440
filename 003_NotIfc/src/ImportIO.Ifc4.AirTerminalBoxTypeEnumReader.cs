/*
 * Parses IfcAirTerminalBoxTypeEnum text into an Entry. The markers map to Null, Inheritance or
 * NOTDEFINED, and any other text goes to Enum.TryParse, which sets both the state and the return
 * value.
 */
using System;
using NotIfc.Ifc4;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcAirTerminalBoxTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcAirTerminalBoxTypeEnum>(DataEntry.Null, IfcAirTerminalBoxTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcAirTerminalBoxTypeEnum>(DataEntry.Inheritance, IfcAirTerminalBoxTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<IfcAirTerminalBoxTypeEnum>(DataEntry.Value, IfcAirTerminalBoxTypeEnum.NOTDEFINED);
                return true;
            }

            // Rejected text stores Invalid with the zero value and returns false.
            var success = Enum.TryParse<IfcAirTerminalBoxTypeEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcAirTerminalBoxTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }
    }
}
