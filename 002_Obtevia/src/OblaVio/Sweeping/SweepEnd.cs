namespace OblaVio.Sweeping
{
    /// <summary>
    /// End of a sweep path.
    /// </summary>
    public enum SweepEnd
    {
        Start,
        End
    }
}
