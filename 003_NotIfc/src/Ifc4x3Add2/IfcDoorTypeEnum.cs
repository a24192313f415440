/*
 * Byte codes for door types; DOOR is 2 and NOTDEFINED is 7.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDoorTypeEnum:byte{NULL=0,BOOM_BARRIER,DOOR,GATE,TRAPDOOR,TURNSTILE,USERDEFINED,NOTDEFINED}
}
