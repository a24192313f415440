namespace NotIfc.Ifc4;

/// <summary>
/// Boiler kinds: WATER 1, STEAM 2, USERDEFINED 3, NOTDEFINED 4.
/// </summary>
public enum IfcBoilerTypeEnum : byte
{
    NULL = 0,
    WATER,
    STEAM,
    USERDEFINED,
    NOTDEFINED
}
