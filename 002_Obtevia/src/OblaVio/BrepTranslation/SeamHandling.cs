/*
 * Moves the seam of closed surfaces and curves so that it matches a seam edge in a face's
 * boundary, or else sits in the middle of the angular gap the face does not cover. Cones, spheres,
 * tori and surfaces of revolution get the new seam by being rotated about their placement Z axis.
 * Spline surfaces and ellipse or spline curves are instead split and rejoined at the seam
 * parameter, while circles are rotated. A seam edge is found as a pair of boundary edge uses that
 * meet end to end with opposite loop orientation. A null result tells the caller that the input
 * was left unchanged or could not be handled.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using OblaVio.Transformations;

namespace OblaVio.BrepTranslation
{
	public static partial class SeamHandling
	{
		#region Internal interface
		/// <summary>
		/// Picks the handler by concrete surface type and returns null for any other type. On
		/// spline surfaces U is handled before V, and the V step works on the surface already split
		/// in U.
		/// </summary>
		public static IwSurface GetAdjustedForSeam(this IwSurface surface, List<EdgeUseInfo> faceEdges, double tol)
		{
			if (surface is IwCone cone)
			{
				return cone.GetConeAdjustedForSeamEdge(faceEdges, tol);
			}
			if (surface is IwSphere sphere)
			{
				return sphere.GetSphereAdjustedForSeamAndPoles(faceEdges, tol);
			}
			if (surface is IwTorus torus)
			{
				return torus.GetTorusAdjustedForSeamEdges(faceEdges, tol);
			}
			if (surface is IwSurfOfRevolution revSurf)
			{
				return revSurf.GetRevSurfAdjustedForSeamEdge(faceEdges, tol);
			}
			if (surface is IwBSplineSurface spline)
			{
				return spline.GetSplineAdjustedForSeamEdge(faceEdges, new List<IwSrfParamType>() { IwSrfParamType.UDirection, IwSrfParamType.VDirection }, tol);
			}

			return null;
		}

		/// <summary>
		/// Picks the handler by concrete curve type. Other curve types return null, which callers
		/// take as no adjustment.
		/// </summary>
		public static IwCurve GetCurveAdjustedForSeam(this IwCurve curve, IwVector3d startPoint, IwVector3d endPoint, double tol)
		{
			if (curve is IwCircle circle)
			{
				return circle.GetAdjustedForSeamPoint(startPoint, endPoint, tol);
			}
			if (curve is IwEllipse ellipse)
			{
				return ellipse.GetAdjustedForSeamPoint(startPoint, endPoint, tol);
			}
			if (curve is IwBSplineCurve spline)
			{
				return spline.GetAdjustedForSeamPoint(startPoint, endPoint, tol);
			}

			return null;
		}
		#endregion Internal interface

		#region RevolutionSurface

		/// <summary>
		/// The rotation angle is the polar angle, in the placement's local XY plane, of the seam
		/// edge's start point. With no seam edge, it is the middle of the face's uncovered range.
		/// Swapping the face interval's end and start turns it into the gap the face does not
		/// cover. For example, a face spanning 30° to 300° puts the seam in the middle of the 300°
		/// to 30° gap.
		/// </summary>
		private static IwSurface GetRevSurfAdjustedForSeamEdge(IwSurface surfRev, in IwAxis2Placement placement,
			List<EdgeUseInfo> faceEdges, Func<EdgeUseInfo, bool> isCandidateSeam, double tol)
		{
			var seam = surfRev.FindSeam(faceEdges, isCandidateSeam, tol);
			var angleLoc = 0.0;

			if (seam is null)
			{
				var faceInterval = faceEdges.GetFaceInterval(surfRev, placement, tol);
				if (faceInterval is not null)
				{
					var angleEdgeInterval = new AngleInterval(faceInterval.Value.EndAngle, faceInterval.Value.StartAngle, 0.01);
					angleLoc = angleEdgeInterval.MidAngle;
				}
			}
			else
			{
				var pLoc = placement.InvertPoint3d(seam.Value.Edge.StartPoint);
				angleLoc = IwGeometryUtilities.PolarAngleDegrees(new IwVector2d(pLoc.x, pLoc.y));
			}

			// An angle within 0.01° of zero means the seam is already in place, so null signals
			// that no rotation is needed.
			if (DoubleCompare.Zero(angleLoc, 0.01)) { return null; }

			var trsf = TransformCreator.RotationAroundAxis(placement.Origin, placement.ZAxis, angleLoc);
			return surfRev.GetTransformed(trsf);
		}

		#endregion RevolutionSurface

		#region Spline

		/// <summary>
		/// Directions are processed in list order, and each split works on the result of the
		/// previous one. A closed direction with no seam edge aborts the whole adjustment with
		/// null. If no direction needs a split, adjustedWrkSurf stays null, which the caller takes
		/// as unchanged.
		/// </summary>
		private static IwSurface GetSplineAdjustedForSeamEdge(this IwBSplineSurface splineSurf,
			List<EdgeUseInfo> faceEdges, List<IwSrfParamType> paramDirs, double tol)
		{
			var wrkSurf = splineSurf;
			IwBSplineSurface adjustedWrkSurf = null;
			for (int i = 0; i < paramDirs.Count; i++)
			{
				var dir = paramDirs[i];
				// wrkSurf becomes null here only if an earlier split produced no surface.
				if (wrkSurf is null) { return null; }

				if (wrkSurf.IsClosed(wrkSurf.NaturalUVDomain, dir))
				{
					var seamEdge = wrkSurf.FindSeamInDir(faceEdges, dir, tol);
					if (seamEdge is null) { return null; }

					var comp = (dir == IwSrfParamType.UDirection) ? 0 : 1;
					var min = (comp == 0) ? wrkSurf.NaturalUVDomain.Min.x : wrkSurf.NaturalUVDomain.Min.y;
					var max = (comp == 0) ? wrkSurf.NaturalUVDomain.Max.x : wrkSurf.NaturalUVDomain.Max.y;
					// The tolerance scales with the parameter range, so a domain of [0, 2] gives
					// 2e-5.
					var splineTol = 1e-5 * (max - min);

					wrkSurf.DropPoint(seamEdge.Value.Edge.StartPoint, out IwVector2d seamPoint);
					var seamValue = (comp == 0) ? seamPoint.x : seamPoint.y;
					// A seam value at either end of the domain already lies on the surface's own
					// seam, so no split is needed.
					if (!DoubleCompare.Equal(seamValue, min, splineTol) && !DoubleCompare.Equal(seamValue, max, splineTol))
					{
						// The split position is passed as a fraction of the domain. For example, a
						// domain of [0, 4] with the seam at 1 gives s = 0.25.
						var s = (seamValue - min) / (max - min);
						wrkSurf.CreateBySplitAndJoinClosed(dir, s, out adjustedWrkSurf);
						wrkSurf = adjustedWrkSurf;
					}
				}
			}
			return adjustedWrkSurf;
		}
		#endregion Spline

		#region Sphere

		/// <summary>
		/// Only degree-2 edges count as seam candidates. If the face's angular range about Z cannot
		/// be found, the method returns null before doing anything else.
		/// </summary>
		private static IwSurface GetSphereAdjustedForSeamAndPoles(this IwSphere sphere, List<EdgeUseInfo> faceEdges, double tol)
		{
			var currentPlacement = sphere.RefPosition;
			IwSphere adjusted = null;
			var seamEdge = sphere.FindSeam(faceEdges, eu => eu.Edge.Curve.Degree == 2, tol);
			var angleLoc = 0.0;
			var currentAxis = currentPlacement.ZAxis;
			var faceIntvLoc = faceEdges.GetFaceInterval(sphere, currentPlacement, tol);
			if (faceIntvLoc is null) { return adjusted; }

			if (seamEdge is null)
			{
				// With no seam edge but a face that wraps a full turn about Z, the poles are
				// re-oriented to an axis about which the face covers less than a full turn. That
				// gives the face a gap to put the seam in.
				if (DoubleCompare.Equal(faceIntvLoc.Value.Length, 360.0, faceIntvLoc.Value.AngleTol))
				{
					adjusted = GetSphereAdjustedForPoles(sphere, faceEdges, faceEdges.Select(eu => eu.Edge.StartPoint),
						(axis, intv) => DoubleCompare.Less(intv.Length, 360.0, intv.AngleTol), tol);
				}
				if (adjusted is null) { adjusted = sphere; }

				var locAngInt = new AngleInterval(faceIntvLoc.Value.EndAngle, faceIntvLoc.Value.StartAngle, 0.01);

				angleLoc = locAngInt.MidAngle;
			}
			else
			{
				var seamPoints = new List<IwVector3d>() { seamEdge.Value.Edge.StartPoint, seamEdge.Value.Edge.EndPoint.Value };

				// An axis is accepted when both seam endpoints lie on the line through the
				// sphere's centre along that axis, or when the face covers a full turn about it.
				bool isLocOnAxis(IwVector3d axisDir, AngleInterval intv)
				{
					if (seamPoints[0].IsOnLine(currentPlacement.Origin, axisDir, tol) && seamPoints[1].IsOnLine(currentPlacement.Origin, axisDir, tol))
					{
						return true;
					}

					return DoubleCompare.Equal(intv.Length, 360.0, 1.0e-10);
				}

				// Poles are re-oriented only if the current Z axis fails the test. If
				// re-orientation yields nothing, the unchanged sphere is used.
				if (!isLocOnAxis(currentAxis, faceIntvLoc.Value))
				{
					adjusted = GetSphereAdjustedForPoles(sphere, faceEdges, seamPoints, isLocOnAxis, tol);
				}
				if (adjusted is null) { adjusted = sphere; }

				// The edge centre is used because a seam whose endpoints lie on the axis has an
				// undefined polar angle at those points.
				var pSeam = seamEdge.Value.Edge.GetEdgeCenter(tol);
				if (pSeam is null) { return null; }
				// The adjusted sphere's placement is used because pole re-orientation may have
				// changed its axes.
				var pLoc = adjusted.RefPosition.InvertPoint3d(pSeam.Value);
				angleLoc = IwGeometryUtilities.PolarAngleDegrees(new IwVector2d(pLoc.x, pLoc.y));
			}

			// Unlike the other surface handlers, this returns the possibly unchanged sphere rather
			// than null when no rotation is needed.
			if (DoubleCompare.Zero(angleLoc, faceIntvLoc.Value.AngleTol)) { return adjusted; }

			var r = adjusted.RefPosition;
			var trsf = TransformCreator.RotationAroundAxis(r.Origin, r.ZAxis, angleLoc);
			return adjusted.GetTransformed(trsf);
		}

		#endregion Sphere

		#region Seam search

		/// <summary>
		/// Tests every pair of candidates and returns the earlier one of the first coincident,
		/// opposite pair in list order, never both. It returns null when nothing passes the filter
		/// or no pair matches.
		/// </summary>
		private static EdgeUseInfo? FindSeam(this IwSurface surface, List<EdgeUseInfo> edges, Func<EdgeUseInfo, bool> isCandidateSeam, double tol)
		{
			var candidates = edges.Where(e => isCandidateSeam(e)).ToList();
			var count = candidates.Count;
			if (count == 0) { return null; }

			for (int i = 0; i < count; i++)
			{
				var candidate = candidates[i];
				for (int j = i + 1; j < count; j++)
				{
					if (candidate.IsCoincidentWithAndOppositeTo(candidates[j], tol))
					{
						return candidate;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A candidate must run along the given direction. Its start point and its midpoint must
		/// project to the same U value (for U) or V value (for V) within an absolute 1e-5 in
		/// parameter units.
		/// </summary>
		private static EdgeUseInfo? FindSeamInDir(this IwSurface surface, List<EdgeUseInfo> edges, IwSrfParamType dir, double tol)
		{
			return surface.FindSeam(edges, eu =>
			{
				var center = eu.Edge.GetEdgeCenter(tol);
				if (center is null) { return false; }

				surface.DropPoint(eu.Edge.StartPoint, out IwVector2d startUV);
				surface.DropPoint(center.Value, out IwVector2d centerUV);
				return (dir == IwSrfParamType.UDirection)
					? DoubleCompare.Equal(startUV.x, centerUV.x, 1e-5)
					: DoubleCompare.Equal(startUV.y, centerUV.y, 1e-5);
			}, tol);
		}

		#endregion Seam search

		#region Curves

		/// <summary>
		/// Rotates a closed circle so that its seam lies at the given point if start and end point coincide,
		/// or else in the middle of the part of the circle outside the arc from start to end point.
		/// </summary>
		/// <returns>A rotated copy of the circle, or null if the circle is not closed or needs no rotation.</returns>
		private static IwCurve GetAdjustedForSeamPoint(this IwCircle circle, in IwVector3d startPoint, in IwVector3d endPoint, double tol)
		{
			// Open circles (arcs) are never adjusted.
			if (!circle.IsClosed()) { return null; }

			var angleLoc = 0.0;
			var placement = circle.Position;

			// A closed edge puts the seam at its shared start and end point. An open edge puts it
			// in the middle of the part of the circle the edge does not cover.
			if (VectorCompare.Equal(startPoint, endPoint, tol))
			{
				var pLoc = placement.InvertPoint3d(startPoint);
				angleLoc = IwGeometryUtilities.PolarAngleDegrees(new IwVector2d(pLoc.x, pLoc.y));
			}
			else
			{
				var edgeAngleInterval = circle.GetCurveAngleInterval(placement, startPoint, endPoint, tol);
				var angleEdgeInterval = new AngleInterval(edgeAngleInterval.EndAngle, edgeAngleInterval.StartAngle, 0.01);
				angleLoc = angleEdgeInterval.MidAngle;
			}

			if (DoubleCompare.Zero(angleLoc, 0.01)) { return null; }

			// The rotation is applied to a copy about the circle's own axis through its centre, so
			// the input circle is left unmodified.
			circle.Copy(out IwCurve workCirc);
			var trsf = IwAxis2Placement.Identity;
			trsf.RotateAboutAxisAtPointDegrees(angleLoc, placement.Origin, placement.ZAxis);
			workCirc.Transform(trsf);
			return workCirc;
		}

		/// <summary>
		/// Retrieve the split parameter of a curve to be created with topology information, so that the curve
		/// lies on the boundary defined by the submitted edge whose start and end point are equal.
		/// </summary>
		private static double? GetSplitPrm(IwCurve curve, in IwVector3d startPoint, in IwVector3d endPoint, double tol)
		{
			// A split is needed only when the edge is closed, the curve is closed, and the edge
			// starts away from the curve's start. Otherwise null is returned. A start point that
			// cannot be located on the curve raises an exception instead.
			var hasEqualPoints = VectorCompare.Equal(startPoint, endPoint, tol);
			var curveIsClosed = curve.IsClosed();
			var pStartEqualsCrvStart = VectorCompare.Equal(startPoint, curve.StartPoint, tol);
			if (!hasEqualPoints || !curveIsClosed || pStartEqualsCrvStart) { return null; }

			var edgeStartParam = curve.GetParam(startPoint, tol);
			if (edgeStartParam is null)
			{
				throw new NotImplementedException("Problem in " + nameof(GetAdjustedForSeamPoint) + ": could not determine the start parameter of the edge start point on the edge spline curve.");
			}

			return edgeStartParam;
		}

		private static IwCurve GetAdjustedForSeamPoint(this IwBSplineCurve spline, IwVector3d startPoint, IwVector3d endPoint, double tol)
		{
			var splitPrm = GetSplitPrm(spline, startPoint, endPoint, tol);
			if (splitPrm is null) { return null; }

			return spline.CreateBySplitAndJoinClosed(splitPrm.Value);
		}

		private static IwCurve GetAdjustedForSeamPoint(this IwEllipse ellipse, IwVector3d startPoint, IwVector3d endPoint, double tol)
		{
			var splitPrm = GetSplitPrm(ellipse, startPoint, endPoint, tol);
			if (splitPrm is null) { return null; }

			return ellipse.CreateBySplitAndJoinClosed(splitPrm.Value);
		}
		#endregion Curves

		#region Helpers

		/// <summary>
		/// Each edge's endpoints are first put in traversal order using its loop orientation. The
		/// two edges must then meet end to end in both directions, and an edge with no end point
		/// never matches.
		/// </summary>
		private static bool IsCoincidentWithAndOppositeTo(this EdgeUseInfo thisEdge, EdgeUseInfo otherEdge, double tol)
		{
			if (!thisEdge.Edge.EndPoint.HasValue || !otherEdge.Edge.EndPoint.HasValue) { return false; }

			var (thisStart, thisEnd) = thisEdge.OrientationInLoop switch
			{
				IwOrientationType.OppositeOrientation => (thisEdge.Edge.EndPoint.Value, thisEdge.Edge.StartPoint),
				_ => (thisEdge.Edge.StartPoint, thisEdge.Edge.EndPoint.Value),
			};
			var (otherStart, otherEnd) = otherEdge.OrientationInLoop switch
			{
				IwOrientationType.OppositeOrientation => (otherEdge.Edge.EndPoint.Value, otherEdge.Edge.StartPoint),
				_ => (otherEdge.Edge.StartPoint, otherEdge.Edge.EndPoint.Value),
			};

			// The two edges must meet crosswise: this start must equal the other end, and this end
			// the other start.
			var startEndIsCoincident = VectorCompare.Equal(thisStart, otherEnd, tol);
			var endStartIsCoincident = VectorCompare.Equal(thisEnd, otherStart, tol);
			if (!startEndIsCoincident || !endStartIsCoincident) { return false; }

			//We can now assume that both edges start and end at the same point in the opposite topology orientation...
			if (thisEdge.Edge.Curve.Degree == 1 && otherEdge.Edge.Curve.Degree == 1) { return true; }

			//Otherwise we have to find out whether the edges are coincident over their complete length.

			var thisCrv = thisEdge.Edge.Curve;
			var otherCrv = otherEdge.Edge.Curve;
			var thisDomain = thisCrv.NaturalInterval;
			var otherDomain = otherCrv.NaturalInterval;
			using (ObjectPool.CheckoutList<IwSolution>(4, out var solutions))
			{
				thisCrv.GlobalCoincidenceChecker(thisDomain, otherCrv, otherDomain, tol, out var found, solutions);

				// The overlap must be a single solution that is not a point. It must span the
				// whole domain of at least one curve, which IsCurveValueOneOnBoundary checks for
				// this curve (index 0) and then the other (index 1).
				if(solutions.Count != 1) { return false; } //There should be only one solution...
				var solution = solutions[0];

				if (solution.m_eSolutionType == IwSolutionType.SingleValue) { return false; } //We can skip this case...

				if (IsCurveValueOneOnBoundary(thisDomain, 0))
				{
					return true;
				}
				if (IsCurveValueOneOnBoundary(otherDomain, 1))
				{
					return true;
				}

				return false;

				bool IsCurveValueOneOnBoundary(IwExtent1d domain, int index)
				{
					return domain.IsValueOnBoundary(solution.m_vStart[index], 1.0e-10) && domain.IsValueOnBoundary(solution.m_vEnd[index], 1.0e-10);
				}
			}
		}

		/// <summary>
		/// Samples the curve between the two points, projects the samples into the placement's
		/// plane, and takes their angular range with a 0.01° tolerance. It throws if no range can
		/// be formed.
		/// </summary>
		private static AngleInterval GetCurveAngleInterval(this IwCurve curve, IwAxis2Placement placement, IwVector3d startPoint, IwVector3d endPoint, double tol)
		{
			var boundaryPolyline = curve.SampleCurve(startPoint, endPoint, false, 4, tol).Select(p => placement.PlaneDropPoint(p)).ToList();
			var angleIntv = AngleUtilities.IntervalOfOrderedPoints(boundaryPolyline, 0.01);
			if (angleIntv is null)
			{
				throw new NotImplementedException("Problem in " + nameof(GetCurveAngleInterval) + ": no interval could be determined.");
			}
			return angleIntv.Value;
		}
		#endregion Helpers
	}
}
