/*
 * Converts flow direction entries between text and Entry form. The reader accepts the special
 * tokens $, INLINE(-1), * and .., then member names with the dots optional. The writer adds the
 * dots back, so a bare X that is read in is written as .X.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcFlowDirectionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcFlowDirectionEnum>(DataEntry.Null, Ifc4.IfcFlowDirectionEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcFlowDirectionEnum>(DataEntry.Inheritance, Ifc4.IfcFlowDirectionEnum.NULL);
                return true;
            }

            // Unlike a null, .. gives a Value entry of NOTDEFINED.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcFlowDirectionEnum>(DataEntry.Value, Ifc4.IfcFlowDirectionEnum.NOTDEFINED);
                return true; 
            }

            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcFlowDirectionEnum value);
            result = new Entry<Ifc4.IfcFlowDirectionEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcFlowDirectionEnum> data)
        {
            // Null and Inheritance are decided here before the value is looked at.
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == Ifc4.IfcFlowDirectionEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                // Invalid entries end here and are written as ERROR.
                default:
                    return "ERROR";
            }
        }
    }
}
