/*
 * Byte codes for duct fitting types; JUNCTION is 5 and NOTDEFINED is 9.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDuctFittingTypeEnum:byte{NULL=0,BEND,CONNECTOR,ENTRY,EXIT,JUNCTION,OBSTRUCTION,TRANSITION,USERDEFINED,NOTDEFINED}
}
