/*
 * Silencer shapes stored as bytes 0 to 5, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcDuctSilencerTypeEnum : byte {
		NULL = 0,
		FLATOVAL = 1,
		RECTANGULAR = 2,
		ROUND = 3,
		USERDEFINED = 4,
		NOTDEFINED = 5,
	}
}
