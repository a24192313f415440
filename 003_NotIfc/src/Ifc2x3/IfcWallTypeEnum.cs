/*
 * Wall kinds in one byte; PLUMBINGWALL is 5, USERDEFINED 6.
 */
namespace NotIfc.Ifc2x3;

public enum IfcWallTypeEnum : byte
{
    NULL = 0,
    STANDARD,
    POLYGONAL,
    SHEAR,
    ELEMENTEDWALL,
    PLUMBINGWALL,
    USERDEFINED,
    NOTDEFINED,
}
