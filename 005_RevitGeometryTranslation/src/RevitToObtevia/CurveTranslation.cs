/*
 * Converts Revit curves into SolidsSharp curves: the public extension method dispatches on the
 * runtime curve type to per-type overloads. Points and vectors go through ToIwVector3d. Arcs and
 * ellipses share GetExtent, which turns Revit's radian end parameters into degrees and widens a
 * closed curve to its full period.
 */
using System;
using OblaVio.MathUtilities;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Autodesk.Revit.DB;

namespace RevitGeometryTranslation.RevitToObtevia
{
	public static partial class CurveTranslation
	{
		/// <summary>
		/// Returns null for a null curve and throws NotSupportedException for any curve type not
		/// matched below, so callers must handle both outcomes.
		/// </summary>
		public static IwCurve Translate(this Curve revitCurve)
		{
			return revitCurve switch {
				null => null,
				Line line => Translate(line),
				Arc arc => Translate(arc),
				Ellipse ellipse => Translate(ellipse),
				HermiteSpline hermiteSpline => Translate(hermiteSpline),
				NurbSpline nurbSpline => Translate(nurbSpline),
				CylindricalHelix helix => Translate(helix),
				_ => throw new NotSupportedException("Unsupported curve type")
			};
		}
		private static IwCurve Translate(this Line revitLine)
		{
			// A bound line becomes a segment between its two end points; an unbound one is rebuilt
			// from its origin and direction.
			if (revitLine.IsBound)
			{
				//CreateLineSegment limits the line to the defined interval, CreateCanonical can create an infinite line
				return IwCurve.CreateLineSegment(3, true, revitLine.GetEndPoint(0).ToIwVector3d(), revitLine.GetEndPoint(1).ToIwVector3d());
			}
			else
			{
				var (origin, direction) = (revitLine.Origin.ToIwVector3d(), revitLine.Direction.ToIwVector3d());
				return IwLine.CreateCanonical(ref origin, ref direction, 3);
			}
		}
		private static IwCurve Translate(this Arc revitArc)
		{
			var (startParam, endParam) = GetExtent(revitArc);
			var (origin, xAxis, yAxis) = (revitArc.Center.ToIwVector3d(), revitArc.XDirection.ToIwVector3d(), revitArc.YDirection.ToIwVector3d());
			return new IwCircle(ref origin, ref xAxis, ref yAxis, startParam, endParam, revitArc.Radius, 3);
		}
		private static IwCurve Translate(this Ellipse revitEllipse)
		{
			var (startParam, endParam) = GetExtent(revitEllipse);
			var (origin, xAxis, yAxis) = (revitEllipse.Center.ToIwVector3d(), revitEllipse.XDirection.ToIwVector3d(), revitEllipse.YDirection.ToIwVector3d());
			return new IwEllipse(ref origin, ref xAxis, ref yAxis, startParam, endParam, revitEllipse.RadiusX, revitEllipse.RadiusY, 3);
		}

		private static (double startParam, double endParam) GetExtent(Curve revitArc)
		{
			// When start and end compare equal, the curve is treated as closed: for example, both
			// ends at 1.2 rad with a period of 2π give an extent of 0 to 360 degrees.
			double startParam = IwMath.RadiansToDegrees(revitArc.GetEndParameter(0));
			double endParam = IwMath.RadiansToDegrees(revitArc.GetEndParameter(1));
			double period = IwMath.RadiansToDegrees(revitArc.Period);
			if (DoubleCompare.Equal(startParam,endParam))
			{
				startParam = 0;
				endParam = period;
			}
			return (startParam, endParam);
		}
		private static IwCurve Translate(this HermiteSpline revitHermiteSpline)
		{
			// The Hermite spline is rebuilt as a NurbSpline and sent through the NURBS path, then
			// trimmed to the Hermite's own start and end parameters.
			var nurbs = Translate(NurbSpline.Create(revitHermiteSpline));
			var extent = new IwExtent1d(revitHermiteSpline.GetEndParameter(0), revitHermiteSpline.GetEndParameter(1), false);
			nurbs.Trim(ref extent);
			return nurbs;
		}
	}
}
