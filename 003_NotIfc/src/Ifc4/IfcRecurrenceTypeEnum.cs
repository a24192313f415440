namespace NotIfc.Ifc4 {
    /// <summary>
    /// Recurrence kind of an IfcRecurrencePattern; the schema has neither USERDEFINED nor NOTDEFINED here. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcRecurrenceTypeEnum : byte {
        NULL = 0,
        BY_DAY_COUNT = 1,
        BY_WEEKDAY_COUNT = 2,
        DAILY = 3,
        MONTHLY_BY_DAY_OF_MONTH = 4,
        MONTHLY_BY_POSITION = 5,
        WEEKLY = 6,
        YEARLY_BY_DAY_OF_MONTH = 7,
        YEARLY_BY_POSITION = 8
    }
}
