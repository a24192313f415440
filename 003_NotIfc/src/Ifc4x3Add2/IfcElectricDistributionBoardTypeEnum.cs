/*
 * Byte codes; DISTRIBUTIONBOARD is 2 here but 3 in IfcDistributionBoardTypeEnum.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcElectricDistributionBoardTypeEnum:byte{NULL=0,CONSUMERUNIT,DISTRIBUTIONBOARD,MOTORCONTROLCENTRE,SWITCHBOARD,USERDEFINED,NOTDEFINED}
}
