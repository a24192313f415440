namespace NotIfc.Ifc4 {
    /// <summary>
    /// Predefined type of an IfcOccupant. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcOccupantTypeEnum : byte {
        NULL = 0,
        ASSIGNEE = 1,
        ASSIGNOR = 2,
        LESSEE = 3,
        LESSOR = 4,
        LETTINGAGENT = 5,
        OWNER = 6,
        TENANT = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
