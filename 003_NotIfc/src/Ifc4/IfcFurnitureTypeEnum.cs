/*
 * Furniture kinds as byte values 0 to 9, with NULL at zero as the default.
 */
namespace NotIfc.Ifc4 {
    public enum IfcFurnitureTypeEnum : byte {
        NULL = 0,
        CHAIR = 1,
        TABLE = 2,
        DESK = 3,
        BED = 4,
        FILECABINET = 5,
        SHELF = 6,
        SOFA = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
