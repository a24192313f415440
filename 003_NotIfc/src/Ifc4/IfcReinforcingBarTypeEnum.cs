namespace NotIfc.Ifc4 {
    /// <summary>
    /// Predefined type of an IfcReinforcingBar and its type. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcReinforcingBarTypeEnum : byte {
        NULL = 0,
        ANCHORING = 1,
        EDGE = 2,
        LIGATURE = 3,
        MAIN = 4,
        PUNCHING = 5,
        RING = 6,
        SHEAR = 7,
        STUD = 8,
        USERDEFINED = 9,
        NOTDEFINED = 10
    }
}
