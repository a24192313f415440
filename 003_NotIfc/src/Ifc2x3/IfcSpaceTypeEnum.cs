/*
 * Space type holding only NULL (0), USERDEFINED (1) and NOTDEFINED (2).
 */
namespace NotIfc.Ifc2x3;

public enum IfcSpaceTypeEnum : byte
{
    NULL = 0,
    USERDEFINED,
    NOTDEFINED,
}
