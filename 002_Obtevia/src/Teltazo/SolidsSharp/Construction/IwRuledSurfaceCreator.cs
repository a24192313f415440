/*
 * Builds a ruled surface between two curves and tries the simplest exact form first: a plane, then
 * a cylinder or cone when both curves are ellipses, and otherwise a B-spline surface that is
 * linear in the requested parameter direction. The B-spline path converts both curves to NURBS and
 * brings them to a shared degree, control point count and knot vector. It then pairs their
 * homogeneous control points into a net two rows deep. The conical path compares the new surface's
 * U direction with the first ellipse's Z axis and swaps U and V when they match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwRuledSurfaceCreator
    {
        //*************************************************************
        //**** other members
        //*************************************************************
        public static IwSurface CreateRuledSurface(
            IwCurve curve1,
            IwCurve curve2,
            IwSrfParamType eLinearSurfParam,
            double distTol = 1e-10)
        {
            IwSurface surf = null;
            // A null result means that form does not fit, so the next, more general form is tried.
            surf = TryToCreatePlanarSurface(curve1, curve2, eLinearSurfParam, distTol);
            if (surf != null)
                return surf;

            if (curve1 is IwEllipse ellipse1)
            {
                if (curve2 is IwEllipse ellipse2)
                {
                    surf = TryToCreateConicalSurface(ellipse1, ellipse2, eLinearSurfParam, distTol);
                    if (surf != null)
                        return surf;
                }
            }
            return CreateRuledNURBSurface(curve1, curve2, eLinearSurfParam, distTol);
        }

        /// <summary>
        /// Converts both curves to NURBS and makes them match before the net is built. Cubic curves
        /// first have their knot spacing dampened with the factor 2.0.
        /// </summary>
        private static IwSurface CreateRuledNURBSurface(IwCurve curve1, IwCurve curve2, IwSrfParamType eLinearSurfParam, double distTol)
        {
            var c1 = curve1.GetNURBS(false);
            var c2 = curve2.GetNURBS(false);
            if (c1.Degree == 3)
                c1.DampenKnotSpacing(2.0);
            if (c2.Degree == 3)
                c2.DampenKnotSpacing(2.0);
            // Compatibility is forced when either degree exceeds 2, or when the curves differ in
            // degree, control point count or knot values. Two matching curves of degree 2 or lower
            // pass through unchanged.
            if ((c1.Degree > 2) || (c2.Degree > 2) || (c1.Degree != c2.Degree)
                || (c1.NurbsCurve.NumberControlPoints != c2.NurbsCurve.NumberControlPoints)
                || !c1.NurbsCurve.KnotVector.SequenceEqual(c2.NurbsCurve.KnotVector))
            {
                IwBSplineCurve.MakeCurvesCompatible(new List<IwBSplineCurve> { c1, c2 }, distTol);
            }
            // If the degrees still differ after that step, the knots are synchronized as well.
            if (c1.Degree != c2.Degree)
            {
                IwBSplineCurve.SyncronizeKnotsOfCurves(new List<IwBSplineCurve> { c1, c2 }, distTol);
            }

            IwNurbsSurface ruledSurf;
            CreateRuledNURBSurface(c1.NurbsCurve, c2.NurbsCurve, eLinearSurfParam, out ruledSurf);
            return new IwBSplineSurface(ruledSurf);
        }

        /// <summary>
        /// Builds the net directly from the two curves. The linear direction has degree 1 and knots
        /// {0, 0, 1, 1}, with one row per curve. The other direction takes the first curve's degree
        /// and knots, and control points are paired by index. A mismatch in degree or control point
        /// count leaves ruledSurf null.
        /// </summary>
        private static void CreateRuledNURBSurface(IwNurbsCurve curve1, IwNurbsCurve curve2, IwSrfParamType eLinearSurfaceParam, out IwNurbsSurface ruledSurf)
        {
            ruledSurf = null;

            if (curve1.Degree != curve2.Degree)
            {
                return;
            }
            if (curve1.NumberControlPoints != curve2.NumberControlPoints)
            {
                return;
            }
            List<double> vKnot2;
            IwVector4d[][] aaPoints;
            // With V linear, the net is indexed [control point][curve], so 5 control points give a
            // 5 by 2 array. Otherwise it is indexed [curve][control point], which gives 2 by 5.
            if (eLinearSurfaceParam == IwSrfParamType.VDirection)
            {
                vKnot2 = new List<double>() { 0.0, 0.0, 1.0, 1.0 };
                aaPoints = new IwVector4d[curve1.NumberControlPoints][];
                for (var i = 0; i < curve2.NumberControlPoints; i++)
                {
                    aaPoints[i] = new IwVector4d[] { curve1.GetHomCtrlPt(i), curve2.GetHomCtrlPt(i) };
                }
                ruledSurf = new IwNurbsSurface(new List<double>(curve1.KnotVector), vKnot2, curve1.Degree, 1, aaPoints);
            }
            else
            {
                List<double> vKnot1 = new List<double>() { 0.0, 0.0, 1.0, 1.0 };
                aaPoints = new IwVector4d[2][];
                aaPoints[0] = new IwVector4d[curve1.NumberControlPoints];
                aaPoints[1] = new IwVector4d[curve1.NumberControlPoints];
                for (var i = 0; i < curve1.NumberControlPoints; ++i)
                {
                    aaPoints[0][i] = curve1.GetHomCtrlPt(i);
                    aaPoints[1][i] = curve2.GetHomCtrlPt(i);
                }
                ruledSurf = new IwNurbsSurface(vKnot1, new List<double>(curve1.KnotVector), 1, curve1.Degree, aaPoints);
            }
        }

        /// <summary>
        /// Returns null when CalculateParams rejects the ellipse pair. Otherwise it builds a
        /// cylinder when the two radii agree within distTol, and a cone when they do not. Both span
        /// the domain given by ArcDomain.
        /// </summary>
        private static IwSurface TryToCreateConicalSurface(
            IwEllipse ellipse1,
            IwEllipse ellipse2,
            IwSrfParamType eLinearSurfParam,
            double distTol)
        {
            if (!CalculateParams(ellipse1, ellipse2, distTol,
                out IwAxis2Placement cylinderOrigin, out double angleTol, out IwPeriodicExtent1d surfaceHeight,
                out double majorRadius, out double minorRadius))
            {
                return null;
            }

            IwSurface conicalSurf;
            if (OblaVio.MathUtilities.DoubleCompare.Equal(majorRadius, minorRadius, distTol))
            {
                conicalSurf = new IwCylinder(
                    cylinderOrigin.Origin, cylinderOrigin.XAxis, cylinderOrigin.YAxis, majorRadius,
                    ArcDomain(ellipse1, surfaceHeight, angleTol), false, false);
            }
            else
            {
                conicalSurf = new IwCone(
                    cylinderOrigin.Origin, cylinderOrigin.XAxis, cylinderOrigin.YAxis, majorRadius, minorRadius,
                    ArcDomain(ellipse1, surfaceHeight, angleTol), false, false);
            }
            if (SwapUV(conicalSurf, ellipse1, distTol))
                conicalSurf.SwapUV();
            return conicalSurf;
        }

        /// <summary>
        /// Evaluates the surface normal and the U derivative at the minimum corner of the periodic
        /// domain. It projects the normal with respect to the ellipse's Z axis, then crosses it
        /// with the U derivative. A normalized result equal to the Z axis within distTol calls for
        /// a swap.
        /// </summary>
        private static bool SwapUV(IwSurface surf, IwEllipse bottomEllipse, double distTol)
        {
            surf.EvaluateNormal(surf.PeriodicUVDomain.Min, false, false, out var _, out var diskNormal);
            var ellipsePos = bottomEllipse.Position;
            diskNormal = diskNormal.ProjectToPlane(ellipsePos.ZAxis);
            surf.Evaluate1stDerivatives(surf.PeriodicUVDomain.Min, false, false,
                out var _, out var uDerivative, out var _);
            var diskDerivative = diskNormal.CrossProduct(uDerivative);
            return OblaVio.MathUtilities.VectorCompare.Equal(diskDerivative.Normalize(), bottomEllipse.Position.ZAxis, distTol);
        }

        /// <summary>
        /// Turns a distance tolerance into an angle by dividing it by the bounding-box diagonal;
        /// for example, 0.001 over a diagonal of 10 gives 0.0001. Without a box the result is 0.
        /// </summary>
        private static double AngleTol(IwCurve curve, double distTol)
        {
            var bb = curve.CalculateBoundingBox(false);
            if (bb is null)
                return 0;
            return distTol / bb.Value.DiagonalVector.Length();
        }
    }
}
