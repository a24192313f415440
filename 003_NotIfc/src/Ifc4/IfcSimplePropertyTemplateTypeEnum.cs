namespace NotIfc.Ifc4 {
    /// <summary>
    /// Kind of an IfcSimplePropertyTemplate; the schema has neither USERDEFINED nor NOTDEFINED here. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcSimplePropertyTemplateTypeEnum : byte {
        NULL = 0,
        P_BOUNDEDVALUE = 1,
        P_ENUMERATEDVALUE = 2,
        P_LISTVALUE = 3,
        P_REFERENCEVALUE = 4,
        P_SINGLEVALUE = 5,
        P_TABLEVALUE = 6,
        Q_AREA = 7,
        Q_COUNT = 8,
        Q_LENGTH = 9,
        Q_TIME = 10,
        Q_VOLUME = 11,
        Q_WEIGHT = 12
    }
}
