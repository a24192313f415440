/*
 * Sanitary fixture kinds in one byte, with NULL as the zero default.
 */
namespace NotIfc.Ifc2x3;

public enum IfcSanitaryTerminalTypeEnum : byte
{
    NULL = 0,
    BATH,
    BIDET,
    CISTERN,
    SHOWER,
    SINK,
    SANITARYFOUNTAIN,
    TOILETPAN,
    URINAL,
    WASHHANDBASIN,
    /// <summary>
    /// WCSEAT is 10, so USERDEFINED takes 11 and NOTDEFINED 12.
    /// </summary>
    WCSEAT,
    USERDEFINED,
    NOTDEFINED,
}
