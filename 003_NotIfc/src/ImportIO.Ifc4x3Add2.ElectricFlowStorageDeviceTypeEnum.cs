/*
 * Reads and writes the text form of IfcElectricFlowStorageDeviceTypeEnum values wrapped in Entry.
 * The DataEntry tag records whether the Entry holds a real value, a null, an inherited marker or a
 * failed parse.
 */
using System;

namespace NotIfc
{
	using NotIfc.Ifc4x3Add2;
	
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcElectricFlowStorageDeviceTypeEnum> result)
        {
            data = data.Trim();
            // Both $ and INLINE(-1) are accepted as null; either gives the NULL member and a true
            // return.
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Null, IfcElectricFlowStorageDeviceTypeEnum.NULL);
                return true;
            }
            if (data == "*")
            {
                result = new Entry<IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Inheritance, IfcElectricFlowStorageDeviceTypeEnum.NULL);
                return true;
            }
            // Two dots with nothing between them mean NOTDEFINED. Without this check, the dot
            // stripping below would pass an empty string to Enum.TryParse.
            if (data == "..")
            {
                result = new Entry<IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Value, IfcElectricFlowStorageDeviceTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcElectricFlowStorageDeviceTypeEnum);
            if (Enum.TryParse<IfcElectricFlowStorageDeviceTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcElectricFlowStorageDeviceTypeEnum>(ent, value);
            // True only when Enum.TryParse matched, so callers can tell a failed parse apart from
            // the three special tokens, which also return true.
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcElectricFlowStorageDeviceTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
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
