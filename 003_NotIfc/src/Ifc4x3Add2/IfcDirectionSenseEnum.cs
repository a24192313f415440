/*
 * Byte codes with only three values: NULL 0, NEGATIVE 1, POSITIVE 2.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDirectionSenseEnum:byte{NULL=0,NEGATIVE,POSITIVE}
}
