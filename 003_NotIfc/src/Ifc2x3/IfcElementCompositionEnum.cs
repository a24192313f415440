/*
 * NULL is zero, followed by COMPLEX, ELEMENT and PARTIAL; there is no NOTDEFINED member.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcElementCompositionEnum : byte {
		NULL = 0,
		COMPLEX = 1,
		ELEMENT = 2,
		PARTIAL = 3,
	}
}
