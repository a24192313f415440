namespace OblaVio.ClashDetection
{
    /// <summary>
    /// Category of a brep clash: none, soft (distance or touch), hard (common volume) or an error.
    /// </summary>
    public enum ClashCategory
    {
        None,
        Soft,
        Hard,
        Error
    }
}
