/*
 * Time control kinds as byte values, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcElectricTimeControlTypeEnum : byte {
        NULL = 0,
        TIMECLOCK = 1,
        TIMEDELAY = 2,
        RELAY = 3,
        USERDEFINED = 4,
        NOTDEFINED = 5
    }
}
