/*
 * Chiller cooling kinds stored in a byte, with NULL at 0.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcChillerTypeEnum : byte {
		NULL, AIRCOOLED, HEATRECOVERY, WATERCOOLED, USERDEFINED, NOTDEFINED
	}
}
