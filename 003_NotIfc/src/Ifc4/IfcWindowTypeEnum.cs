/*
 * Window kinds stored in a byte, with NULL at 0 as the unset default.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4 {
	public enum IfcWindowTypeEnum : byte {
		NULL, WINDOW, SKYLIGHT, LIGHTDOME, USERDEFINED, NOTDEFINED
	}
}
