/*
 * Parses text into a flow meter type entry. After trimming, $ or INLINE(-1) give Null, * gives
 * Inheritance and .. gives NOTDEFINED. Anything else goes through Enum.TryParse with its outer
 * dots removed, and the method returns false with an Invalid entry when that fails.
 */
using System;

namespace NotIfc
{
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<Ifc4.IfcFlowMeterTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Null, Ifc4.IfcFlowMeterTypeEnum.NULL);
                return true;
            }

            if (data == "*")
            {
                result = new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Inheritance, Ifc4.IfcFlowMeterTypeEnum.NULL);
                return true;
            }

            if (data == "..")
            {
                result = new Entry<Ifc4.IfcFlowMeterTypeEnum>(DataEntry.Value, Ifc4.IfcFlowMeterTypeEnum.NOTDEFINED);
                return true; 
            }

            // Example: ' .X. ' becomes X before parsing.
            bool success = Enum.TryParse(data.Trim('.'), out Ifc4.IfcFlowMeterTypeEnum value);
            result = new Entry<Ifc4.IfcFlowMeterTypeEnum>(success ? DataEntry.Value : DataEntry.Invalid, value);
            return success; 
        }
    }
}
