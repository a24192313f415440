/*
 * Event trigger kinds as byte values 0 to 6, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcEventTriggerTypeEnum : byte {
        NULL = 0,
        EVENTRULE = 1,
        EVENTMESSAGE = 2,
        EVENTTIME = 3,
        EVENTCOMPLEX = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6
    }
}
