/*
 * Panel positions as byte values; NULL is zero, and there is no USERDEFINED.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDoorPanelPositionEnum : byte {
        NULL = 0,
        LEFT = 1,
        MIDDLE = 2,
        RIGHT = 3,
        NOTDEFINED = 4
    }
}
