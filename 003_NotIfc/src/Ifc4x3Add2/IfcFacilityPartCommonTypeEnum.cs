/*
 * Byte codes for facility part types; TERMINAL is 8 and NOTDEFINED is 10.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcFacilityPartCommonTypeEnum:byte{NULL=0,ABOVEGROUND,BELOWGROUND,JUNCTION,LEVELCROSSING,SEGMENT,SUBSTRUCTURE,SUPERSTRUCTURE,TERMINAL,USERDEFINED,NOTDEFINED}
}
