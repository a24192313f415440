/*
 * Horizontal alignment segment curve kinds in a byte, with no USERDEFINED or NOTDEFINED.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcAlignmentHorizontalSegmentTypeEnum : byte {
		NULL, BLOSSCURVE, CIRCULARARC, CLOTHOID, COSINECURVE, CUBIC, HELMERTCURVE, LINE, SINECURVE, VIENNESEBEND
	}
}
