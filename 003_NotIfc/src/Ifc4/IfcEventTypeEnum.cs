/*
 * Event kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcEventTypeEnum : byte {
        NULL = 0,
        STARTEVENT = 1,
        ENDEVENT = 2,
        INTERMEDIATEEVENT = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
