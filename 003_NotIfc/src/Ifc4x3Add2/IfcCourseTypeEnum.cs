/*
 * Byte codes for course types, with NULL at 0 and NOTDEFINED at 8.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcCourseTypeEnum:byte{NULL=0,ARMOUR,BALLASTBED,CORE,FILTER,PAVEMENT,PROTECTION,USERDEFINED,NOTDEFINED}
}
