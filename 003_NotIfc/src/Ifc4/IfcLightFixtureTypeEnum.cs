/*
 * Light fixture kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcLightFixtureTypeEnum : byte {
        NULL = 0,
        POINTSOURCE = 1,
        DIRECTIONSOURCE = 2,
        SECURITYLIGHTING = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
