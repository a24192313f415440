/*
 * Holds only NULL, USERDEFINED and NOTDEFINED, valued zero to two.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcElectricGeneratorTypeEnum : byte {
		NULL = 0,
		USERDEFINED = 1,
		NOTDEFINED = 2,
	}
}
