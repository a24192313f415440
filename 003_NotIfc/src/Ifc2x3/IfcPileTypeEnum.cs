/*
 * Pile kinds stored as bytes 0 to 5, with NULL as the default.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcPileTypeEnum : byte {
		NULL = 0,
		COHESION = 1,
		FRICTION = 2,
		SUPPORT = 3,
		USERDEFINED = 4,
		NOTDEFINED = 5,
	}
}
