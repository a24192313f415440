/*
 * Section variation as a byte: UNIFORM is 1 and TAPERED 2.
 */
namespace NotIfc.Ifc2x3;

public enum IfcSectionTypeEnum : byte
{
    NULL = 0,
    UNIFORM,
    TAPERED,
}
