/*
 * Byte codes for earthworks fill types; SUBGRADE is 5 and NOTDEFINED is 9.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcEarthworksFillTypeEnum:byte{NULL=0,BACKFILL,COUNTERWEIGHT,EMBANKMENT,SLOPEFILL,SUBGRADE,SUBGRADEBED,TRANSITIONSECTION,USERDEFINED,NOTDEFINED}
}
