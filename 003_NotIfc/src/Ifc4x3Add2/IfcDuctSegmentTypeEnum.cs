/*
 * Byte codes: NULL 0, FLEXIBLESEGMENT 1, RIGIDSEGMENT 2, NOTDEFINED 4.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDuctSegmentTypeEnum:byte{NULL=0,FLEXIBLESEGMENT,RIGIDSEGMENT,USERDEFINED,NOTDEFINED}
}
