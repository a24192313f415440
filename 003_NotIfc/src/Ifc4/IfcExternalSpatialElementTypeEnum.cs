/*
 * External spatial element kinds as byte values 0 to 6, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcExternalSpatialElementTypeEnum : byte {
        NULL = 0,
        EXTERNAL = 1,
        EXTERNAL_EARTH = 2,
        EXTERNAL_WATER = 3,
        EXTERNAL_FIRE = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6
    }
}
