/*
 * NULL, PROJECTED_LENGTH and TRUE_LENGTH stored as bytes zero to two.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcProjectedOrTrueLengthEnum : byte {
		NULL = 0,
		PROJECTED_LENGTH = 1,
		TRUE_LENGTH = 2,
	}
}
