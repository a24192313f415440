using System;

namespace OblaVio.Booleans
{
    /// <summary>
    /// Where a set of points lies relative to a plane: wholly above or below it (the touching
    /// values when some of the points lie on it), on both sides, or unknown. The side values are
    /// flags, so "above, touching or not" is tested with (Above | AboveTouchesPlane).
    /// </summary>
    [Flags]
    public enum PositionRelativeToPlane
    {
        Unknown = 0,
        Above = 1,
        Below = 2,
        AboveTouchesPlane = 4,
        BelowTouchesPlane = 8,
        Intersects = 16
    }
}
