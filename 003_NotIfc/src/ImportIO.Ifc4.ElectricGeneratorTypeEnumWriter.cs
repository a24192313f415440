/*
 * Writes an electric generator type entry as a text token: $ for null, * for inheritance, the
 * member name between dots for a value, and ERROR for any other state.
 */
namespace NotIfc
{
    public static partial class ImportIO
    {
        public static string ToIfcString(this Entry<Ifc4.IfcElectricGeneratorTypeEnum> data)
        {
            switch (data.Data) {
                case DataEntry.Null:
                    return "$";
                case DataEntry.Inheritance:
                    return "*";
                case DataEntry.Value:
                    // A Value entry holding NULL is also written as $.
                    if (data.Value == Ifc4.IfcElectricGeneratorTypeEnum.NULL) {
                        return "$";
                    }
                    return  string.Format(".{0}.", data.Value.ToString());
                default:
                    return "ERROR";
            }
        }
    }
}
