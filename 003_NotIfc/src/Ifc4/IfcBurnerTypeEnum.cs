namespace NotIfc.Ifc4;

/// <summary>
/// Burner type holding only NULL (0), USERDEFINED (1) and NOTDEFINED (2).
/// </summary>
public enum IfcBurnerTypeEnum : byte
{
    NULL = 0,
    USERDEFINED,
    NOTDEFINED
}
