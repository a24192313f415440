namespace NotIfc.Ifc4;

/// <summary>
/// B-spline curve forms as bytes; UNSPECIFIED (6) is separate from NULL (0).
/// </summary>
public enum IfcBSplineCurveForm : byte
{
    NULL = 0,
    POLYLINE_FORM,
    CIRCULAR_ARC,
    ELLIPTIC_ARC,
    PARABOLIC_ARC,
    HYPERBOLIC_ARC,
    UNSPECIFIED
}
