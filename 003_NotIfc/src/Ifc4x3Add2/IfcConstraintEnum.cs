/*
 * Byte codes for constraint grades, with NULL at 0, HARD at 2 and NOTDEFINED at 5.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcConstraintEnum:byte{NULL=0,ADVISORY,HARD,SOFT,USERDEFINED,NOTDEFINED}
}
