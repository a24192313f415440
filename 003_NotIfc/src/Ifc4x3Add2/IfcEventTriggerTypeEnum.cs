/*
 * Byte codes for event triggers; EVENTTIME is 4 and NOTDEFINED is 6.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcEventTriggerTypeEnum:byte{NULL=0,EVENTCOMPLEX,EVENTMESSAGE,EVENTRULE,EVENTTIME,USERDEFINED,NOTDEFINED}
}
