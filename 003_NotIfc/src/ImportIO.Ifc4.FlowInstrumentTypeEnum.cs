/*
 * Handles flow instrument type entries in text form. TryFromIfcString returns true and a usable
 * entry for the special tokens and for member names, and returns false with an Invalid entry
 * otherwise. ToIfcString turns the entry back into $, * or a dotted name, and into ERROR when no
 * token applies.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcFlowInstrumentTypeEnum> result)
        {
            // Trim runs once here; the dot trim further down applies only to the member-name path.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Null, Ifc4.IfcFlowInstrumentTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Inheritance, Ifc4.IfcFlowInstrumentTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(DataEntry.Value, Ifc4.IfcFlowInstrumentTypeEnum.NOTDEFINED);
                return true; 
            }

            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcFlowInstrumentTypeEnum value);
            result = new Entry<Ifc4.IfcFlowInstrumentTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcFlowInstrumentTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // A NULL value written as $ is read back as a Null entry, not as a Value one.
                    if (data.Value == Ifc4.IfcFlowInstrumentTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
