/*
 * Constraint grades as byte values, with NULL at zero as the default.
 */
namespace NotIfc.Ifc4 {
    public enum IfcConstraintEnum : byte {
        NULL = 0,
        HARD = 1,
        SOFT = 2,
        ADVISORY = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
