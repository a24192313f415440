/*
 * Byte codes for condenser types; adding a member renumbers every later one, e.g. NOTDEFINED 9.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcCondenserTypeEnum:byte{NULL=0,AIRCOOLED,EVAPORATIVECOOLED,WATERCOOLED,WATERCOOLEDBRAZEDPLATE,WATERCOOLEDSHELLCOIL,WATERCOOLEDSHELLTUBE,WATERCOOLEDTUBEINTUBE,USERDEFINED,NOTDEFINED}
}
