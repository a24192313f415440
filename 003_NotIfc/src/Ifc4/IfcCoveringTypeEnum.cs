/*
 * Covering kinds as byte values 0 to 12; NULL at zero is what an unassigned field holds.
 */
namespace NotIfc.Ifc4 {
    public enum IfcCoveringTypeEnum : byte {
        NULL = 0,
        CEILING = 1,
        FLOORING = 2,
        CLADDING = 3,
        ROOFING = 4,
        MOLDING = 5,
        SKIRTINGBOARD = 6,
        INSULATION = 7,
        MEMBRANE = 8,
        SLEEVING = 9,
        WRAPPING = 10,
        USERDEFINED = 11,
        NOTDEFINED = 12
    }
}
