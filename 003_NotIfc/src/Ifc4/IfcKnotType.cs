/*
 * Knot kinds as bytes; UNSPECIFIED, not NOTDEFINED, closes the list at 4.
 */
namespace NotIfc.Ifc4 {
    public enum IfcKnotType : byte {
        NULL = 0,
        UNIFORM_KNOTS = 1,
        QUASI_UNIFORM_KNOTS = 2,
        PIECEWISE_BEZIER_KNOTS = 3,
        UNSPECIFIED = 4
    }
}
