/*
 * Moves filter type entries between text and Entry form. Special tokens are checked before
 * Enum.TryParse because none of them is a member name, and each would otherwise come back Invalid.
 * The writer picks its token from the entry state.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcFilterTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcFilterTypeEnum>(DataEntry.Null, Ifc4.IfcFilterTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcFilterTypeEnum>(DataEntry.Inheritance, Ifc4.IfcFilterTypeEnum.NULL);
                return true;
            }

            // .. is caught here because it loses both dots to Trim('.') and the empty rest cannot
            // parse.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcFilterTypeEnum>(DataEntry.Value, Ifc4.IfcFilterTypeEnum.NOTDEFINED);
                return true; 
            }

            // Numeric text such as .1. also passes Enum.TryParse, which accepts underlying values
            // as well as names.
            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcFilterTypeEnum value);
            result = new Entry<Ifc4.IfcFilterTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcFilterTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == Ifc4.IfcFilterTypeEnum.NULL) {
                        return "$";
                    }
                    // The member name is wrapped in single dots, e.g. X becomes .X.
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
