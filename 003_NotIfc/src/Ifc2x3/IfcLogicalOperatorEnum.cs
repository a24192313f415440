/*
 * Three byte values, NULL, LOGICALAND and LOGICALOR, with no NOTDEFINED member.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcLogicalOperatorEnum : byte {
		NULL = 0,
		LOGICALAND = 1,
		LOGICALOR = 2,
	}
}
