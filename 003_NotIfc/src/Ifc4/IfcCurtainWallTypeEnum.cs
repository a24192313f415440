/*
 * Holds only NULL, USERDEFINED and NOTDEFINED, as bytes 0 to 2.
 */
namespace NotIfc.Ifc4 {
    public enum IfcCurtainWallTypeEnum : byte {
        NULL = 0,
        USERDEFINED = 1,
        NOTDEFINED = 2
    }
}
