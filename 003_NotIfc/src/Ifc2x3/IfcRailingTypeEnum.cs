/*
 * Railing kinds in one byte, running from NULL at 0 to NOTDEFINED at 5.
 */
namespace NotIfc.Ifc2x3;

public enum IfcRailingTypeEnum : byte
{
    NULL = 0,
    HANDRAIL,
    GUARDRAIL,
    BALUSTRADE,
    USERDEFINED,
    NOTDEFINED,
}
