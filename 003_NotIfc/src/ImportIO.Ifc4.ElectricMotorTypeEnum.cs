/*
 * Converts electric motor type entries between text tokens and Entry values in both directions.
 * Parsing trims the text, then tests the null, inheritance and empty-enumeration forms before
 * falling back to Enum.TryParse. Writing switches on the entry state, so text .NOTDEFINED. that is
 * read in is written back as .NOTDEFINED.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcElectricMotorTypeEnum> result)
        {
            // Trimming first lets padded input such as ' * ' match the exact checks below; null
            // input throws here.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcElectricMotorTypeEnum>(DataEntry.Null, Ifc4.IfcElectricMotorTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcElectricMotorTypeEnum>(DataEntry.Inheritance, Ifc4.IfcElectricMotorTypeEnum.NULL);
                return true;
            }

            // Trim('.') would leave .. empty, and Enum.TryParse rejects an empty string, so .. is
            // mapped to NOTDEFINED here.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcElectricMotorTypeEnum>(DataEntry.Value, Ifc4.IfcElectricMotorTypeEnum.NOTDEFINED);
                return true; 
            }

            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcElectricMotorTypeEnum value);
            // On failure the entry is Invalid and holds the enum's default value.
            result = new Entry<Ifc4.IfcElectricMotorTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcElectricMotorTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == Ifc4.IfcElectricMotorTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
