/*
 * Byte codes with only three values: NULL 0, USERDEFINED 1, NOTDEFINED 2.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcCostItemTypeEnum:byte{NULL=0,USERDEFINED,NOTDEFINED}
}
