using System;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.LocalOperations
{
	public static partial class FaceBoundCalculation
	{
		/// <summary>
		/// Steps from the edgeuse's point at the parameter a little into its face: along the
		/// binormal (which points into the face) written in the face's uv coordinates, by 1% of
		/// the domain span in the dominant uv direction, kept inside the domain. Calls the action
		/// with the stepped uv point and the surface point there; does nothing where the point or
		/// the direction can't be found on the surface.
		/// </summary>
		private static void EvaluateStepOffValue(
			IwEdgeuse edgeUse,
			double param,
			IwExtent2d domain,
			Action<IwVector2d, IwVector3d> action)
		{
			var surface = edgeUse.Face.Surface;
			edgeUse.EvaluateBinormal(param, false, out var point, out var binormal);
			if (!surface.DropPoint(point, out IwVector2d uv))
				return;

			// The binormal in uv: least squares of du * Su + dv * Sv = binormal.
			surface.Evaluate1stDerivatives(uv, true, true, out IwVector3d _, out IwVector3d su, out IwVector3d sv);
			double a11 = su.Dot(su), a12 = su.Dot(sv), a22 = sv.Dot(sv);
			double b1 = su.Dot(binormal), b2 = sv.Dot(binormal);
			double det = a11 * a22 - a12 * a12;
			if (Math.Abs(det) < 1e-20)
				return;
			var uvDir = new IwVector2d((b1 * a22 - b2 * a12) / det, (a11 * b2 - a12 * b1) / det);
			double dominant = Math.Max(Math.Abs(uvDir.x), Math.Abs(uvDir.y));
			if (dominant < 1e-20)
				return;

			double step = GetUVStepSize(uvDir, domain);
			var testUV = new IwVector2d(uv.x + step * uvDir.x / dominant, uv.y + step * uvDir.y / dominant);
			testUV = new IwVector2d(
				Math.Min(Math.Max(testUV.x, domain.Min.x), domain.Max.x),
				Math.Min(Math.Max(testUV.y, domain.Min.y), domain.Max.y));
			var stepOffPoint = surface.EvaluatePoint(testUV);
			action(testUV, stepOffPoint);
		}
	}
}
