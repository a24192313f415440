/*
 * Air terminal kinds stored in a byte, with NULL at 0 as default.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcAirTerminalTypeEnum : byte {
		NULL, DIFFUSER, GRILLE, LOUVRE, REGISTER, USERDEFINED, NOTDEFINED
	}
}
