/*
 * Byte codes for motor types; SYNCHRONOUS is 5 and NOTDEFINED is 7.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcElectricMotorTypeEnum:byte{NULL=0,DC,INDUCTION,POLYPHASE,RELUCTANCESYNCHRONOUS,SYNCHRONOUS,USERDEFINED,NOTDEFINED}
}
