/*
 * Handles text for evaporative cooler type entries. Parsing returns at the first matching special
 * form and reaches Enum.TryParse only for ordinary tokens. The parse's success flag both sets the
 * entry state to Value or Invalid and becomes the return value, so callers can rely on either one.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcEvaporativeCoolerTypeEnum> result)
        {
            data = data.Trim();
            // These are exact comparisons, so $ with anything attached is not null; it falls
            // through to name parsing and fails there.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Null, Ifc4.IfcEvaporativeCoolerTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Inheritance, Ifc4.IfcEvaporativeCoolerTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(DataEntry.Value, Ifc4.IfcEvaporativeCoolerTypeEnum.NOTDEFINED);
                return true; 
            }

            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcEvaporativeCoolerTypeEnum value);
            result = new Entry<Ifc4.IfcEvaporativeCoolerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcEvaporativeCoolerTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == Ifc4.IfcEvaporativeCoolerTypeEnum.NULL) {
                        return "$";
                    }
                    // ToString gives the member name, so a stored value X is written as .X.
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
