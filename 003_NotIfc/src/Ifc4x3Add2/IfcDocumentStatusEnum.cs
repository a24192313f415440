/*
 * Byte codes for document states, from NULL 0 to NOTDEFINED 5, with no USERDEFINED.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDocumentStatusEnum:byte{NULL=0,DRAFT,FINAL,FINALDRAFT,REVISION,NOTDEFINED}
}
