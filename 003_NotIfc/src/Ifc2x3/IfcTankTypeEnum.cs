/*
 * Tank kinds in one byte; PRESSUREVESSEL is 4, NOTDEFINED 6.
 */
namespace NotIfc.Ifc2x3;

public enum IfcTankTypeEnum : byte
{
    NULL = 0,
    PREFORMED,
    SECTIONAL,
    EXPANSION,
    PRESSUREVESSEL,
    USERDEFINED,
    NOTDEFINED,
}
