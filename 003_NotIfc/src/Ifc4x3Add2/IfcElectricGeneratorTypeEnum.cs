/*
 * Byte codes for generator types; STANDALONE is 3 and NOTDEFINED is 5.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcElectricGeneratorTypeEnum:byte{NULL=0,CHP,ENGINEGENERATOR,STANDALONE,USERDEFINED,NOTDEFINED}
}
