/*
 * Confidentiality levels as byte values 0 to 6, with NULL at zero.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDocumentConfidentialityEnum : byte {
        NULL = 0,
        PUBLIC = 1,
        RESTRICTED = 2,
        CONFIDENTIAL = 3,
        PERSONAL = 4,
        USERDEFINED = 5,
        NOTDEFINED = 6
    }
}
