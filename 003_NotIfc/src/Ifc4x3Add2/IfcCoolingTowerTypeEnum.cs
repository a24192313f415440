/*
 * Byte codes for cooling tower types; NATURALDRAFT is 3 and NOTDEFINED is 5.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcCoolingTowerTypeEnum:byte{NULL=0,MECHANICALFORCEDDRAFT,MECHANICALINDUCEDDRAFT,NATURALDRAFT,USERDEFINED,NOTDEFINED}
}
