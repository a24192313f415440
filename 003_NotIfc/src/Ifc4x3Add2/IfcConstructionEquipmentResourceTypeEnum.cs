/*
 * Byte codes for equipment resource types; NULL is 0, TRANSPORTING 8, NOTDEFINED 10.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcConstructionEquipmentResourceTypeEnum:byte{NULL=0,DEMOLISHING,EARTHMOVING,ERECTING,HEATING,LIGHTING,PAVING,PUMPING,TRANSPORTING,USERDEFINED,NOTDEFINED}
}
