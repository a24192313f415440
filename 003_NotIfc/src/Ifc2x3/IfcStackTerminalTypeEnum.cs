/*
 * Stack terminal kinds in one byte; RAINWATERHOPPER is 3.
 */
namespace NotIfc.Ifc2x3;

public enum IfcStackTerminalTypeEnum : byte
{
    NULL = 0,
    BIRDCAGE,
    COWL,
    RAINWATERHOPPER,
    USERDEFINED,
    NOTDEFINED,
}
