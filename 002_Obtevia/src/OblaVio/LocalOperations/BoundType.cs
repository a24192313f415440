namespace OblaVio.LocalOperations
{
    /// <summary>
    /// What a face bound does with the face part on its side.
    /// </summary>
    public enum BoundType
    {
        None,
        Keep,
        Remove
    }
}
