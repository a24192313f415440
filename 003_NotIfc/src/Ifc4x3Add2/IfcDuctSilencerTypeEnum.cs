/*
 * Byte codes for silencer shapes; ROUND is 3 and NOTDEFINED is 5.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDuctSilencerTypeEnum:byte{NULL=0,FLATOVAL,RECTANGULAR,ROUND,USERDEFINED,NOTDEFINED}
}
