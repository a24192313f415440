/*
 * Byte codes for conveyor segment types; SCREWCONVEYOR is 4 and NOTDEFINED is 6.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcConveyorSegmentTypeEnum:byte{NULL=0,BELTCONVEYOR,BUCKETCONVEYOR,CHUTECONVEYOR,SCREWCONVEYOR,USERDEFINED,NOTDEFINED}
}
