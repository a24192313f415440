namespace NotIfc.Ifc4 {
    /// <summary>
    /// Qualifier of an IfcObjective. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcObjectiveEnum : byte {
        NULL = 0,
        CODECOMPLIANCE = 1,
        CODEWAIVER = 2,
        DESIGNINTENT = 3,
        EXTERNAL = 4,
        HEALTHANDSAFETY = 5,
        MERGECONFLICT = 6,
        MODELVIEW = 7,
        PARAMETER = 8,
        REQUIREMENT = 9,
        SPECIFICATION = 10,
        TRIGGERCONDITION = 11,
        USERDEFINED = 12,
        NOTDEFINED = 13
    }
}
