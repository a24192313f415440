namespace NotIfc.Ifc2x3 {
    /// <summary>
    /// Panel arrangement of an IfcWindowStyle. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcWindowStyleOperationEnum : byte {
        NULL = 0,
        SINGLE_PANEL = 1,
        DOUBLE_PANEL_VERTICAL = 2,
        DOUBLE_PANEL_HORIZONTAL = 3,
        TRIPLE_PANEL_VERTICAL = 4,
        TRIPLE_PANEL_BOTTOM = 5,
        TRIPLE_PANEL_TOP = 6,
        TRIPLE_PANEL_LEFT = 7,
        TRIPLE_PANEL_RIGHT = 8,
        TRIPLE_PANEL_HORIZONTAL = 9,
        USERDEFINED = 10,
        NOTDEFINED = 11
    }
}
