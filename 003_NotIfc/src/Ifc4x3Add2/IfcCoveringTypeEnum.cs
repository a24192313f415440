/*
 * Byte codes for covering types; ROOFING is 8 and NOTDEFINED is 14.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcCoveringTypeEnum:byte{NULL=0,CEILING,CLADDING,COPING,FLOORING,INSULATION,MEMBRANE,MOLDING,ROOFING,SKIRTINGBOARD,SLEEVING,TOPPING,WRAPPING,USERDEFINED,NOTDEFINED}
}
