/*
 * Action categories in a byte; USERDEFINED and NOTDEFINED are pinned to 4 and 5.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcActionTypeEnum : byte {
		NULL, EXTRAORDINARY_A, PERMANENT_G, VARIABLE_Q, USERDEFINED = 4, NOTDEFINED = 5
	}
}
