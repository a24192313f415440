/*
 * Electric storage device kinds as byte values 0 to 7, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcElectricFlowStorageDeviceTypeEnum : byte {
        NULL = 0,
        BATTERY = 1,
        CAPACITORBANK = 2,
        HARMONICFILTER = 3,
        INDUCTORBANK = 4,
        UPS = 5,
        USERDEFINED = 6,
        NOTDEFINED = 7
    }
}
