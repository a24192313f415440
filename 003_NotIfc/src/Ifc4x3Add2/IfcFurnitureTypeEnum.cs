/*
 * Byte codes for furniture types; TABLE is 7 and NOTDEFINED is 10.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcFurnitureTypeEnum:byte{NULL=0,BED,CHAIR,DESK,FILECABINET,SHELF,SOFA,TABLE,TECHNICALCABINET,USERDEFINED,NOTDEFINED}
}
