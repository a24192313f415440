/*
 * Byte codes for grid layouts; RECTANGULAR is 3 and NOTDEFINED is 6.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcGridTypeEnum:byte{NULL=0,IRREGULAR,RADIAL,RECTANGULAR,TRIANGULAR,USERDEFINED,NOTDEFINED}
}
