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
        NoClash,
        NoClashWithDistance,
        Distance,
        Touch,
        TouchInside,
        Coincident,
        Interpenetration,
        Inside
    }
}
