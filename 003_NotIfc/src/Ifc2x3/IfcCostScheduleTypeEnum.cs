namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Predefined type of an IfcCostSchedule. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcCostScheduleTypeEnum : byte {
        NULL = 0,
        BUDGET = 1,
        COSTPLAN = 2,
        ESTIMATE = 3,
        TENDER = 4,
        PRICEDBILLOFQUANTITIES = 5,
        UNPRICEDBILLOFQUANTITIES = 6,
        SCHEDULEOFRATES = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
