namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Predefined type of an IfcServiceLifeFactor. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcServiceLifeFactorTypeEnum : byte {
        NULL = 0,
        A_QUALITYOFCOMPONENTS = 1,
        B_DESIGNLEVEL = 2,
        C_WORKEXECUTIONLEVEL = 3,
        D_INDOORENVIRONMENT = 4,
        E_OUTDOORENVIRONMENT = 5,
        F_INUSECONDITIONS = 6,
        G_MAINTENANCELEVEL = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
