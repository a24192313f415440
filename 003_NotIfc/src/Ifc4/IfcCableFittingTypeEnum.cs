namespace NotIfc.Ifc4;

/// <summary>
/// Cable fitting kinds as bytes; TRANSITION is 5, NOTDEFINED 7.
/// </summary>
public enum IfcCableFittingTypeEnum : byte
{
    NULL = 0,
    CONNECTOR,
    ENTRY,
    EXIT,
    JUNCTION,
    TRANSITION,
    USERDEFINED,
    NOTDEFINED
}
