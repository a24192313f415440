namespace NotIfc.Ifc4 {
    /// <summary>
    /// Distribution of a load along a structural curve action or reaction. NULL = 0 marks an unset value.
    /// </summary>
    public enum IfcStructuralCurveActivityTypeEnum : byte {
        NULL = 0,
        CONST = 1,
        DISCRETE = 2,
        EQUIDISTANT = 3,
        LINEAR = 4,
        PARABOLA = 5,
        POLYGONAL = 6,
        SINUS = 7,
        USERDEFINED = 8,
        NOTDEFINED = 9
    }
}
