/*
 * Compressor kinds stored as bytes numbered 0 to 17; NULL is zero, so
 * default(IfcCompressorTypeEnum) and any unassigned field of this type read as NULL.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcCompressorTypeEnum : byte {
		NULL = 0,
		DYNAMIC = 1,
		RECIPROCATING = 2,
		ROTARY = 3,
		SCROLL = 4,
		TROCHOIDAL = 5,
		SINGLESTAGE = 6,
		BOOSTER = 7,
		OPENTYPE = 8,
		HERMETIC = 9,
		SEMIHERMETIC = 10,
		WELDEDSHELLHERMETIC = 11,
		ROLLINGPISTON = 12,
		ROTARYVANE = 13,
		SINGLESCREW = 14,
		TWINSCREW = 15,
		USERDEFINED = 16,
		NOTDEFINED = 17,
	}
}
