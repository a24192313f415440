/*
 * Work calendar shift kinds in a byte; USERDEFINED and NOTDEFINED are pinned to 4 and 5.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4 {
	public enum IfcWorkCalendarTypeEnum : byte {
		NULL, FIRSTSHIFT, SECONDSHIFT, THIRDSHIFT, USERDEFINED = 4, NOTDEFINED = 5
	}
}
