/*
 * Load group kinds stored as bytes 0 to 6, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcLoadGroupTypeEnum : byte {
		NULL = 0,
		LOAD_GROUP = 1,
		LOAD_CASE = 2,
		LOAD_COMBINATION_GROUP = 3,
		LOAD_COMBINATION = 4,
		USERDEFINED = 5,
		NOTDEFINED = 6,
	}
}
