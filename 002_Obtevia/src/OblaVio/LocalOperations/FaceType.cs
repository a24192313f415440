namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Role of a face in a local operation. When two infos of one face are merged, the member
    /// declared first wins.
    /// </summary>
    public enum FaceType
    {
        Moved,
        Extended,
        Original,
        Vent,
        MixedVent,
        SimpleVent,
        HelperVent,
        HelperExtension,
        HelperStart,
        HelperStartEnd,
        Unknown
    }
}
