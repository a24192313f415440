/*
 * Byte codes: NULL 0, P_COMPLEX 1, Q_COMPLEX 2, with no USERDEFINED member.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcComplexPropertyTemplateTypeEnum:byte{NULL=0,P_COMPLEX,Q_COMPLEX}
}
