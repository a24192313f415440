/*
 * Evaporator kinds numbered 0 to 7 in one byte, with NULL at zero and NOTDEFINED last.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcEvaporatorTypeEnum : byte {
		NULL = 0,
		DIRECTEXPANSIONSHELLANDTUBE = 1,
		DIRECTEXPANSIONTUBEINTUBE = 2,
		DIRECTEXPANSIONBRAZEDPLATE = 3,
		FLOODEDSHELLANDTUBE = 4,
		SHELLANDCOIL = 5,
		USERDEFINED = 6,
		NOTDEFINED = 7,
	}
}
