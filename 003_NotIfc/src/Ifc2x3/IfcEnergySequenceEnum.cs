/*
 * Sequence values stored as bytes 0 to 6, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcEnergySequenceEnum : byte {
		NULL = 0,
		PRIMARY = 1,
		SECONDARY = 2,
		TERTIARY = 3,
		AUXILIARY = 4,
		USERDEFINED = 5,
		NOTDEFINED = 6,
	}
}
