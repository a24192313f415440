/*
 * Byte codes for confidentiality levels; PUBLIC is 3 and NOTDEFINED is 6.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDocumentConfidentialityEnum:byte{NULL=0,CONFIDENTIAL,PERSONAL,PUBLIC,RESTRICTED,USERDEFINED,NOTDEFINED}
}
