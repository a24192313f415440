namespace NotIfc.Ifc4;

/// <summary>
/// Proxy element kinds as bytes; PROVISIONFORSPACE is 5, NOTDEFINED 7.
/// </summary>
public enum IfcBuildingElementProxyTypeEnum : byte
{
    NULL = 0,
    COMPLEX,
    ELEMENT,
    PARTIAL,
    PROVISIONFORVOID,
    PROVISIONFORSPACE,
    USERDEFINED,
    NOTDEFINED
}
