/*
 * Status values numbered 0 to 5; the type has NOTDEFINED but no USERDEFINED member.
 */
namespace NotIfc.Ifc2x3 {
	public enum IfcDocumentStatusEnum : byte {
		NULL = 0,
		DRAFT = 1,
		FINALDRAFT = 2,
		FINAL = 3,
		REVISION = 4,
		NOTDEFINED = 5,
	}
}
