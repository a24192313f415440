/*
 * Byte codes for storage device types; UPS is 9 and NOTDEFINED is 11.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2{
  public enum IfcElectricFlowStorageDeviceTypeEnum:byte{NULL=0,BATTERY,CAPACITOR,CAPACITORBANK,COMPENSATOR,HARMONICFILTER,INDUCTOR,INDUCTORBANK,RECHARGER,UPS,USERDEFINED,NOTDEFINED}
}
