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
        HelperVent,
        HelperExtension,
        HelperStart,
        HelperStartEnd,
        Unknown,
        // The names a vent part is made under (between mixed or like faces); the parts are read
        // as Vent.
        MixedVent = Vent,
        SimpleVent = Vent
    }
}
