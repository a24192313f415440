using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace RevitGeometryTranslation.RevitToObtevia
{
	public static partial class CurveTranslation
	{
		/// <summary>
		/// Revit gives the full knot vector; the kernel takes the distinct knots with their multiplicities. The
		/// weights go along only for a rational spline, whose control points the kernel takes weighted (w P).
		/// </summary>
		private static IwCurve Translate(this NurbSpline revitNurbSpline)
		{
			var (knots, multiplicities) = SharedUtils.GetKnots(revitNurbSpline.Knots);
			List<double> weights = revitNurbSpline.isRational ? revitNurbSpline.Weights.ToList() : null;
			var controlPoints = revitNurbSpline.CtrlPoints.Select((p, i) => p.ToIwVector3d() * (weights?[i] ?? 1.0)).ToList();
			IwBSplineCurve.CreateCanonical(3, revitNurbSpline.Degree, controlPoints, IwBSplineCurveForm.Unspecified,
				multiplicities, knots, IwKnotType.UnspecifiedKnots, weights, null, out IwBSplineCurve curve);
			return curve;
		}

		/// <summary>
		/// A helix has no exact spline form: it becomes the cubic spline that passes through its points, with its
		/// tangents, at 32 parameters a turn. Each span is the Bezier arc (P0, P0 + dT0/3, P1 - dT1/3, P1), the knots
		/// are the helix's own parameters (radians).
		/// </summary>
		private static IwCurve Translate(this CylindricalHelix revitHelix)
		{
			IwVector3d basePoint = revitHelix.BasePoint.ToIwVector3d();
			IwVector3d xAxis = revitHelix.XVector.ToIwVector3d(), zAxis = revitHelix.ZVector.ToIwVector3d();
			IwVector3d yAxis = zAxis.CrossProduct(xAxis);
			double radius = revitHelix.Radius, rise = revitHelix.Pitch / (2 * Math.PI);
			IwVector3d Point(double t) => basePoint + (xAxis * Math.Cos(t) + yAxis * Math.Sin(t)) * radius + zAxis * (rise * t);
			IwVector3d Tangent(double t) => (yAxis * Math.Cos(t) - xAxis * Math.Sin(t)) * radius + zAxis * rise;

			double start = revitHelix.GetEndParameter(0), end = revitHelix.GetEndParameter(1);
			int spans = Math.Max(1, (int)Math.Ceiling((end - start) / (Math.PI / 16)));
			var controlPoints = new List<IwVector3d> { Point(start) };
			var knots = new List<double> { start };
			var multiplicities = new List<int> { 4 };
			for (int i = 0; i < spans; i++)
			{
				double t0 = start + (end - start) * i / spans, t1 = start + (end - start) * (i + 1) / spans;
				controlPoints.Add(Point(t0) + Tangent(t0) * ((t1 - t0) / 3));
				controlPoints.Add(Point(t1) - Tangent(t1) * ((t1 - t0) / 3));
				controlPoints.Add(Point(t1));
				knots.Add(t1);
				multiplicities.Add(i + 1 < spans ? 3 : 4);
			}
			IwBSplineCurve.CreateCanonical(3, 3, controlPoints, IwBSplineCurveForm.Unspecified, multiplicities, knots,
				IwKnotType.UnspecifiedKnots, null, null, out IwBSplineCurve curve);
			return curve;
		}
	}
}
