namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Whether a face bounds the brep from the outside or lies on an inner boundary.
    /// </summary>
    public enum FaceLocation
    {
        Unknown,
        ExternalBoundary,
        InternalBoundary
    }
}
