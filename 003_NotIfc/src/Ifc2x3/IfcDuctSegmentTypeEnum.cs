/*
 * Segment kinds NULL, RIGIDSEGMENT, FLEXIBLESEGMENT, USERDEFINED and NOTDEFINED, valued zero to
 * four.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcDuctSegmentTypeEnum : byte {
		NULL = 0,
		RIGIDSEGMENT = 1,
		FLEXIBLESEGMENT = 2,
		USERDEFINED = 3,
		NOTDEFINED = 4,
	}
}
