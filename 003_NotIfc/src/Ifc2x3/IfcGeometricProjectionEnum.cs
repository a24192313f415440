namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Purpose of a geometric representation context; the 2x3 to 4 conversion maps it member by member. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcGeometricProjectionEnum : byte {
        NULL = 0,
        GRAPH_VIEW = 1,
        SKETCH_VIEW = 2,
        MODEL_VIEW = 3,
        PLAN_VIEW = 4,
        REFLECTED_PLAN_VIEW = 5,
        SECTION_VIEW = 6,
        ELEVATION_VIEW = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
