/*
 * Byte codes: PLATE 1, SHELLANDTUBE 2, TURNOUTHEATING 3, NOTDEFINED 5.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcHeatExchangerTypeEnum:byte{NULL=0,PLATE,SHELLANDTUBE,TURNOUTHEATING,USERDEFINED,NOTDEFINED}
}
