/*
 * Byte codes: ENDEVENT 1, INTERMEDIATEEVENT 2, STARTEVENT 3, NOTDEFINED 5.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcEventTypeEnum:byte{NULL=0,ENDEVENT,INTERMEDIATEEVENT,STARTEVENT,USERDEFINED,NOTDEFINED}
}
