/*
 * Duct segment kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDuctSegmentTypeEnum : byte {
        NULL = 0,
        RIGIDSEGMENT = 1,
        FLEXIBLESEGMENT = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4
    }
}
