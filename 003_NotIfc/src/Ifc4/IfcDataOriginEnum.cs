/*
 * Data origin kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDataOriginEnum : byte {
        NULL = 0,
        MEASURED = 1,
        PREDICTED = 2,
        SIMULATED = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
