/*
 * Constraint grades in one byte; zero is NULL, which is also the type's default value.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcConstraintEnum : byte {
		NULL = 0,
		HARD = 1,
		SOFT = 2,
		ADVISORY = 3,
		USERDEFINED = 4,
		NOTDEFINED = 5,
	}
}
