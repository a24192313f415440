/*
 * Holds only NULL, USERDEFINED and NOTDEFINED, as byte values zero to two.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcCurtainWallTypeEnum : byte {
		NULL = 0,
		USERDEFINED = 1,
		NOTDEFINED = 2,
	}
}
