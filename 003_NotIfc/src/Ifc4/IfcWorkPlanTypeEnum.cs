/*
 * Work plan kinds stored in a byte, with NULL at 0 as default.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4 {
	public enum IfcWorkPlanTypeEnum : byte {
		NULL, ACTUAL, BASELINE, PLANNED, USERDEFINED, NOTDEFINED
	}
}
