/*
 * Objective kinds numbered 0 to 8 in one byte, with NULL as the default.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcObjectiveEnum : byte {
		NULL = 0,
		CODECOMPLIANCE = 1,
		DESIGNINTENT = 2,
		HEALTHANDSAFETY = 3,
		REQUIREMENT = 4,
		SPECIFICATION = 5,
		TRIGGERCONDITION = 6,
		USERDEFINED = 7,
		NOTDEFINED = 8,
	}
}
