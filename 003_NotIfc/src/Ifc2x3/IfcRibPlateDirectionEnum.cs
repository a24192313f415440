/*
 * Rib plate direction as a byte: DIRECTION_X is 1 and DIRECTION_Y 2, with NULL at 0.
 */
namespace NotIfc.Ifc2x3;

public enum IfcRibPlateDirectionEnum : byte
{
    NULL = 0,
    DIRECTION_X,
    DIRECTION_Y,
}
