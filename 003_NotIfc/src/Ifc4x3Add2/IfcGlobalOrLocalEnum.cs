/*
 * Byte codes with only three values: NULL 0, GLOBAL_COORDS 1, LOCAL_COORDS 2.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcGlobalOrLocalEnum:byte{NULL=0,GLOBAL_COORDS,LOCAL_COORDS}
}
