namespace NotIfc.Ifc4;

/// <summary>
/// Address kinds ending at USERDEFINED (5) with no NOTDEFINED; SITE is 2 here.
/// </summary>
public enum IfcAddressTypeEnum : byte
{
    NULL = 0,
    OFFICE,
    SITE,
    HOME,
    DISTRIBUTIONPOINT,
    USERDEFINED
}
