/*
 * Stair flight shapes as bytes; FREEFORM is 5, USERDEFINED 6, NOTDEFINED 7.
 */
namespace NotIfc.Ifc2x3;

public enum IfcStairFlightTypeEnum : byte
{
    NULL = 0,
    STRAIGHT,
    WINDER,
    SPIRAL,
    CURVED,
    FREEFORM,
    USERDEFINED,
    NOTDEFINED,
}
