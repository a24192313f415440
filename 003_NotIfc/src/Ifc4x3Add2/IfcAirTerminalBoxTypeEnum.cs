/*
 * Air terminal box flow kinds in a byte, with NULL at 0 as default.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcAirTerminalBoxTypeEnum : byte {
		NULL, CONSTANTFLOW, VARIABLEFLOWPRESSUREDEPENDANT, VARIABLEFLOWPRESSUREINDEPENDANT, USERDEFINED, NOTDEFINED
	}
}
