namespace NotIfc.Ifc4 {
    /// <summary>
    /// Predefined type of an IfcLaborResource and its type. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcLaborResourceTypeEnum : byte {
        NULL = 0,
        ADMINISTRATION = 1,
        CARPENTRY = 2,
        CLEANING = 3,
        CONCRETE = 4,
        DRYWALL = 5,
        ELECTRIC = 6,
        FINISHING = 7,
        FLOORING = 8,
        GENERAL = 9,
        HVAC = 10,
        LANDSCAPING = 11,
        MASONRY = 12,
        PAINTING = 13,
        PAVING = 14,
        PLUMBING = 15,
        ROOFING = 16,
        SITEGRADING = 17,
        STEELWORK = 18,
        SURVEYING = 19,
        USERDEFINED = 20,
        NOTDEFINED = 21
    }
}
