/*
 * Tendon kinds as bytes; COATED is 4, USERDEFINED 5, NOTDEFINED 6.
 */
namespace NotIfc.Ifc2x3;

public enum IfcTendonTypeEnum : byte
{
    NULL = 0,
    STRAND,
    WIRE,
    BAR,
    COATED,
    USERDEFINED,
    NOTDEFINED,
}
