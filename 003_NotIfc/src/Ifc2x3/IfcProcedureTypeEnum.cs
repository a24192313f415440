/*
 * Procedure kinds numbered 0 to 9; NULL at zero is the type's default value.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcProcedureTypeEnum : byte {
		NULL = 0,
		ADVICE_CAUTION = 1,
		ADVICE_NOTE = 2,
		ADVICE_WARNING = 3,
		CALIBRATION = 4,
		DIAGNOSTIC = 5,
		SHUTDOWN = 6,
		STARTUP = 7,
		USERDEFINED = 8,
		NOTDEFINED = 9,
	}
}
