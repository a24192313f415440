namespace NotIfc.Ifc4;

/// <summary>
/// Assembly place in one byte; SITE is 1 here, FACTORY 2, NOTDEFINED 3.
/// </summary>
public enum IfcAssemblyPlaceEnum : byte
{
    NULL = 0,
    SITE,
    FACTORY,
    NOTDEFINED
}
