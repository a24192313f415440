/*
 * Exchanger kinds PLATE and SHELLANDTUBE sit among byte values zero to four.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcHeatExchangerTypeEnum : byte {
		NULL = 0,
		PLATE = 1,
		SHELLANDTUBE = 2,
		USERDEFINED = 3,
		NOTDEFINED = 4,
	}
}
