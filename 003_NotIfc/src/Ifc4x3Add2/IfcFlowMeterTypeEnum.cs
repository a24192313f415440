/*
 * Byte codes for flow meter types; WATERMETER is 4 and NOTDEFINED is 6.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcFlowMeterTypeEnum:byte{NULL=0,ENERGYMETER,GASMETER,OILMETER,WATERMETER,USERDEFINED,NOTDEFINED}
}
