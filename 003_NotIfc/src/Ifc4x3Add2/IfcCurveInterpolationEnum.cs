/*
 * Byte codes for interpolation modes; LOG_LOG is 3, and there is no USERDEFINED member.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcCurveInterpolationEnum:byte{NULL=0,LINEAR,LOG_LINEAR,LOG_LOG,NOTDEFINED}
}
