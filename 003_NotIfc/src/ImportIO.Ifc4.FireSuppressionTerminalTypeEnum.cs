/*
 * Reads and writes fire suppression terminal type entries as text tokens. A successful parse sets
 * the entry state from the kind of token, and ToIfcString switches on that state. So the state,
 * rather than the stored value, decides which token is written, and the stored value matters only
 * in the Value state.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum> result)
        {
            data = data.Trim();
            // Both forms give a Null entry, so after a round trip INLINE(-1) comes back as $.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Null, Ifc4.IfcFireSuppressionTerminalTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Inheritance, Ifc4.IfcFireSuppressionTerminalTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(DataEntry.Value, Ifc4.IfcFireSuppressionTerminalTypeEnum.NOTDEFINED);
                return true; 
            }

            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcFireSuppressionTerminalTypeEnum value);
            // A failed parse still assigns result, marked Invalid, because an out parameter must
            // be set.
            result = new Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == Ifc4.IfcFireSuppressionTerminalTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
