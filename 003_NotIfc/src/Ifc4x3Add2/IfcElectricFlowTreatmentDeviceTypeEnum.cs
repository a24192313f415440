/*
 * Byte codes: NULL 0, ELECTRONICFILTER 1, USERDEFINED 2, NOTDEFINED 3.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcElectricFlowTreatmentDeviceTypeEnum:byte{NULL=0,ELECTRONICFILTER,USERDEFINED,NOTDEFINED}
}
