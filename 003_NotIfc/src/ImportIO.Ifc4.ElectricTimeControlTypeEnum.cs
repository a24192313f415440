/*
 * Maps electric time control type entries to and from their dotted text form. TryFromIfcString
 * returns true for $, INLINE(-1), *, .. and any name Enum.TryParse accepts, and returns false with
 * an Invalid entry otherwise. ToIfcString emits forms that the parser reads back, except ERROR.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcElectricTimeControlTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcElectricTimeControlTypeEnum>(DataEntry.Null, Ifc4.IfcElectricTimeControlTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                // Inheritance keeps NULL only as a placeholder; ToIfcString looks at the state
                // alone here, so it writes *.
                result = new Entry<Ifc4.IfcElectricTimeControlTypeEnum>(DataEntry.Inheritance, Ifc4.IfcElectricTimeControlTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcElectricTimeControlTypeEnum>(DataEntry.Value, Ifc4.IfcElectricTimeControlTypeEnum.NOTDEFINED);
                return true; 
            }

            // Every leading and trailing dot is removed, so ..X.. parses the same as .X.; matching
            // is case-sensitive.
            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcElectricTimeControlTypeEnum value);
            result = new Entry<Ifc4.IfcElectricTimeControlTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcElectricTimeControlTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == Ifc4.IfcElectricTimeControlTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
