/*
 * Reads and writes element composition entries as text tokens. Unlike the type-enumeration
 * readers, this one has no .. case, so .. trims to an empty string, Enum.TryParse fails, and the
 * method returns false with an Invalid entry.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcElementCompositionEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcElementCompositionEnum>(DataEntry.Null, Ifc4.IfcElementCompositionEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcElementCompositionEnum>(DataEntry.Inheritance, Ifc4.IfcElementCompositionEnum.NULL);
                return true;
            }

            // Example: ' .X. ' trims to X and parses; an unknown name returns false with an
            // Invalid entry.
            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcElementCompositionEnum value);
            result = new Entry<Ifc4.IfcElementCompositionEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcElementCompositionEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // Only the Value state reaches this check; Null and Inheritance entries are
                    // written from their state alone.
                    if (data.Value == Ifc4.IfcElementCompositionEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
