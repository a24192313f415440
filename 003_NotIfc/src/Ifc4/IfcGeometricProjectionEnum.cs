namespace NotIfc.Ifc4 {
    /// <summary>
    /// Purpose of a geometric representation subcontext. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcGeometricProjectionEnum : byte {
        NULL = 0,
        ELEVATION_VIEW = 1,
        GRAPH_VIEW = 2,
        MODEL_VIEW = 3,
        PLAN_VIEW = 4,
        REFLECTED_PLAN_VIEW = 5,
        SECTION_VIEW = 6,
        SKETCH_VIEW = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
