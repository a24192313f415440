/*
 * Writes evaporator type entries as text and parses them back. The parser normalises whitespace
 * and dots before matching, while the writer adds one dot on each side of a value, so ..X.. is
 * read as X and written as .X.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcEvaporatorTypeEnum> result)
        {
            // Trim must come before the checks; without it, a token with surrounding spaces would
            // miss $, * and ..
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcEvaporatorTypeEnum>(DataEntry.Null, Ifc4.IfcEvaporatorTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcEvaporatorTypeEnum>(DataEntry.Inheritance, Ifc4.IfcEvaporatorTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcEvaporatorTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporatorTypeEnum.NOTDEFINED);
                return true; 
            }

            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcEvaporatorTypeEnum value);
            // The entry holds the parsed member on success and the enum's default value otherwise.
            result = new Entry<Ifc4.IfcEvaporatorTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcEvaporatorTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == Ifc4.IfcEvaporatorTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
