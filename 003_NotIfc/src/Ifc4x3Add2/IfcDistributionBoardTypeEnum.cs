/*
 * Byte codes; DISTRIBUTIONBOARD is 3 here but 2 in IfcElectricDistributionBoardTypeEnum.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDistributionBoardTypeEnum:byte{NULL=0,CONSUMERUNIT,DISPATCHINGBOARD,DISTRIBUTIONBOARD,DISTRIBUTIONFRAME,MOTORCONTROLCENTRE,SWITCHBOARD,USERDEFINED,NOTDEFINED}
}
