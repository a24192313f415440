/*
 * Converts IfcElectricGeneratorTypeEnum between IFC tokens and Entry values. The parser trims the
 * input, handles $, INLINE(-1), * and .. directly and hands anything else to Enum.TryParse; the
 * writer emits the matching token for each DataEntry tag.
 */
using System;

namespace NotIfc
{
	using NotIfc.Ifc4x3Add2;
	
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcElectricGeneratorTypeEnum> result)
        {
            // Trimming first lets padded input such as " $ " hit the null branch below.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcElectricGeneratorTypeEnum>(DataEntry.Null, IfcElectricGeneratorTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcElectricGeneratorTypeEnum>(DataEntry.Inheritance, IfcElectricGeneratorTypeEnum.NULL);
                return true;
            }
            // Example: ".." gives Value with NOTDEFINED. The general path would strip this token
            // to an empty string and fail.
            if (data == "..")
            {
                result = new Entry<IfcElectricGeneratorTypeEnum>(DataEntry.Value, IfcElectricGeneratorTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcElectricGeneratorTypeEnum);
            // Example: ".SOMENAME." becomes SOMENAME before matching. All leading and trailing
            // dots go, not just one pair.
            if (Enum.TryParse<IfcElectricGeneratorTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcElectricGeneratorTypeEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcElectricGeneratorTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // Zero-valued members fall back to $, so they leave no name in the output.
                        return data.Value != 0 ? "." + data.Value.ToString() + "." : "$";
                    case DataEntry.Null:
                        return "$";
                    case DataEntry.Invalid:
                        return "ERROR";
                    case DataEntry.Inheritance:
                        return "*";
                }
                return "ERROR";
        }
    }
}
