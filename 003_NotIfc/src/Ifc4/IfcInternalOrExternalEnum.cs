/*
 * Internal or external placements as bytes; NULL is zero and there is no USERDEFINED.
 */
namespace NotIfc.Ifc4 {
    public enum IfcInternalOrExternalEnum : byte {
        NULL = 0,
        INTERNAL = 1,
        EXTERNAL = 2,
        EXTERNAL_EARTH = 3,
        EXTERNAL_WATER = 4,
        EXTERNAL_FIRE = 5,
        NOTDEFINED = 6
    }
}
