/*
 * Named forms of a B-spline surface in a byte; NULL at 0 is the default, UNSPECIFIED the explicit
 * fallback.
 */
using NotIfc.Ifc4;
using NotIfc.Ifc4x3Add2;

namespace NotIfc.Ifc4x3Add2 {
	public enum IfcBSplineSurfaceForm : byte {
		NULL, CONICAL_SURF, CYLINDRICAL_SURF, GENERALISED_CONE, PLANE_SURF, QUADRIC_SURF, RULED_SURF, SPHERICAL_SURF, SURF_OF_LINEAR_EXTRUSION, SURF_OF_REVOLUTION, TOROIDAL_SURF, UNSPECIFIED
	}
}
