/*
 * Cant segment curve kinds in a byte; it has no USERDEFINED or NOTDEFINED member.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcAlignmentCantSegmentTypeEnum : byte {
		NULL, BLOSSCURVE, CONSTANTCANT, COSINECURVE, HELMERTCURVE, LINEARTRANSITION, SINECURVE, VIENNESEBEND
	}
}
