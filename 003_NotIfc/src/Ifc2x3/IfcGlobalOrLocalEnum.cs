/*
 * NULL is zero, GLOBAL_COORDS one and LOCAL_COORDS two, with no NOTDEFINED member.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcGlobalOrLocalEnum : byte {
		NULL = 0,
		GLOBAL_COORDS = 1,
		LOCAL_COORDS = 2,
	}
}
