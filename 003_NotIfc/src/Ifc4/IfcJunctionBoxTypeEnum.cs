/*
 * Junction box kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcJunctionBoxTypeEnum : byte {
        NULL = 0,
        DATA = 1,
        POWER = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4
    }
}
