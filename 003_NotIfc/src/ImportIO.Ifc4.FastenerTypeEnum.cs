/*
 * Provides the text reader and writer for fastener type entries. Parsing trims the text, matches
 * $, INLINE(-1), * and .. exactly, then strips the surrounding dots and defers to Enum.TryParse.
 * Writing emits $, *, a dotted member name, or ERROR for any other state.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcFastenerTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcFastenerTypeEnum>(DataEntry.Null, Ifc4.IfcFastenerTypeEnum.NULL);
                return true;
            }

            // Inheritance is a state, not a value; NULL is stored only as a placeholder.
            if (data == "*")
            {
                result = new Entry<Ifc4.IfcFastenerTypeEnum>(DataEntry.Inheritance, Ifc4.IfcFastenerTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcFastenerTypeEnum>(DataEntry.Value, Ifc4.IfcFastenerTypeEnum.NOTDEFINED);
                return true; 
            }

            // Example: ..X. also reads as X, because Trim('.') removes any number of dots from
            // each end.
            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcFastenerTypeEnum value);
            result = new Entry<Ifc4.IfcFastenerTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
        public static string ToIfcString(this Entry<Ifc4.IfcFastenerTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    if (data.Value == Ifc4.IfcFastenerTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
