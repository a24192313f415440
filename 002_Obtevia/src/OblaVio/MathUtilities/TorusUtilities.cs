using System;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.MathUtilities {
	public static partial class TorusUtilities {
		/// <summary>
		///  not intersecting with other surfaces, so we have to do this all manually
		/// </summary>
		/// <see href="https://math.stackexchange.com/a/1460731"/>
		static bool IsPointOnTorus(in IwVector3d testPoint, in IwAxis2Placement torusPlacement, double majorRadius, double minorRadius,
		                           double tol3d) {
			// the angle from x-axis when projected onto torus' xy-plane
			var testAngle = IwIntersectionsUtils.CirclePointToParam(torusPlacement, 1.0, testPoint);

			// First checks the tube circle on the same side of the axis as the point.
			if (IsPointOnTorusCentreCircle(testAngle, testPoint, torusPlacement, majorRadius, minorRadius, tol3d))
				return true;

			// if minor radius is larger than major radius, then other centre circle is also a thing
			if (minorRadius > majorRadius && IsPointOnTorusCentreCircle(testAngle + Math.PI, testPoint, torusPlacement, majorRadius, minorRadius, tol3d))
				return true;

			return false;
		}
	}
}
