/*
 * Record kinds stored as bytes 0 to 7, with NULL at zero.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcProjectOrderRecordTypeEnum : byte {
		NULL = 0,
		CHANGE = 1,
		MAINTENANCE = 2,
		MOVE = 3,
		PURCHASE = 4,
		WORK = 5,
		USERDEFINED = 6,
		NOTDEFINED = 7,
	}
}
