/*
 * Window panel positions in one byte; TOP is 5, NOTDEFINED 6.
 */
namespace NotIfc.Ifc2x3;

public enum IfcWindowPanelPositionEnum : byte
{
    NULL = 0,
    LEFT,
    MIDDLE,
    RIGHT,
    BOTTOM,
    TOP,
    NOTDEFINED,
}
