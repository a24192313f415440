/*
 * Tube bundle kinds: FINNED 1, USERDEFINED 2, NOTDEFINED 3.
 */
namespace NotIfc.Ifc2x3;

public enum IfcTubeBundleTypeEnum : byte
{
    NULL = 0,
    FINNED,
    USERDEFINED,
    NOTDEFINED,
}
