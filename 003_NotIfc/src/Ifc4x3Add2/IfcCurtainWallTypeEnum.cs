/*
 * Byte codes with no specific type: NULL 0, USERDEFINED 1, NOTDEFINED 2.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcCurtainWallTypeEnum:byte{NULL=0,USERDEFINED,NOTDEFINED}
}
