/*
 * Byte-valued connection kinds; NULL is zero, NOTDEFINED closes at 4, and there is no USERDEFINED.
 */
namespace NotIfc.Ifc4 {
    public enum IfcConnectionTypeEnum : byte {
        NULL = 0,
        ATPATH = 1,
        ATSTART = 2,
        ATEND = 3,
        NOTDEFINED = 4
    }
}
