/*
 * Byte codes: NULL 0, EXTERNALCOMBUSTION 1, INTERNALCOMBUSTION 2, NOTDEFINED 4.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcEngineTypeEnum:byte{NULL=0,EXTERNALCOMBUSTION,INTERNALCOMBUSTION,USERDEFINED,NOTDEFINED}
}
