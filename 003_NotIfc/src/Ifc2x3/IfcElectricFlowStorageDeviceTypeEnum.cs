/*
 * Storage device kinds numbered 0 to 7 in one byte, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcElectricFlowStorageDeviceTypeEnum : byte {
		NULL = 0,
		BATTERY = 1,
		CAPACITORBANK = 2,
		HARMONICFILTER = 3,
		INDUCTORBANK = 4,
		UPS = 5,
		USERDEFINED = 6,
		NOTDEFINED = 7,
	}

}
