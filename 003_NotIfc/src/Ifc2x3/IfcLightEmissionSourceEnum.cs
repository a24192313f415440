/*
 * Emission sources stored as bytes 0 to 11; NULL is zero and NOTDEFINED is eleven, and there is no
 * USERDEFINED member.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcLightEmissionSourceEnum : byte {
		NULL = 0,
		COMPACTFLUORESCENT = 1,
		FLUORESCENT = 2,
		HIGHPRESSUREMERCURY = 3,
		HIGHPRESSURESODIUM = 4,
		LIGHTEMITTINGDIODE = 5,
		LOWPRESSURESODIUM = 6,
		LOWVOLTAGEHALOGEN = 7,
		MAINVOLTAGEHALOGEN = 8,
		METALHALIDE = 9,
		TUNGSTENFILAMENT = 10,
		NOTDEFINED = 11,
	}
}
