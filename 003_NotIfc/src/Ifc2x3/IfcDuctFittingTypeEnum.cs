/*
 * Fitting kinds stored as bytes 0 to 9, with NULL first and NOTDEFINED last.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcDuctFittingTypeEnum : byte {
		NULL = 0,
		BEND = 1,
		CONNECTOR = 2,
		ENTRY = 3,
		EXIT = 4,
		JUNCTION = 5,
		OBSTRUCTION = 6,
		TRANSITION = 7,
		USERDEFINED = 8,
		NOTDEFINED = 9,
	}
}
