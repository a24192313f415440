/*
 * Byte codes for filter types; STRAINER is 5 and NOTDEFINED is 8.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcFilterTypeEnum:byte{NULL=0,AIRPARTICLEFILTER,COMPRESSEDAIRFILTER,ODORFILTER,OILFILTER,STRAINER,WATERFILTER,USERDEFINED,NOTDEFINED}
}
