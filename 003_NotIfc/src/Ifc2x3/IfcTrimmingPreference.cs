/*
 * Trimming preference as a byte; UNSPECIFIED (3) is separate from NULL (0).
 */
namespace NotIfc.Ifc2x3;

public enum IfcTrimmingPreference : byte
{
    NULL = 0,
    CARTESIAN,
    PARAMETER,
    UNSPECIFIED,
}
