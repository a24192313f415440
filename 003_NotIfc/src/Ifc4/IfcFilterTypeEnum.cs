/*
 * Filter kinds as byte values 0 to 8, with NULL at zero as the default.
 */
namespace NotIfc.Ifc4 {
    public enum IfcFilterTypeEnum : byte {
        NULL = 0,
        AIRPARTICLEFILTER = 1,
        COMPRESSEDAIRFILTER = 2,
        ODORFILTER = 3,
        OILFILTER = 4,
        STRAINER = 5,
        WATERFILTER = 6,
        USERDEFINED = 7,
        NOTDEFINED = 8
    }
}
