/*
 * Builds solids-library surfaces from Revit faces by dispatching on the face's concrete type to a
 * per-type overload returning the surface and its orientation. Planar faces become planes fitted
 * to sampled edge points, Hermite faces become B-spline surfaces from Revit's NURBS export, and
 * private helpers supply control point grids, minimum knot gaps, degenerate point curves and angle
 * ranges shifted to start at zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Creation;
using OblaVio.MathUtilities;
using DoubleCompare = OblaVio.MathUtilities.DoubleCompare;

namespace RevitGeometryTranslation.RevitToObtevia
{
    /// <summary>
    /// Translates a Revit surface into a IwSurface.
    /// </summary>
    public static partial class SurfaceTranslation
    {
        /// <summary>
        /// Face types without a case here throw NotSupportedException, so callers must handle or
        /// avoid them.
        /// </summary>
        public static (IwSurface surface, IwOrientationType orientation) GetIwSurface(this Face revitFace)
        {
            switch (revitFace)
            {
                case PlanarFace planarFace:
                    return planarFace.GetIwSurface();
                case CylindricalFace cylindricalFace:
                    return cylindricalFace.GetIwSurface();
                case RuledFace ruledFace:
                    return ruledFace.GetIwSurface();
                case HermiteFace hermiteFace:
                    return hermiteFace.GetIwSurface();
                case RevolvedFace revolvedFace:
                    return revolvedFace.GetIwSurface();
                case ConicalFace conicalFace:
                    return conicalFace.GetIwSurface();
            }

            throw new NotSupportedException();
        }

        private static (IwSurface surface, IwOrientationType orientation) GetIwSurface(
            this PlanarFace planarFace)
        {
            IwVector3d[] outerPts = planarFace.SampleFaceEdges();
            IwVector3d origin = planarFace.Origin.ToIwVector3d();
            IwVector3d x = planarFace.XVector.ToIwVector3d();
            IwVector3d y = planarFace.YVector.ToIwVector3d();

            var surface =
                (IwSurface)SurfaceCreation.CreatePlaneWithSamples(
                    ref origin, ref x, ref y, outerPts, 0.1);

            return (surface, IwOrientationType.SameOrientation);
        }

        private static (IwSurface surface, IwOrientationType orientation) GetIwSurface(
            this HermiteFace hermiteFace)
        {
            // The surface is read through its NURBS export, so only control points, weights,
            // degrees and knots carry over.
            var nurbsData = ExportUtils.GetNurbsSurfaceDataForSurface(hermiteFace.GetSurface());
            var (ctrlPts, weights) = nurbsData.GetControlPointsAndWeights();
            var (knotVectorU, multiplicitiesU) = SharedUtils.GetKnots(nurbsData.GetKnotsU());
            var (knotVectorV, multiplicitiesV) = SharedUtils.GetKnots(nurbsData.GetKnotsV());

            IwBSplineSurface.CreateCanonical(
                nurbsData.DegreeU, nurbsData.DegreeV, ctrlPts, multiplicitiesU, multiplicitiesV,
                knotVectorU, knotVectorV, IwKnotType.UnspecifiedKnots,
                weights, null, out var surface, true);

            return (surface, IwOrientationType.SameOrientation);
        }

        /// <summary>
        /// Returns the smallest gap between consecutive knots, but never more than 1e-5; e.g.
        /// [0,0.5,0.5,1] gives 0 and a single knot gives 1e-5. An empty list throws on the first
        /// index.
        /// </summary>
        private static double GetMinDist(List<double> knots)
        {
            const double sMinDefaultDist = 1e-5;
            double minDist = sMinDefaultDist;
            double prevKnot = knots[0];
            foreach (var knot in knots.Skip(1))
            {
                double curDist = knot - prevKnot;
                if (curDist < minDist)
                {
                    minDist = curDist;
                }
                prevKnot = knot;
            }

            return minDist;
        }

        /// <summary>
        /// Copies the other curve so degree, knots and control point count match, then puts every
        /// control point on one point with weight 1, so the curve stays at that point.
        /// </summary>
        private static IwBSplineCurve CreatePointCurveForRuledSurface(
            IwVector3d point, IwBSplineCurve otherCurve)
        {
            var curve = new IwBSplineCurve(otherCurve);
            int nCtrlPts = curve.NumberControlPoints;
            for (int i = 0; i < nCtrlPts; ++i)
            {
                curve.SetControlPoint(IwControlPointFormType.HomogeneousRational, i, point, 1.0);
            }

            return curve;
        }

        private static (IwVector3d[,] controlPoints, double[,] weights)
            GetControlPointsAndWeights(this Autodesk.Revit.DB.NurbsSurfaceData nurbsData)
        {
            // Control point count per direction is knot count minus degree minus one; e.g. eight U
            // knots at degree three give four rows.
            var nUCtrlPts = nurbsData.GetKnotsU().Count - nurbsData.DegreeU - 1;
            var nVCtrlPts = nurbsData.GetKnotsV().Count - nurbsData.DegreeV - 1;

            var ctrlPts = nurbsData.GetControlPoints();
            var nurbsWeights = nurbsData.GetWeights();
            var ctrlPtsOut = new IwVector3d[nUCtrlPts, nVCtrlPts];
            var weightsOut = nurbsData.IsRational ? new double[nUCtrlPts, nVCtrlPts] : null;
            for (int iU = 0; iU < nUCtrlPts; iU++)
            {
                // The flat lists are read with V varying fastest within each U row, so entry (iU,
                // iV) sits at iU times the V count plus iV.
                int offsetU = iU * nVCtrlPts;
                for (int iV = 0; iV < nVCtrlPts; iV++)
                {
                    if (nurbsData.IsRational)
                    {
                        weightsOut[iU, iV] = nurbsWeights[offsetU + iV];
                    }

                    ctrlPtsOut[iU, iV] = ctrlPts[offsetU + iV].ToIwVector3d();
                }
            }

            return (ctrlPtsOut, weightsOut);
        }

        /// <summary>
        /// Converts a radian range to degrees and returns start, end and an optional placement that
        /// rotates the range to start at zero.
        /// </summary>
        private static (double, double, IwAxis2Placement?) GetAnglesAndRotation(
            double revitMinAngle, double revitMaxAngle, IwVector3d origin, IwVector3d zAxis)
        {
            const double angleSnapAngle = 0.01;

            var bounds = new AngleInterval(
                IwMath.RadiansToDegrees(revitMinAngle),
                IwMath.RadiansToDegrees(revitMaxAngle),
                angleSnapAngle);

            // A range within the snap tolerance of a full turn becomes 0 to 360 with no rotation.
            if (DoubleCompare.Equal(bounds.Length, 360.0, angleSnapAngle))
            {
                return (0.0, 360.0, null);
            }

            // A range that does not contain zero is returned as it is.
            if (!bounds.Contains(0.0))
            {
                return (bounds.StartAngle, bounds.EndAngle, null);
            }

            // Otherwise the placement turns about zAxis at origin by the start angle; e.g. start
            // 300 and length 120 give 0 to 120 with a 300 degree rotation.
            var position = IwAxis2Placement.Identity;
            position.RotateAboutAxisAtPointDegrees(bounds.StartAngle, origin, zAxis);
            return (0.0, bounds.Length, position);
        }
    }
}
