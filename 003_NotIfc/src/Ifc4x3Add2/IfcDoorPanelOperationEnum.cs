/*
 * Byte codes for door panel operations; SLIDING is 6 and NOTDEFINED is 9.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDoorPanelOperationEnum:byte{NULL=0,DOUBLE_ACTING,FIXEDPANEL,FOLDING,REVOLVING,ROLLINGUP,SLIDING,SWINGING,USERDEFINED,NOTDEFINED}
}
