/*
 * Three draft kinds plus NULL, USERDEFINED and NOTDEFINED, stored as bytes 0 to 5.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcCoolingTowerTypeEnum : byte {
		NULL = 0,
		NATURALDRAFT = 1,
		MECHANICALINDUCEDDRAFT = 2,
		MECHANICALFORCEDDRAFT = 3,
		USERDEFINED = 4,
		NOTDEFINED = 5,
	}
}
