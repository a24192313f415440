/*
 * Turns fan type entries into text and back. The reader tries the null, inheritance and
 * empty-enumeration tokens before member names, and the writer mirrors it by state. For example,
 * .NOTDEFINED. and .. both read as NOTDEFINED and both write as .NOTDEFINED.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcFanTypeEnum> result)
        {
            data = data.Trim();
            // INLINE(-1) is read as null alongside $, but on output only $ is produced.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Null, Ifc4.IfcFanTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Inheritance, Ifc4.IfcFanTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcFanTypeEnum>(DataEntry.Value, Ifc4.IfcFanTypeEnum.NOTDEFINED);
                return true; 
            }

            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcFanTypeEnum value);
            // success alone decides between Value and Invalid, and it is returned unchanged.
            result = new Entry<Ifc4.IfcFanTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcFanTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == Ifc4.IfcFanTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
