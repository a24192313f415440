/*
 * Access states as plain sequential bytes, not bit flags: READWRITELOCKED is 4, which is not
 * READWRITE (1) OR LOCKED (3).
 */
namespace NotIfc.Ifc2x3;

public enum IfcStateEnum : byte
{
    NULL = 0,
    READWRITE,
    READONLY,
    LOCKED,
    READWRITELOCKED,
    READONLYLOCKED,
}
