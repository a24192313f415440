/*
 * Duct fitting kinds as byte values 0 to 9, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDuctFittingTypeEnum : byte {
        NULL = 0,
        BEND = 1,
        CONNECTOR = 2,
        ENTRY = 3,
        EXIT = 4,
        JUNCTION = 5,
        OBSTRUCTION = 6,
        TRANSITION = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
