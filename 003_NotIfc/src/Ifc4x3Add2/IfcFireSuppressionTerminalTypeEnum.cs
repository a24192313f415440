/*
 * Byte codes for fire suppression terminals; SPRINKLER is 5 and NOTDEFINED is 8.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcFireSuppressionTerminalTypeEnum:byte{NULL=0,BREECHINGINLET,FIREHYDRANT,FIREMONITOR,HOSEREEL,SPRINKLER,SPRINKLERDEFLECTOR,USERDEFINED,NOTDEFINED}
}
