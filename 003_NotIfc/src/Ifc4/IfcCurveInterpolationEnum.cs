/*
 * Curve interpolation modes as bytes; NULL is zero and there is no USERDEFINED.
 */
namespace NotIfc.Ifc4 {
    public enum IfcCurveInterpolationEnum : byte {
        NULL = 0,
        LINEAR = 1,
        LOG_LINEAR = 2,
        LOG_LOG = 3,
        NOTDEFINED = 4
    }
}
