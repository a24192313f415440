/*
 * Heat exchanger kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcHeatExchangerTypeEnum : byte {
        NULL = 0,
        PLATE = 1,
        SHELLANDTUBE = 2,
        USERDEFINED = 3,
        NOTDEFINED = 4
    }
}
