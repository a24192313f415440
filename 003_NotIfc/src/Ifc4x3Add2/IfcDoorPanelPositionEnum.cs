/*
 * Byte codes: NULL 0, LEFT 1, MIDDLE 2, RIGHT 3, NOTDEFINED 4.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDoorPanelPositionEnum:byte{NULL=0,LEFT,MIDDLE,RIGHT,NOTDEFINED}
}
