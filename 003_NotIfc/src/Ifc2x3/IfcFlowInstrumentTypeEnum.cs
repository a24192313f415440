namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Predefined type of an IfcFlowInstrumentType. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcFlowInstrumentTypeEnum : byte {
        NULL = 0,
        PRESSUREGAUGE = 1,
        THERMOMETER = 2,
        AMMETER = 3,
        FREQUENCYMETER = 4,
        POWERFACTORMETER = 5,
        PHASEANGLEMETER = 6,
        VOLTMETER_PEAK = 7,
        VOLTMETER_RMS = 8,
        USERDEFINED = 9,
        NOTDEFINED = 10
    }
}
