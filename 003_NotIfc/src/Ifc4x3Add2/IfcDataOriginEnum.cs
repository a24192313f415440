/*
 * Byte codes for data origins: MEASURED 1, PREDICTED 2, SIMULATED 3, NOTDEFINED 5.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDataOriginEnum:byte{NULL=0,MEASURED,PREDICTED,SIMULATED,USERDEFINED,NOTDEFINED}
}
