/*
 * Meter kinds stored as bytes 0 to 8, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcFlowMeterTypeEnum : byte {
		NULL = 0,
		ELECTRICMETER = 1,
		ENERGYMETER = 2,
		FLOWMETER = 3,
		GASMETER = 4,
		OILMETER = 5,
		WATERMETER = 6,
		USERDEFINED = 7,
		NOTDEFINED = 8,
	}
}
