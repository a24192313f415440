/*
 * Handles IFC text for IfcElectricTimeControlTypeEnum. TryFromIfcString returns true for null,
 * inheritance, empty-enumeration and recognised member tokens and false otherwise, and ToIfcString
 * writes the token that matches the Entry's DataEntry tag.
 */
using System;

namespace NotIfc
{
	using NotIfc.Ifc4x3Add2;
	
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcElectricTimeControlTypeEnum> result)
        {
            // The trimmed copy replaces data, so every later comparison and the dot stripping work
            // on text without outer whitespace.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcElectricTimeControlTypeEnum>(DataEntry.Null, IfcElectricTimeControlTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcElectricTimeControlTypeEnum>(DataEntry.Inheritance, IfcElectricTimeControlTypeEnum.NULL);
                return true;
            }
            // Example: ".." yields a Value entry with NOTDEFINED instead of a failed parse of an
            // empty name.
            if (data == "..")
            {
                result = new Entry<IfcElectricTimeControlTypeEnum>(DataEntry.Value, IfcElectricTimeControlTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcElectricTimeControlTypeEnum);
            // Trimming dots from both ends turns ".NAME." into "NAME" for Enum.TryParse. A token
            // with no dots is accepted as well.
            if (Enum.TryParse<IfcElectricTimeControlTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcElectricTimeControlTypeEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcElectricTimeControlTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // For a zero underlying value the writer emits $, so Null and a zero Value
                        // print the same way.
                        return data.Value != 0 ? "." + data.Value.ToString() + "." : "$";
                    case DataEntry.Null:
                        return "$";
                    case DataEntry.Invalid:
                        return "ERROR";
                    case DataEntry.Inheritance:
                        return "*";
                }
                // Reached only when Data is not one of the four handled tags.
                return "ERROR";
        }
    }
}
