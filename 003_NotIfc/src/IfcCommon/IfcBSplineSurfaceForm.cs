/*
 * Byte-backed B-spline surface forms numbered from NULL at 0, ending at UNSPECIFIED 11 with no
 * NOTDEFINED.
 */
namespace NotIfc.IfcCommon
{
	// NotIfc2 Codegen for type definitions
	public enum IfcBSplineSurfaceForm : byte
	{
		NULL,
		CONICAL_SURF,
		CYLINDRICAL_SURF,
		GENERALISED_CONE,
		PLANE_SURF,
		QUADRIC_SURF,
		RULED_SURF,
		SPHERICAL_SURF,
		SURF_OF_LINEAR_EXTRUSION,
		SURF_OF_REVOLUTION,
		TOROIDAL_SURF,
		UNSPECIFIED,
	}
}
