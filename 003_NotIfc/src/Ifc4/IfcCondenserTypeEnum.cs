namespace NotIfc.Ifc4 {
    /// <summary>
    /// Predefined type of an IfcCondenser and its type. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcCondenserTypeEnum : byte {
        NULL = 0,
        AIRCOOLED = 1,
        EVAPORATIVECOOLED = 2,
        WATERCOOLED = 3,
        WATERCOOLEDBRAZEDPLATE = 4,
        WATERCOOLEDSHELLCOIL = 5,
        WATERCOOLEDSHELLTUBE = 6,
        WATERCOOLEDTUBEINTUBE = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
