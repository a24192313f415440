namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Predefined type of an IfcFanType. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcFanTypeEnum : byte {
        NULL = 0,
        CENTRIFUGALFORWARDCURVED = 1,
        CENTRIFUGALRADIAL = 2,
        CENTRIFUGALBACKWARDINCLINEDCURVED = 3,
        CENTRIFUGALAIRFOIL = 4,
        TUBEAXIAL = 5,
        VANEAXIAL = 6,
        PROPELLORAXIAL = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
