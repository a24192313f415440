namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Source of an IfcSpaceThermalLoadProperties load. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcThermalLoadSourceEnum : byte {
        NULL = 0,
        PEOPLE = 1,
        LIGHTING = 2,
        EQUIPMENT = 3,
        VENTILATIONINDOORAIR = 4,
        VENTILATIONOUTSIDEAIR = 5,
        RECIRCULATEDAIR = 6,
        EXHAUSTAIR = 7,
        AIREXCHANGERATE = 8,
        DRYBULBTEMPERATURE = 9,
        RELATIVEHUMIDITY = 10,
        INFILTRATION = 11,
        USERDEFINED = 12,
        NOTDEFINED = 13
    }
}
