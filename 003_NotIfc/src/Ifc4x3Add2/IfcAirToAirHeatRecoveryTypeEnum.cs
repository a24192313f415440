namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// Predefined type of an IfcAirToAirHeatRecovery and its type. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcAirToAirHeatRecoveryTypeEnum : byte {
        NULL = 0,
        FIXEDPLATECOUNTERFLOWEXCHANGER = 1,
        FIXEDPLATECROSSFLOWEXCHANGER = 2,
        FIXEDPLATEPARALLELFLOWEXCHANGER = 3,
        HEATPIPE = 4,
        ROTARYWHEEL = 5,
        RUNAROUNDCOILLOOP = 6,
        THERMOSIPHONCOILTYPEHEATEXCHANGERS = 7,
        THERMOSIPHONSEALEDTUBEHEATEXCHANGERS = 8,
        TWINTOWERENTHALPYRECOVERYLOOPS = 9,
        USERDEFINED = 10,
        NOTDEFINED = 11
    }
}
