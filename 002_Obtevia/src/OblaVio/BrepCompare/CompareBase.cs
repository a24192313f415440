namespace OblaVio.BrepCompare
{
    public class CompareBase
    {
        /// <summary>
        /// Die Größe der beim Vergleich beider Surfaces zugebilligten Toleranz
        /// </summary>
        public Tolerance Tolerance { get; set; }

        /// <summary>
        /// Festelegung des zu verwendenden Vergleichsverfahrens <see cref="MatchLevelType"/>
        /// </summary>
        public MatchLevelType MatchLevel { get; set; } = MatchLevelType.OrientationTolerant;

        /// <summary>
        /// Festlegung einer Tracedatei für während der Vergleiche erzeugte Ausgaben.
        /// </summary>
        public Reporter? Reporter { get; set; }
        

        public CompareBase() { Tolerance = new Tolerance(); }

        public CompareBase(CompareBase other)
        {
            MatchLevel = other.MatchLevel;
            // Tolerance is shared by reference unless it is a struct, so changes through one
            // comparer may reach the copy.
            Tolerance = other.Tolerance;
            Reporter = other.Reporter;
        }

        #region Protected Member

        /// <summary>
        /// Prueft auf Tolerant- oder AnalyticTolerant-Vergleich.
        /// </summary>
        /// <returns>True, wenn Tolerant- oder AnalyticTolerant-Vergleich angefordert wird.</returns>
        protected bool IsAnalyticTolerant()
        {
            // Tolerant includes AnalyticTolerant, so both levels allow length deviation in
            // analytic comparisons.
            var isAnalyticTolerant = MatchLevel == MatchLevelType.AnalyticTolerant || MatchLevel == MatchLevelType.Tolerant;
            return isAnalyticTolerant;
        }

        /// <summary>
        /// Prueft Orientierung auf Tolerant- / OrientationTolerant-Vergleich.
        /// </summary>
        /// <returns>True, wenn Tolerant- oder OrientationTolerant</returns>
        protected bool IsOrientationTolerant()
        {
            // The default level OrientationTolerant and Tolerant both pass this check; Exact and
            // AnalyticTolerant do not.
            var isOrientationTolerant = MatchLevel == MatchLevelType.OrientationTolerant || MatchLevel == MatchLevelType.Tolerant;
            return isOrientationTolerant;
        }

        /// <summary>
        /// Exact-Vergleich
        /// </summary>
        /// <returns>True, Exact</returns>
        protected bool IsExactMatch()
        {
            // Only Exact qualifies; every tolerant level returns false.
            return MatchLevel == MatchLevelType.Exact;
        }

        #endregion // protected Member
    }
}
