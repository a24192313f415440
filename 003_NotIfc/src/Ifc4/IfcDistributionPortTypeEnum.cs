/*
 * Port kinds as byte values, with NULL at zero as the default.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDistributionPortTypeEnum : byte {
        NULL = 0,
        CABLE = 1,
        CABLECARRIER = 2,
        DUCT = 3,
        PIPE = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6
    }
}
