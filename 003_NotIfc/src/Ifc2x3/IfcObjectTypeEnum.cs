/*
 * Object kinds stored as bytes 0 to 8, with no USERDEFINED member.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcObjectTypeEnum : byte {
		NULL = 0,
		PRODUCT = 1,
		PROCESS = 2,
		CONTROL = 3,
		RESOURCE = 4,
		ACTOR = 5,
		GROUP = 6,
		PROJECT = 7,
		NOTDEFINED = 8,
	}
}
