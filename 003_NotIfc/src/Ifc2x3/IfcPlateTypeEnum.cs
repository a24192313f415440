/*
 * Plate kinds stored as bytes 0 to 4, with NULL first.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcPlateTypeEnum : byte {
		NULL = 0,
		CURTAIN_PANEL = 1,
		SHEET = 2,
		USERDEFINED = 3,
		NOTDEFINED = 4,
	}
}
