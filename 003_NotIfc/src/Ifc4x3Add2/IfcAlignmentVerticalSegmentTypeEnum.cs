/*
 * Vertical alignment segment kinds in a byte, with no USERDEFINED or NOTDEFINED.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcAlignmentVerticalSegmentTypeEnum : byte {
		NULL, CIRCULARARC, CLOTHOID, CONSTANTGRADIENT, PARABOLICARC
	}
}
