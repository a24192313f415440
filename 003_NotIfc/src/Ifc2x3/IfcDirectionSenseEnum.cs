/*
 * NULL is zero, POSITIVE one and NEGATIVE two, stored as a byte with no NOTDEFINED member.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcDirectionSenseEnum : byte {
		NULL = 0,
		POSITIVE = 1,
		NEGATIVE = 2,
	}

}
