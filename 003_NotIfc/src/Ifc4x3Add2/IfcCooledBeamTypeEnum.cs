/*
 * Byte codes: NULL 0, ACTIVE 1, PASSIVE 2, USERDEFINED 3, NOTDEFINED 4.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcCooledBeamTypeEnum:byte{NULL=0,ACTIVE,PASSIVE,USERDEFINED,NOTDEFINED}
}
