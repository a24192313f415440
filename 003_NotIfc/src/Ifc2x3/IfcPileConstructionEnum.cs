/*
 * Construction kinds numbered 0 to 6, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcPileConstructionEnum : byte {
		NULL = 0,
		CAST_IN_PLACE = 1,
		COMPOSITE = 2,
		PRECAST_CONCRETE = 3,
		PREFAB_STEEL = 4,
		USERDEFINED = 5,
		NOTDEFINED = 6,
	}
}
