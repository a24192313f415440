namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Function of an IfcElectricDistributionPoint. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcElectricDistributionPointFunctionEnum : byte {
        NULL = 0,
        ALARMPANEL = 1,
        CONSUMERUNIT = 2,
        CONTROLPANEL = 3,
        DISTRIBUTIONBOARD = 4,
        GASDETECTORPANEL = 5,
        INDICATORPANEL = 6,
        MIMICPANEL = 7,
        MOTORCONTROLCENTRE = 8,
        SWITCHBOARD = 9,
        USERDEFINED = 10,
        NOTDEFINED = 11
    }
}
