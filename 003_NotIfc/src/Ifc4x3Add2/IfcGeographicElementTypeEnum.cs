/*
 * NULL, the first member, defaults to 0; TERRAIN is 2 and NOTDEFINED is 5.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcGeographicElementTypeEnum:byte{NULL,SOIL_BORING_POINT,TERRAIN,VEGETATION,USERDEFINED,NOTDEFINED}
}
