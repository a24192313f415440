/*
 * Reads and writes event trigger type entries. Null and inheritance entries both carry NULL as
 * their stored value, so callers must check the entry state, not the value, to tell them apart.
 * ToIfcString does the same by switching on the state first.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcEventTriggerTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcEventTriggerTypeEnum>(DataEntry.Null, Ifc4.IfcEventTriggerTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcEventTriggerTypeEnum>(DataEntry.Inheritance, Ifc4.IfcEventTriggerTypeEnum.NULL);
                return true;
            }

            // The empty enumeration .. yields NOTDEFINED in the Value state and is written back as
            // .NOTDEFINED., not as ..
            if (data == "..")
            {
                result = new Entry<Ifc4.IfcEventTriggerTypeEnum>(DataEntry.Value, Ifc4.IfcEventTriggerTypeEnum.NOTDEFINED);
                return true; 
            }

            // Dots are stripped from both ends only; a dot inside a name stays and makes the parse
            // fail.
            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcEventTriggerTypeEnum value);
            result = new Entry<Ifc4.IfcEventTriggerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcEventTriggerTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == Ifc4.IfcEventTriggerTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
