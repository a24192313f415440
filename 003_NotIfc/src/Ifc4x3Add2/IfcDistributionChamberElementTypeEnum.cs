/*
 * Byte codes for chamber types; MANHOLE is 4 and NOTDEFINED is 10.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcDistributionChamberElementTypeEnum:byte{NULL=0,FORMEDDUCT,INSPECTIONCHAMBER,INSPECTIONPIT,MANHOLE,METERCHAMBER,SUMP,TRENCH,VALVECHAMBER,USERDEFINED,NOTDEFINED}
}
