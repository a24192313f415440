/*
 * Byte codes for coil types, numbered in listed order: NULL 0, DXCOOLINGCOIL 1, NOTDEFINED 9.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcCoilTypeEnum:byte{NULL=0,DXCOOLINGCOIL,ELECTRICHEATINGCOIL,GASHEATINGCOIL,HYDRONICCOIL,STEAMHEATINGCOIL,WATERCOOLINGCOIL,WATERHEATINGCOIL,USERDEFINED,NOTDEFINED}
}
