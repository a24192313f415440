/*
 * Lamp kinds stored as bytes 0 to 8: NULL is zero, USERDEFINED seven and NOTDEFINED eight.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcLampTypeEnum : byte {
		NULL = 0,
		COMPACTFLUORESCENT = 1,
		FLUORESCENT = 2,
		HIGHPRESSUREMERCURY = 3,
		HIGHPRESSURESODIUM = 4,
		METALHALIDE = 5,
		TUNGSTENFILAMENT = 6,
		USERDEFINED = 7,
		NOTDEFINED = 8,
	}
}
