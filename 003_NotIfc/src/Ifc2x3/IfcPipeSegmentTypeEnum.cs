/*
 * Segment kinds numbered 0 to 6, with NULL at zero and NOTDEFINED at six.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcPipeSegmentTypeEnum : byte {
		NULL = 0,
		FLEXIBLESEGMENT = 1,
		RIGIDSEGMENT = 2,
		GUTTER = 3,
		SPOOL = 4,
		USERDEFINED = 5,
		NOTDEFINED = 6,
	}
}
