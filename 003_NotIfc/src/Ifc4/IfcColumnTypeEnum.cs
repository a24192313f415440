/*
 * Names column kinds as byte values, with zero reserved for NULL.
 */
namespace NotIfc.Ifc4 {
    public enum IfcColumnTypeEnum : byte {
        NULL = 0,
        COLUMN = 1,
        PILASTER = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4
    }
}
