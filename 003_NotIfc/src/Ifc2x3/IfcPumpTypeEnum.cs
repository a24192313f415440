/*
 * Pump kinds stored in one byte; NULL is 0, so an unassigned field reads as NULL.
 */
namespace NotIfc.Ifc2x3;

public enum IfcPumpTypeEnum : byte
{
    NULL = 0,
    CIRCULATOR,
    ENDSUCTION,
    SPLITCASE,
    VERTICALINLINE,
    VERTICALTURBINE,
    USERDEFINED,
    NOTDEFINED,
}
