using System;

namespace Obtevia.Units
{
    /// <summary>
    /// Metric: built from SI units and the units accepted beside them. Essence: a unit commonly
    /// offered for its measure (no prefix, or kilo, centi, milli, deci or mega).
    /// </summary>
    [Flags]
    public enum UnitTraits : byte
    {
        None = 0,
        Metric = 1,
        Essence = 2,
    }
}
