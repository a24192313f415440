namespace NotIfc.Ifc4 {
    /// <summary>
    /// Predefined type of an IfcFan and its type. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcFanTypeEnum : byte {
        NULL = 0,
        CENTRIFUGALAIRFOIL = 1,
        CENTRIFUGALBACKWARDINCLINEDCURVED = 2,
        CENTRIFUGALFORWARDCURVED = 3,
        CENTRIFUGALRADIAL = 4,
        PROPELLORAXIAL = 5,
        TUBEAXIAL = 6,
        VANEAXIAL = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
