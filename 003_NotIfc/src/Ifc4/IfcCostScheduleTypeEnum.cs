namespace NotIfc.Ifc4 {
    /// <summary>
    /// Predefined type of an IfcCostSchedule. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcCostScheduleTypeEnum : byte {
        NULL = 0,
        BUDGET = 1,
        COSTPLAN = 2,
        ESTIMATE = 3,
        PRICEDBILLOFQUANTITIES = 4,
        SCHEDULEOFRATES = 5,
        TENDER = 6,
        UNPRICEDBILLOFQUANTITIES = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
