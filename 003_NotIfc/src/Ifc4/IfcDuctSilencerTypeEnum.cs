/*
 * Duct silencer shapes as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDuctSilencerTypeEnum : byte {
        NULL = 0,
        FLATOVAL = 1,
        RECTANGULAR = 2,
        ROUND = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
