namespace NotIfc.Ifc4;

/// <summary>
/// B-spline surface forms stored as byte positions, with NULL as the zero default.
/// </summary>
public enum IfcBSplineSurfaceForm : byte
{
    NULL = 0,
    PLANE_SURF,
    CYLINDRICAL_SURF,
    CONICAL_SURF,
    SPHERICAL_SURF,
    TOROIDAL_SURF,
    SURF_OF_REVOLUTION,
    RULED_SURF,
    GENERALISED_CONE,
    QUADRIC_SURF,
    /// <summary>
    /// SURF_OF_LINEAR_EXTRUSION is 10, so UNSPECIFIED, the last form, is 11.
    /// </summary>
    SURF_OF_LINEAR_EXTRUSION,
    UNSPECIFIED
}
