/*
 * Byte codes for earthworks cut types; TRENCH is 9 and NOTDEFINED is 11.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcEarthworksCutTypeEnum:byte{NULL=0,BASE_EXCAVATION,CUT,DREDGING,EXCAVATION,OVEREXCAVATION,PAVEMENTMILLING,STEPEXCAVATION,TOPSOILREMOVAL,TRENCH,USERDEFINED,NOTDEFINED}
}
