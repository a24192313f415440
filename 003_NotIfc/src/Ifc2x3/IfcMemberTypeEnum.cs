/*
 * Member kinds stored as bytes 0 to 14: NULL is zero, USERDEFINED thirteen and NOTDEFINED
 * fourteen.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcMemberTypeEnum : byte {
		NULL = 0,
		BRACE = 1,
		CHORD = 2,
		COLLAR = 3,
		MEMBER = 4,
		MULLION = 5,
		PLATE = 6,
		POST = 7,
		PURLIN = 8,
		RAFTER = 9,
		STRINGER = 10,
		STRUT = 11,
		STUD = 12,
		USERDEFINED = 13,
		NOTDEFINED = 14,
	}
}
