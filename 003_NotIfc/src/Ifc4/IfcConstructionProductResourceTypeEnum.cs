/*
 * Product resource kinds as byte values, with zero reserved for NULL.
 */
namespace NotIfc.Ifc4 {
    public enum IfcConstructionProductResourceTypeEnum : byte {
        NULL = 0,
        ASSEMBLY = 1,
        FORMWORK = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4
    }
}
