/*
 * Cooled beam kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcCooledBeamTypeEnum : byte {
        NULL = 0,
        ACTIVE = 1,
        PASSIVE = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4
    }
}
