namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Orientation of a face in a local operation: which side of its surface the void lies on, or
    /// which side of a vent it bounds.
    /// </summary>
    public enum FaceOrientation
    {
        Unknown,
        SurfaceToVoid,
        SurfaceToNonVoid,
        Outer,
        Side1,
        Side2,
        // A moved face whose surface normal already points to the void: its offset keeps the
        // requested sign, so a positive distance moves it outwards.
        Unchanged = SurfaceToVoid
    }
}
