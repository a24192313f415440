/*
 * NULL, ALTERNATING, DIRECT and NOTDEFINED stored as bytes zero to three, with no USERDEFINED
 * member.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcElectricCurrentEnum : byte {
		NULL = 0,
		ALTERNATING = 1,
		DIRECT = 2,
		NOTDEFINED = 3,
	}
}
