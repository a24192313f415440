/*
 * NULL, TYPE_A to TYPE_C, and NOTDEFINED, numbered zero to four.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcLightDistributionCurveEnum : byte {
		NULL = 0,
		TYPE_A = 1,
		TYPE_B = 2,
		TYPE_C = 3,
		NOTDEFINED = 4,
	}
}
