/*
 * Byte codes for controller types, with values running from 0 to 7.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcControllerTypeEnum:byte{NULL=0,FLOATING,MULTIPOSITION,PROGRAMMABLE,PROPORTIONAL,TWOPOSITION,USERDEFINED,NOTDEFINED}
}
