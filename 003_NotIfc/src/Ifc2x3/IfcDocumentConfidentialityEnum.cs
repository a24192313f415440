/*
 * Confidentiality levels stored as bytes, from NULL at zero through NOTDEFINED at six.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcDocumentConfidentialityEnum : byte {
		NULL = 0,
		PUBLIC = 1,
		RESTRICTED = 2,
		CONFIDENTIAL = 3,
		PERSONAL = 4,
		USERDEFINED = 5,
		NOTDEFINED = 6,
	}
}
