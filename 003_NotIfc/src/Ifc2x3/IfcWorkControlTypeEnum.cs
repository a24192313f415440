/*
 * Work schedule kinds in one byte; PLANNED is 3, NOTDEFINED 5.
 */
namespace NotIfc.Ifc2x3;

public enum IfcWorkControlTypeEnum : byte
{
    NULL = 0,
    ACTUAL,
    BASELINE,
    PLANNED,
    USERDEFINED,
    NOTDEFINED,
}
