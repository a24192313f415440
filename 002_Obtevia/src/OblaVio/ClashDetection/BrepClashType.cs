namespace OblaVio.ClashDetection
{
    /// <summary>
    /// Result of a clash between two breps.
    /// </summary>
    public enum BrepClashType
    {
        None,
        Unknown,
        Unclassified,
        NoClashWithDistance,
        Distance,
        Touch,
        TouchInside,
        Coincident,
        Interpenetration,
        Inside,
        // The detector's name for None: the solids are apart, as NoClash() and the categories read it.
        NoClash = None
    }
}
