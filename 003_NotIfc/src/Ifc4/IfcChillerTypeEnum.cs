namespace NotIfc.Ifc4;

/// <summary>
/// Chiller kinds in one byte; HEATRECOVERY is 3, USERDEFINED 4.
/// </summary>
public enum IfcChillerTypeEnum : byte
{
    NULL = 0,
    AIRCOOLED,
    WATERCOOLED,
    HEATRECOVERY,
    USERDEFINED,
    NOTDEFINED
}
