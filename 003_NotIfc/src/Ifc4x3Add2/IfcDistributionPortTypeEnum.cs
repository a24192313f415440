/*
 * Byte codes for port types; PIPE is 4 and NOTDEFINED is 7.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDistributionPortTypeEnum:byte{NULL=0,CABLE,CABLECARRIER,DUCT,PIPE,WIRELESS,USERDEFINED,NOTDEFINED}
}
