/*
 * Grid layouts as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcGridTypeEnum : byte {
        NULL = 0,
        RECTANGULAR = 1,
        RADIAL = 2,
        TRIANGULAR = 3,
        IRREGULAR = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6
    }
}
