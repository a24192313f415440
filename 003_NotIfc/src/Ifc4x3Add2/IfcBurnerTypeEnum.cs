/*
 * Burner kinds in a byte: only NULL, USERDEFINED and NOTDEFINED.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcBurnerTypeEnum : byte {
		NULL, USERDEFINED, NOTDEFINED
	}
}
