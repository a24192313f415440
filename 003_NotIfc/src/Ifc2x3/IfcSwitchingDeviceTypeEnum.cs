/*
 * Switching device kinds as bytes; TOGGLESWITCH is 5, USERDEFINED 6.
 */
namespace NotIfc.Ifc2x3;

public enum IfcSwitchingDeviceTypeEnum : byte
{
    NULL = 0,
    CONTACTOR,
    EMERGENCYSTOP,
    STARTER,
    SWITCHDISCONNECTOR,
    TOGGLESWITCH,
    USERDEFINED,
    NOTDEFINED,
}
