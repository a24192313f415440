/*
 * Flow meter kinds as byte values 0 to 6, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcFlowMeterTypeEnum : byte {
        NULL = 0,
        ENERGYMETER = 1,
        GASMETER = 2,
        OILMETER = 3,
        WATERMETER = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6
    }
}
