/*
 * Structural surface kinds as bytes; SHELL is 3, USERDEFINED 4.
 */
namespace NotIfc.Ifc2x3;

public enum IfcStructuralSurfaceTypeEnum : byte
{
    NULL = 0,
    BENDING_ELEMENT,
    MEMBRANE_ELEMENT,
    SHELL,
    USERDEFINED,
    NOTDEFINED,
}
