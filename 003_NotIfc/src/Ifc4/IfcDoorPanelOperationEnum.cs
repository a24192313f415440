/*
 * Door panel operations as byte values 0 to 9, with NULL at zero as the default.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDoorPanelOperationEnum : byte {
        NULL = 0,
        SWINGING = 1,
        DOUBLE_ACTING = 2,
        SLIDING = 3,
        FOLDING = 4,
        REVOLVING = 5,
        ROLLINGUP = 6,
        FIXEDPANEL = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
