/*
 * Geographic element kinds as bytes 0 to 3, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcGeographicElementTypeEnum : byte {
        NULL = 0,
        TERRAIN = 1,
        USERDEFINED = 2,
        NOTDEFINED = 3
    }
}
