namespace OblaVio.ClashDetection
{
    /// <summary>
    /// Regular clash detection classifies every clash; Binary only tells whether the operands
    /// clash.
    /// </summary>
    public enum ClashMode
    {
        Regular,
        Binary
    }
}
