/*
 * Byte codes: NULL 0, OFFICE 1, SITE 2, USERDEFINED 3, NOTDEFINED 4.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcCrewResourceTypeEnum:byte{NULL=0,OFFICE,SITE,USERDEFINED,NOTDEFINED}
}
