/*
 * Distribution curve types as bytes; NULL is zero and there is no USERDEFINED.
 */
namespace NotIfc.Ifc4 {
    public enum IfcLightDistributionCurveEnum : byte {
        NULL = 0,
        TYPE_A = 1,
        TYPE_B = 2,
        TYPE_C = 3,
        NOTDEFINED = 4
    }
}
