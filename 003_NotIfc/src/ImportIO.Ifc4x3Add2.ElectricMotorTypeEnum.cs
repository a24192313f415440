/*
 * Maps IFC tokens to Entry<IfcElectricMotorTypeEnum> and back. Special tokens for null,
 * inheritance and an empty enumeration are matched exactly after trimming, and any other token is
 * parsed by member name.
 */
using System;

namespace NotIfc
{
	using NotIfc.Ifc4x3Add2;
	
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcElectricMotorTypeEnum> result)
        {
            data = data.Trim();
            // INLINE(-1) is handled the same way as $: the result is tagged Null and the method
            // succeeds.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcElectricMotorTypeEnum>(DataEntry.Null, IfcElectricMotorTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcElectricMotorTypeEnum>(DataEntry.Inheritance, IfcElectricMotorTypeEnum.NULL);
                return true;
            }
            // The empty dotted token is checked before the general parse because trimming its dots
            // would leave nothing to parse.
            if (data == "..")
            {
                result = new Entry<IfcElectricMotorTypeEnum>(DataEntry.Value, IfcElectricMotorTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcElectricMotorTypeEnum);
            // If no member matches, value is left at the default, ent stays Invalid and the method
            // returns false.
            if (Enum.TryParse<IfcElectricMotorTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcElectricMotorTypeEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcElectricMotorTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // Only a non-zero underlying value is written as a dotted member name;
                        // zero prints $.
                        return data.Value != 0 ? "." + data.Value.ToString() + "." : "$";
                    case DataEntry.Null:
                        return "$";
                    case DataEntry.Invalid:
                        return "ERROR";
                    case DataEntry.Inheritance:
                        return "*";
                }
                // Fallback for a Data value that none of the cases above handle.
                return "ERROR";
        }
    }
}
