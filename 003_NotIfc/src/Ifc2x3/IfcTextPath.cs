/*
 * Text direction as a byte: LEFT 1, RIGHT 2, UP 3, DOWN 4.
 */
namespace NotIfc.Ifc2x3;

public enum IfcTextPath : byte
{
    NULL = 0,
    LEFT,
    RIGHT,
    UP,
    DOWN,
}
