/*
 * Slab kinds in one byte; BASESLAB is 4, USERDEFINED 5, NOTDEFINED 6.
 */
namespace NotIfc.Ifc2x3;

public enum IfcSlabTypeEnum : byte
{
    NULL = 0,
    FLOOR,
    ROOF,
    LANDING,
    BASESLAB,
    USERDEFINED,
    NOTDEFINED,
}
