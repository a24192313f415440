/*
 * SI prefixes stored as their position in the list, not as a power of ten.
 */
namespace NotIfc.Ifc2x3;

public enum IfcSIPrefix : byte
{
    NULL = 0,
    EXA,
    PETA,
    TERA,
    GIGA,
    MEGA,
    /// <summary>
    /// KILO holds 6 and MILLI 11, so scaling needs a separate mapping from member to factor.
    /// </summary>
    KILO,
    HECTO,
    DECA,
    DECI,
    CENTI,
    MILLI,
    MICRO,
    NANO,
    PICO,
    FEMTO,
    ATTO,
}
