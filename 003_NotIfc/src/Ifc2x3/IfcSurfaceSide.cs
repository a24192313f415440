/*
 * Surface side as a byte: POSITIVE 1, NEGATIVE 2, BOTH 3, NULL 0.
 */
namespace NotIfc.Ifc2x3;

public enum IfcSurfaceSide : byte
{
    NULL = 0,
    POSITIVE,
    NEGATIVE,
    BOTH,
}
