/*
 * Work schedule kinds in a byte; USERDEFINED and NOTDEFINED are pinned to 4 and 5.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4 {
	public enum IfcWorkScheduleTypeEnum : byte {
		NULL, ACTUAL, BASELINE, PLANNED, USERDEFINED = 4, NOTDEFINED = 5
	}
}
