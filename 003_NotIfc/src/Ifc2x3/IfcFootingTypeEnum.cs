/*
 * Footing kinds numbered 0 to 6 in one byte, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcFootingTypeEnum : byte {
		NULL = 0,
		FOOTING_BEAM = 1,
		PAD_FOOTING = 2,
		PILE_CAP = 3,
		STRIP_FOOTING = 4,
		USERDEFINED = 5,
		NOTDEFINED = 6,
	}
}
