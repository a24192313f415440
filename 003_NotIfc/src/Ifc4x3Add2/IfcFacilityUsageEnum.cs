/*
 * Byte codes for facility usages; VERTICAL is 4 and NOTDEFINED is 6.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcFacilityUsageEnum:byte{NULL=0,LATERAL,LONGITUDINAL,REGION,VERTICAL,USERDEFINED,NOTDEFINED}
}
