/*
 * Writes an Entry of IfcElectricApplianceTypeEnum as its IFC token: a set value becomes its member
 * name between dots, Null gives $, Inheritance gives * and Invalid gives ERROR.
 */
namespace NotIfc
{
    using NotIfc.Ifc4x3Add2;

    public static partial class ImportIO
    {
        public static string ToIfcString(this Entry<IfcElectricApplianceTypeEnum> data)
        {
               switch (data.Data)
                {
                    case DataEntry.Value:
                        // A value whose underlying number is zero is also written as $, the same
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
