namespace NotIfc.Ifc4;

/// <summary>
/// Change states as bytes; DELETED is 4, NOTDEFINED 5.
/// </summary>
public enum IfcChangeActionEnum : byte
{
    NULL = 0,
    NOCHANGE,
    MODIFIED,
    ADDED,
    DELETED,
    NOTDEFINED
}
