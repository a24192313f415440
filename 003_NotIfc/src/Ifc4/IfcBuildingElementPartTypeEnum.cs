namespace NotIfc.Ifc4;

/// <summary>
/// Element part kinds in one byte; PRECASTPANEL is 2, NOTDEFINED 4.
/// </summary>
public enum IfcBuildingElementPartTypeEnum : byte
{
    NULL = 0,
    INSULATION,
    PRECASTPANEL,
    USERDEFINED,
    NOTDEFINED
}
