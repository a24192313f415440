/*
 * Byte codes: RELAY 1, TIMECLOCK 2, TIMEDELAY 3, NOTDEFINED 5.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcElectricTimeControlTypeEnum:byte{NULL=0,RELAY,TIMECLOCK,TIMEDELAY,USERDEFINED,NOTDEFINED}
}
