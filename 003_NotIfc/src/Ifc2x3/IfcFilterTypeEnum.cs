/*
 * Filter kinds stored as bytes 0 to 7, with NULL first.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcFilterTypeEnum : byte {
		NULL = 0,
		AIRPARTICLEFILTER = 1,
		ODORFILTER = 2,
		OILFILTER = 3,
		STRAINER = 4,
		WATERFILTER = 5,
		USERDEFINED = 6,
		NOTDEFINED = 7,
	}
}
