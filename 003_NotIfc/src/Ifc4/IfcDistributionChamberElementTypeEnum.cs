/*
 * Distribution chamber kinds as byte values 0 to 10; NULL, at zero, is the default value.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDistributionChamberElementTypeEnum : byte {
        NULL = 0,
        FORMEDDUCT = 1,
        INSPECTIONCHAMBER = 2,
        INSPECTIONPIT = 3,
        MANHOLE = 4,
        METERCHAMBER = 5,
        SUMP = 6,
        TRENCH = 7,
        VALVECHAMBER = 8,
        USERDEFINED = 9,
        NOTDEFINED = 10
    }
}
