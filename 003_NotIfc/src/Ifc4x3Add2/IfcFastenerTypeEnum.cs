/*
 * Byte codes: GLUE 1, MORTAR 2, WELD 3, USERDEFINED 4, NOTDEFINED 5.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcFastenerTypeEnum:byte{NULL=0,GLUE,MORTAR,WELD,USERDEFINED,NOTDEFINED}
}
