/*
 * Fitting kinds numbered 0 to 9 in one byte, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcPipeFittingTypeEnum : byte {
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
