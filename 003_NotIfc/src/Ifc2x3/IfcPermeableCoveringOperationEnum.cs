/*
 * Covering operations GRILL, LOUVER and SCREEN sit among byte values zero to five.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcPermeableCoveringOperationEnum : byte {
		NULL = 0,
		GRILL = 1,
		LOUVER = 2,
		SCREEN = 3,
		USERDEFINED = 4,
		NOTDEFINED = 5,
	}
}
