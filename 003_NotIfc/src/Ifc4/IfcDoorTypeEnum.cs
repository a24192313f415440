/*
 * Door kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDoorTypeEnum : byte {
        NULL = 0,
        DOOR = 1,
        GATE = 2,
        TRAPDOOR = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
