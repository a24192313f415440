/*
 * Reads and writes IfcUnitaryEquipmentTypeEnum attributes as text. TryFromIfcString trims the
 * input, then maps "$" or "INLINE(-1)" to Null, "*" to Inheritance and ".." to NOTDEFINED, and
 * otherwise parses the dotted name. ToIfcString reverses the mapping.
 */
using System;
using NotIfc.Ifc2x3;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcUnitaryEquipmentTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcUnitaryEquipmentTypeEnum>(DataEntry.Null, IfcUnitaryEquipmentTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<IfcUnitaryEquipmentTypeEnum>(DataEntry.Inheritance, IfcUnitaryEquipmentTypeEnum.NULL);
                return true;
            }

            // A bare ".." is caught here because trimming its dots would leave nothing for
            // Enum.TryParse to match. It is read as an explicit NOTDEFINED value.
            if (data == "..")
            {
                result = new Entry<IfcUnitaryEquipmentTypeEnum>(DataEntry.Value, IfcUnitaryEquipmentTypeEnum.NOTDEFINED);
                return true;
            }

            var success = Enum.TryParse<IfcUnitaryEquipmentTypeEnum>(data.Trim('.'), out var value);
            result = new Entry<IfcUnitaryEquipmentTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success;
        }

        public static string ToIfcString(this Entry<IfcUnitaryEquipmentTypeEnum> data)
        {
            switch (data.Data)
            {
                case DataEntry.Null:
                    return "$";

                case DataEntry.Inheritance:
                    return "*";

                case DataEntry.Value:
                    // A Value entry holding the zero value is written as "$", so reading it back
                    // gives Null rather than Value.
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
