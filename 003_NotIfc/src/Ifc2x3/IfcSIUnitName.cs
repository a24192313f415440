/*
 * SI unit names in alphabetical order, stored as byte positions from NULL at 0.
 */
namespace NotIfc.Ifc2x3;

public enum IfcSIUnitName : byte
{
    NULL = 0,
    AMPERE,
    BECQUEREL,
    CANDELA,
    COULOMB,
    CUBIC_METRE,
    DEGREE_CELSIUS,
    FARAD,
    GRAM,
    GRAY,
    HENRY,
    HERTZ,
    JOULE,
    KELVIN,
    LUMEN,
    LUX,
    /// <summary>
    /// METRE is 16 because the names are counted in declared order; inserting a name earlier would
    /// renumber every later unit, up to WEBER at 30.
    /// </summary>
    METRE,
    MOLE,
    NEWTON,
    OHM,
    PASCAL,
    RADIAN,
    SECOND,
    SIEMENS,
    SIEVERT,
    SQUARE_METRE,
    STERADIAN,
    TESLA,
    VOLT,
    WATT,
    WEBER,
}
