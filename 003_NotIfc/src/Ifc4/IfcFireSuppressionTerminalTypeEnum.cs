/*
 * Fire suppression terminal kinds as byte values 0 to 7, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcFireSuppressionTerminalTypeEnum : byte {
        NULL = 0,
        BREECHINGINLET = 1,
        FIREHYDRANT = 2,
        HOSEREEL = 3,
        SPRINKLER = 4,
        SPRINKLERDEFLECTOR = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7
    }
}
