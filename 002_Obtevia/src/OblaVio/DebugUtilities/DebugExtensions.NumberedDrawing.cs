using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.DebugUtilities
{
	public static partial class DebugExtensions
	{
		/// <summary>
		/// Draws the curve with an arrow at its middle pointing along the curve and its number
		/// written beside it, in the plane of the two axes (text and arrow of the given size).
		/// </summary>
		public static void DrawWithNumberAndOrientation(this IwCurve curve, int number, double scale, IwVector3d xAxis, IwVector3d yAxis)
		{
			curve.Draw();
			var normal = xAxis.CrossProduct(yAxis);
			DrawArrowAndNumber(curve, curve.NaturalInterval, number, scale, normal, xAxis, yAxis);
		}

		/// <summary>
		/// Draws the piece of the curve over the interval (the whole curve without one) with an
		/// arrow at its middle pointing along it and its number beside it, laid on the surface's
		/// tangent plane at the middle point.
		/// </summary>
		public static void DrawWithNumberAndOrientationOnSurface(this IwCurve curve, int number, double scale, IwSurface surface, IwExtent1d? interval, double tol)
		{
			var range = interval ?? curve.NaturalInterval;
			if (range.Min > range.Max)
				range = new IwExtent1d(range.Max, range.Min);
			curve.Draw(range, tol, 5.0);

			curve.EvaluatePoint(range.Evaluate(0.5), out IwVector3d mid);
			var normal = IwVector3d.UnitZ;
			if (surface is not null && surface.DropPoint(mid, out IwVector2d uv))
				normal = surface.EvaluateNormal(uv);
			normal.MakeUnitOrthoVectors(null, out _, out var xAxis, out var yAxis);
			DrawArrowAndNumber(curve, range, number, scale, normal, xAxis, yAxis);
		}

		private static void DrawArrowAndNumber(IwCurve curve, IwExtent1d range, int number, double scale,
			IwVector3d normal, IwVector3d xAxis, IwVector3d yAxis)
		{
			double midParam = range.Evaluate(0.5);
			curve.Evaluate1st(midParam, true, out IwVector3d mid, out IwVector3d tangent);
			if (range.Min > range.Max || tangent.Length() < 1e-14)
				tangent = xAxis;
			tangent.Unitize();

			// Arrow head: two strokes turned back by 30 degrees either side, in the drawing plane.
			var side = normal.CrossProduct(tangent);
			if (side.Length() < 1e-14)
				tangent.MakeUnitOrthoVectors(null, out _, out side, out _);
			side.Unitize();
			var back = -Math.Cos(Math.PI / 6) * tangent;
			var across = Math.Sin(Math.PI / 6) * side;
			Gfx.DrawLine(mid, mid + scale * (back + across));
			Gfx.DrawLine(mid, mid + scale * (back - across));

			// The number sits beside the arrow, on its left.
			var textOrigin = mid + (1.5 * scale) * side;
			DrawText(new IwAxis2Placement(textOrigin, xAxis, yAxis), scale, number.ToString());
		}
	}
}
