/*
 * NULL is zero, then AXIS1 to AXIS3 take the values one to three.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcLayerSetDirectionEnum : byte {
		NULL = 0,
		AXIS1 = 1,
		AXIS2 = 2,
		AXIS3 = 3,
	}
}
