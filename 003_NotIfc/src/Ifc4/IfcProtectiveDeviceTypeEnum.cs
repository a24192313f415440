namespace NotIfc.Ifc4 {
    /// <summary>
    /// Predefined type of an IfcProtectiveDevice and its type. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcProtectiveDeviceTypeEnum : byte {
        NULL = 0,
        CIRCUITBREAKER = 1,
        EARTHINGSWITCH = 2,
        EARTHLEAKAGECIRCUITBREAKER = 3,
        FUSEDISCONNECTOR = 4,
        RESIDUALCURRENTCIRCUITBREAKER = 5,
        RESIDUALCURRENTSWITCH = 6,
        VARISTOR = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
