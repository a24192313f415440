/*
 * Byte codes: NULL 0, COMPLEX 1, ELEMENT 2, PARTIAL 3, with no NOTDEFINED member.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcElementCompositionEnum:byte{NULL=0,COMPLEX,ELEMENT,PARTIAL}
}
