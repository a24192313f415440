/*
 * Byte codes: SOLID 1, VOID 2, WATER 3, USERDEFINED 4, NOTDEFINED 5.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcGeotechnicalStratumTypeEnum:byte{NULL=0,SOLID,VOID,WATER,USERDEFINED,NOTDEFINED}
}
