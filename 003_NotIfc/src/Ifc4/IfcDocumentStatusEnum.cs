/*
 * Document status stages as bytes; NULL is zero and there is no USERDEFINED.
 */
namespace NotIfc.Ifc4 {
    public enum IfcDocumentStatusEnum : byte {
        NULL = 0,
        DRAFT = 1,
        FINALDRAFT = 2,
        FINAL = 3,
        REVISION = 4,
        NOTDEFINED = 5
    }
}
