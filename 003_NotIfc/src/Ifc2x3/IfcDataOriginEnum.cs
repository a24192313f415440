/*
 * Data origin values numbered 0 to 5, with NULL as the zero default.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcDataOriginEnum : byte {
		NULL = 0,
		MEASURED = 1,
		PREDICTED = 2,
		SIMULATED = 3,
		USERDEFINED = 4,
		NOTDEFINED = 5,
	}
}
