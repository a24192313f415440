/*
 * Footing kinds as byte values 0 to 7, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcFootingTypeEnum : byte {
        NULL = 0,
        CAISSON_FOUNDATION = 1,
        FOOTING_BEAM = 2,
        PAD_FOOTING = 3,
        PILE_CAP = 4,
        STRIP_FOOTING = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7
    }
}
