namespace NotIfc.Ifc4 {
    /// <summary>
    /// Predefined type of an IfcFlowInstrument and its type. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcFlowInstrumentTypeEnum : byte {
        NULL = 0,
        AMMETER = 1,
        FREQUENCYMETER = 2,
        PHASEANGLEMETER = 3,
        POWERFACTORMETER = 4,
        PRESSUREGAUGE = 5,
        THERMOMETER = 6,
        VOLTMETER_PEAK = 7,
        VOLTMETER_RMS = 8,
        USERDEFINED = 9,
        NOTDEFINED = 10
    }
}
