/*
 * Heater kinds from NULL at zero through NOTDEFINED at five, each stored as a byte.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcElectricHeaterTypeEnum : byte {
		NULL = 0,
		ELECTRICPOINTHEATER = 1,
		ELECTRICCABLEHEATER = 2,
		ELECTRICMATHEATER = 3,
		USERDEFINED = 4,
		NOTDEFINED = 5,
	}
}
