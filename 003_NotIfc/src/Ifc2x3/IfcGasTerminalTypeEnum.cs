/*
 * Gas terminal kinds stored as bytes 0 to 5, with NULL as the default.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcGasTerminalTypeEnum : byte {
		NULL = 0,
		GASAPPLIANCE = 1,
		GASBOOSTER = 2,
		GASBURNER = 3,
		USERDEFINED = 4,
		NOTDEFINED = 5,
	}
}
