/*
 * Byte codes for column types, from NULL at 0 up to NOTDEFINED at 7.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcColumnTypeEnum:byte{NULL=0,COLUMN,PIERSTEM,PIERSTEM_SEGMENT,PILASTER,STANDCOLUMN,USERDEFINED,NOTDEFINED}
}
