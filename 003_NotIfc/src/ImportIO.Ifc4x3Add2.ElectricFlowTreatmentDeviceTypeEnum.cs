/*
 * Turns IFC text tokens into Entry<IfcElectricFlowTreatmentDeviceTypeEnum> and back. The parser
 * checks fixed tokens first and then falls back to Enum.TryParse on the text with its dots
 * stripped; the writer switches on the DataEntry tag.
 */
using System;

namespace NotIfc
{
	using NotIfc.Ifc4x3Add2;
	
    public static partial class ImportIO
    {
        public static bool TryFromIfcString(this string data, out Entry<IfcElectricFlowTreatmentDeviceTypeEnum> result)
        {
            data = data.Trim();
            if (data == "$" || data == "INLINE(-1)")
            {
                result = new Entry<IfcElectricFlowTreatmentDeviceTypeEnum>(DataEntry.Null, IfcElectricFlowTreatmentDeviceTypeEnum.NULL);
                return true;
            }
            // An asterisk is tagged Inheritance and carries no value, so the NULL member is stored
            // with it.
            if (data == "*")
            {
                result = new Entry<IfcElectricFlowTreatmentDeviceTypeEnum>(DataEntry.Inheritance, IfcElectricFlowTreatmentDeviceTypeEnum.NULL);
                return true;
            }
            if (data == "..")
            {
                result = new Entry<IfcElectricFlowTreatmentDeviceTypeEnum>(DataEntry.Value, IfcElectricFlowTreatmentDeviceTypeEnum.NOTDEFINED);
                return true;
            }
            var ent = DataEntry.Invalid;
            var value = default(IfcElectricFlowTreatmentDeviceTypeEnum);
            // Enum.TryParse is called without ignoreCase, so the name between the dots must match
            // the member's spelling exactly.
            if (Enum.TryParse<IfcElectricFlowTreatmentDeviceTypeEnum>(data.Trim(new char[] { '.' }), out value))
            {
                ent = DataEntry.Value;
            }
            result = new Entry<IfcElectricFlowTreatmentDeviceTypeEnum>(ent, value);
            return ent == DataEntry.Value;
        }

        public static string ToIfcString(this Entry<IfcElectricFlowTreatmentDeviceTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // Because of the zero check, a Value entry holding the enum's zero member
                        // prints $ rather than a dotted name.
                        return data.Value != 0 ? "." + data.Value.ToString() + "." : "$";
                    case DataEntry.Null:
                        return "$";
                    case DataEntry.Invalid:
                        return "ERROR";
                    case DataEntry.Inheritance:
                        return "*";
                }
                // Reached only when Data holds a DataEntry value outside the four cases above.
                return "ERROR";
        }
    }
}
