/*
 * Door construction materials as byte values 0 to 9; NULL at zero is the default.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDoorStyleConstructionEnum : byte {
        NULL = 0,
        ALUMINIUM = 1,
        HIGH_GRADE_STEEL = 2,
        STEEL = 3,
        WOOD = 4,
        ALUMINIUM_WOOD = 5,
        ALUMINIUM_PLASTIC = 6,
        PLASTIC = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
