namespace OblaVio.BrepCompare
{
    /// <summary>
    /// Diese Enumeration enthaelt alle Matchlevel, welche den Grad und Umfang der BREP-Plazierung fuer den Algorithmus beim Matchen von
    /// BREP-Elementen festlegt.
    /// </summary>
    public enum MatchLevelType
    {
        /// <summary>
        /// Es wird eine pixelgenaue Uebereinstimmung der Elemente fuer Surfaces und deren Kanten erwartet.
        /// </summary>
        Exact,

        /// <summary>
        /// Es darf im Orientierungsvergleich <see cref="CompareBase.Tolerance.ToleranceOrientation"./> abgewichen werden.
        /// </summary>
        OrientationTolerant,

        /// <summary>
        /// Es darf im Analytischen Vergleich (Plane, Cylinder, Cone, Sphere und Torus) <see cref="CompareBase.Tolerance.ToleranceLength"./> abgewichen werden.
        /// </summary>
        AnalyticTolerant,

        /// <summary>
        /// Für allgemeine Vergleiche und nicht-analytische Vergleiche (Spline-Surface)werden Toleranzen <see cref="CompareBase.Tolerance.ToleranceLength"./>, <see cref="CompareBase.Tolerance.ToleranceAngle"./> und <see cref="CompareBase.Tolerance.ToleranceOrientation"./> einbezogen.
        /// </summary>
        Tolerant
    }
}
