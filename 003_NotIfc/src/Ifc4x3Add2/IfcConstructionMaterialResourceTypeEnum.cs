/*
 * Byte codes for material resource types; WOOD is 9 and NOTDEFINED is 11.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcConstructionMaterialResourceTypeEnum:byte{NULL=0,AGGREGATES,CONCRETE,DRYWALL,FUEL,GYPSUM,MASONRY,METAL,PLASTIC,WOOD,USERDEFINED,NOTDEFINED}
}
