/*
 * Bar surface finish in one byte, with just PLAIN (1) and TEXTURED (2) after NULL.
 */
namespace NotIfc.Ifc2x3;

public enum IfcReinforcingBarSurfaceEnum : byte
{
    NULL = 0,
    PLAIN,
    TEXTURED,
}
