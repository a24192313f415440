using System;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.MathUtilities {
	public static partial class TorusUtilities {
		/// <summary>
		/// True when the point lies on the tube circle of the torus at the given angle around the
		/// torus axis (measured from its x-axis in its xy-plane): the point's distance from the
		/// centre of that tube circle equals the minor radius within the tolerance.
		/// </summary>
		static bool IsPointOnTorusCentreCircle(double angle, in IwVector3d testPoint, in IwAxis2Placement torusPlacement,
		                                       double majorRadius, double minorRadius, double tol3d) {
			var radial = Math.Cos(angle) * torusPlacement.XAxis + Math.Sin(angle) * torusPlacement.YAxis;
			var tubeCentre = torusPlacement.Origin + majorRadius * radial;
			return Math.Abs(testPoint.DistanceBetween(tubeCentre) - minorRadius) <= tol3d;
		}
	}
}
