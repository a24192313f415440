/*
 * NULL is zero, CURVE one and AREA two, with no NOTDEFINED member.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcProfileTypeEnum : byte {
		NULL = 0,
		CURVE = 1,
		AREA = 2,
	}
}
