namespace NotIfc.Ifc4 {
    /// <summary>
    /// Applicability of an IfcPropertySetTemplate; the schema has no USERDEFINED here. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcPropertySetTemplateTypeEnum : byte {
        NULL = 0,
        PSET_OCCURRENCEDRIVEN = 1,
        PSET_PERFORMANCEDRIVEN = 2,
        PSET_TYPEDRIVENONLY = 3,
        PSET_TYPEDRIVENOVERRIDE = 4,
        QTO_OCCURRENCEDRIVEN = 5,
        QTO_TYPEDRIVENONLY = 6,
        QTO_TYPEDRIVENOVERRIDE = 7,
        NOTDEFINED = 8
    }
}
