/*
 * Crew resource kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcCrewResourceTypeEnum : byte {
        NULL = 0,
        OFFICE = 1,
        SITE = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4
    }
}
