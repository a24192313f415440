/*
 * Byte codes: NULL 0, ASSEMBLY 1, FORMWORK 2, USERDEFINED 3, NOTDEFINED 4.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcConstructionProductResourceTypeEnum:byte{NULL=0,ASSEMBLY,FORMWORK,USERDEFINED,NOTDEFINED}
}
