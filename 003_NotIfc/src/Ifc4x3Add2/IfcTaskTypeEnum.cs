namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// Predefined type of an IfcTask and its type. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcTaskTypeEnum : byte {
        NULL = 0,
        ADJUSTMENT = 1,
        ATTENDANCE = 2,
        CALIBRATION = 3,
        CONSTRUCTION = 4,
        DEMOLITION = 5,
        DISMANTLE = 6,
        DISPOSAL = 7,
        EMERGENCY = 8,
        INSPECTION = 9,
        INSTALLATION = 10,
        LOGISTIC = 11,
        MAINTENANCE = 12,
        MOVE = 13,
        OPERATION = 14,
        REMOVAL = 15,
        RENOVATION = 16,
        SAFETY = 17,
        SHUTDOWN = 18,
        STARTUP = 19,
        TESTING = 20,
        TROUBLESHOOTING = 21,
        USERDEFINED = 22,
        NOTDEFINED = 23
    }
}
