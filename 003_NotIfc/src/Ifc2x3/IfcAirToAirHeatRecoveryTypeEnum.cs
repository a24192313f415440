namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Predefined type of an IfcAirToAirHeatRecoveryType. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcAirToAirHeatRecoveryTypeEnum : byte {
        NULL = 0,
        FIXEDPLATECOUNTERFLOWEXCHANGER = 1,
        FIXEDPLATECROSSFLOWEXCHANGER = 2,
        FIXEDPLATEPARALLELFLOWEXCHANGER = 3,
        ROTARYWHEEL = 4,
        RUNAROUNDCOILLOOP = 5,
        HEATPIPE = 6,
        TWINTOWERENTHALPYRECOVERYLOOPS = 7,
        THERMOSIPHONSEALEDTUBEHEATEXCHANGERS = 8,
        THERMOSIPHONCOILTYPEHEATEXCHANGERS = 9,
        USERDEFINED = 10,
        NOTDEFINED = 11
    }
}
