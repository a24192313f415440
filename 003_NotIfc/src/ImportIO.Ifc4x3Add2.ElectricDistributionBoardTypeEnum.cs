/*
 * Parses and writes IfcElectricDistributionBoardTypeEnum tokens. TryFromIfcString turns a token
 * into an Entry tagged Null, Inheritance, Value or Invalid, and ToIfcString turns each tag back
 * into its token.
 */
using System;

namespace NotIfc
{
	using NotIfc.Ifc4x3Add2;
	
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcElectricDistributionBoardTypeEnum> result)
        {
            // Surrounding whitespace is trimmed so that the exact comparisons below still match
            // padded tokens, and a null string throws here.
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcElectricDistributionBoardTypeEnum>(DataEntry.Null, IfcElectricDistributionBoardTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcElectricDistributionBoardTypeEnum>(DataEntry.Inheritance, IfcElectricDistributionBoardTypeEnum.NULL);
                return true;
            }
            // This check is needed because stripping the dots from .. below would leave an empty
            // string, which Enum.TryParse rejects.
            if (data == "..")
            {
                result = new Entry<IfcElectricDistributionBoardTypeEnum>(DataEntry.Value, IfcElectricDistributionBoardTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcElectricDistributionBoardTypeEnum);
            // Dots are removed from both ends, so .NAME. parses as NAME. On failure the Entry is
            // Invalid, holds the default value and the method returns false.
            if (Enum.TryParse<IfcElectricDistributionBoardTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcElectricDistributionBoardTypeEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcElectricDistributionBoardTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // A value whose underlying number is zero is written as $, the same token
                        // as Null.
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
