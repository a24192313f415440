namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Source of a property value; the schema ends with NOTKNOWN instead of NOTDEFINED. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcPropertySourceEnum : byte {
        NULL = 0,
        DESIGN = 1,
        DESIGNMAXIMUM = 2,
        DESIGNMINIMUM = 3,
        SIMULATED = 4,
        ASBUILT = 5,
        COMMISSIONING = 6,
        MEASURED = 7,
        USERDEFINED = 8,
        NOTKNOWN = 9
    }
}
