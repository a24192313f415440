namespace NotIfc.Ifc4;

/// <summary>
/// Building system kinds in one byte; TRANSPORT is 6, USERDEFINED 7.
/// </summary>
public enum IfcBuildingSystemTypeEnum : byte
{
    NULL = 0,
    FENESTRATION,
    FOUNDATION,
    LOADBEARING,
    OUTERSHELL,
    SHADING,
    TRANSPORT,
    USERDEFINED,
    NOTDEFINED
}
