/*
 * Byte codes for external spatial types; EXTERNAL_WATER is 4 and NOTDEFINED is 6.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcExternalSpatialElementTypeEnum:byte{NULL=0,EXTERNAL,EXTERNAL_EARTH,EXTERNAL_FIRE,EXTERNAL_WATER,USERDEFINED,NOTDEFINED}
}
