/*
 * Covering kinds from NULL at zero to NOTDEFINED at ten, each fitting in one byte.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcCoveringTypeEnum : byte {
		NULL = 0,
		CEILING = 1,
		FLOORING = 2,
		CLADDING = 3,
		ROOFING = 4,
		INSULATION = 5,
		MEMBRANE = 6,
		SLEEVING = 7,
		WRAPPING = 8,
		USERDEFINED = 9,
		NOTDEFINED = 10,
	}
}
