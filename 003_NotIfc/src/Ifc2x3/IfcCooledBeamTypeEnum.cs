/*
 * Cooled beam kinds in one byte, from NULL at zero through NOTDEFINED at four.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcCooledBeamTypeEnum : byte {
		NULL = 0,
		ACTIVE = 1,
		PASSIVE = 2,
		USERDEFINED = 3,
		NOTDEFINED = 4,
	}
}
