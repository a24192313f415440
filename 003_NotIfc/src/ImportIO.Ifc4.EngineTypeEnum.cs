/*
 * Converts engine type entries to and from text. The reader and the writer agree on $, * and
 * dotted names, so a token read with TryFromIfcString and then written with ToIfcString comes back
 * in canonical form. For example, ' .NOTDEFINED. ' becomes .NOTDEFINED. and INLINE(-1) becomes $.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcEngineTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcEngineTypeEnum>(DataEntry.Null, Ifc4.IfcEngineTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcEngineTypeEnum>(DataEntry.Inheritance, Ifc4.IfcEngineTypeEnum.NULL);
                return true;
            }

            // This is handled before parsing because .. would trim to an empty name; it counts as
            // a value, not as null.
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcEngineTypeEnum>(DataEntry.Value, Ifc4.IfcEngineTypeEnum.NOTDEFINED);
                return true; 
            }

            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcEngineTypeEnum value);
            result = new Entry<Ifc4.IfcEngineTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcEngineTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == Ifc4.IfcEngineTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                // States other than Null, Inheritance and Value, such as Invalid, have no token
                // and produce ERROR.
                default:
                    return "ERROR";
            }
        }
    }
}
