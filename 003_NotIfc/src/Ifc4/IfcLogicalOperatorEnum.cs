/*
 * Five logical operators plus NULL, with no USERDEFINED or NOTDEFINED.
 */
namespace NotIfc.Ifc4 {
    public enum IfcLogicalOperatorEnum : byte {
        NULL = 0,
        LOGICALAND = 1,
        LOGICALOR = 2,
        LOGICALXOR = 3,
        LOGICALNOTAND = 4,
        LOGICALNOTOR = 5
    }
}
