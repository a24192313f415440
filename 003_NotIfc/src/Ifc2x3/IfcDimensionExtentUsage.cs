/*
 * Three byte values: NULL is zero, ORIGIN one and TARGET two, with no NOTDEFINED member.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcDimensionExtentUsage : byte {
		NULL = 0,
		ORIGIN = 1,
		TARGET = 2,
	}

}
