/*
 * Fastener kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcFastenerTypeEnum : byte {
        NULL = 0,
        GLUE = 1,
        MORTAR = 2,
        WELD = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
