namespace OblaVio.ClashDetection
{
    /// <summary>
    /// Result of a clash between two faces.
    /// </summary>
    public enum FaceClashType
    {
        None,
        Unknown,
        Unclassified,
        Distance,
        Touch,
        Intersection,
        Overlapping
    }
}
