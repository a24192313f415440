using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Obtevia.GeometryOperations
{
    /// <summary>
    /// The parallelism tests, candidate estimation and path curves of the axis detection. Two
    /// curves are parallel when one could be swept into the other along the same path: lines of
    /// one direction, coaxial circles and arcs, or curves that keep a constant distance with
    /// parallel tangents. A face is parallel to a curve when its surface is swept along it.
    /// </summary>
    public static partial class AxisDetection
    {
        private partial class GuideCurveInfo
        {
            /// <summary>
            /// The group's heaviest curve (weight times length), enlarged to cover the ends of all
            /// other curves of the group.
            /// </summary>
            private IwCurve CalculateUnitedCurve()
            {
                if (_curvesInfo.Count == 0)
                    return null;

                var main = _curvesInfo
                    .OrderByDescending(info => info.weight * info.curve.ApproximateLength(_nPointSamples))
                    .First().curve;
                IwCurve united = main.Copy();
                foreach (var (curve, _, _, _) in _curvesInfo)
                {
                    if (!ReferenceEquals(curve, main))
                        united.EnlargeToCover(curve);
                }
                return united;
            }
        }

        /// <summary>
        /// Rates an axis candidate against the brep's edge samples: every sample is projected
        /// onto the curve; trimInfo is the range of the projections, offset a point the axis is
        /// moved through (the middle of that range shifted by the mean of the samples' offsets
        /// from the curve), and the result is the root mean square of those offsets about their
        /// mean. A candidate along the true axis sees only the profile's spread, a wrong direction
        /// also the brep's length, so lower is better. Null without samples.
        /// </summary>
        private static double? EstimateCandidate(IEnumerable<IwVector3d> samplePoints, IwCurve candidateAxis, in double tol,
            out IwExtent1d? trimInfo, out IwVector3d offset)
        {
            trimInfo = null;
            offset = IwVector3d.Zero;
            if (candidateAxis == null)
                return null;

            var builder = new IwExtent1dBuilder();
            var perpendiculars = new List<IwVector3d>();
            foreach (var point in samplePoints)
            {
                double t = candidateAxis.ClosestPoint(point, tol);
                IwVector3d foot = candidateAxis.EvaluatePoint(t);
                perpendiculars.Add(point - foot);
                builder.AddValue(t);
            }

            trimInfo = builder.ToExtent();
            if (perpendiculars.Count == 0 || trimInfo == null)
                return null;

            var mean = IwVector3d.Zero;
            foreach (var v in perpendiculars)
                mean = mean + v;
            mean = mean * (1.0 / perpendiculars.Count);

            double sumSquared = 0;
            foreach (var v in perpendiculars)
                sumSquared += (v - mean).LengthSquared();

            offset = candidateAxis.EvaluatePoint(trimInfo.Value.Mid) + mean;
            return Math.Sqrt(sumSquared / perpendiculars.Count);
        }

        /// <summary>
        /// Lines are parallel when their directions are (either way round); a line is not parallel
        /// to a curved curve. Null when neither curve is a line, or the other one is a straight
        /// spline that only the general test can judge.
        /// </summary>
        private static bool? AreParallelLines(IwCurve curve, IwCurve anotherCurve, double tol)
        {
            var line = curve as IwLine;
            var anotherLine = anotherCurve as IwLine;
            if (line != null && anotherLine != null)
                return VectorCompare.IsBiparallel(line.LineVector.Normalize(), anotherLine.LineVector.Normalize(), _angleTolRad);

            if (line == null && anotherLine == null)
                return null;

            IwCurve other = line != null ? anotherCurve : curve;
            return other.Degree == 1 ? null : false;
        }

        /// <summary>
        /// Samples the curve evenly; each sample's closest point on the other curve must have a
        /// parallel (or opposite) tangent, and all samples must lie at one distance from the other
        /// curve (within tol, or a thousandth of the mean distance when that is larger).
        /// </summary>
        private static bool IsParallelGeneral(IwCurve curve, IwCurve anotherCurve, double tol)
        {
            IwExtent1d interval = curve.NaturalInterval;
            var distances = new List<double>(_nPointSamples);
            for (int i = 0; i < _nPointSamples; i++)
            {
                double t = interval.Evaluate((double)i / (_nPointSamples - 1));
                curve.Evaluate1st(t, true, out IwVector3d point, out IwVector3d tangent);

                double s = anotherCurve.ClosestPoint(point, tol);
                anotherCurve.Evaluate1st(s, true, out IwVector3d otherPoint, out IwVector3d otherTangent);

                if (tangent.LengthSquared() == 0 || otherTangent.LengthSquared() == 0)
                    return false;
                if (!VectorCompare.IsBiparallel(tangent.Normalize(), otherTangent.Normalize(), _angleTolRad))
                    return false;

                distances.Add(point.DistanceBetween(otherPoint));
            }

            double mean = distances.Average();
            double allowed = Math.Max(tol, mean * 1e-3);
            return distances.Max() - distances.Min() <= allowed;
        }

        /// <summary>
        /// True when the circle or ellipse lies in a plane perpendicular to the axis with its centre
        /// on the axis line (within tol).
        /// </summary>
        private static bool IsCoaxial(IwEllipse ellipse, in IwAxis2Placement axis, double tol)
        {
            var position = ellipse.Position;
            if (!VectorCompare.IsBiparallel(position.ZAxis, axis.ZAxis, _angleTolRad))
                return false;
            IwVector3d toCenter = position.Origin - axis.Origin;
            IwVector3d along = axis.ZAxis * toCenter.Dot(axis.ZAxis);
            return (toCenter - along).Length() <= tol;
        }

        /// <summary>
        /// A plane is swept along a line lying in one of its directions (the normal is
        /// perpendicular to the line), and along a planar curve whose plane it is parallel to.
        /// Null for curves that are not planar.
        /// </summary>
        private static bool? IsParallelPlane(IwPlane plane, IwCurve curve, double tol)
        {
            IwVector3d normal = plane.Position.ZAxis;
            if (curve is IwLine line)
                return Math.Abs(normal.Dot(line.LineVector.Normalize())) <= Math.Sin(_angleTolRad);

            if (curve.IsPlanar(tol, out _, out IwVector3d curveNormal))
                return VectorCompare.IsBiparallel(normal, curveNormal, _angleTolRad);

            return null;
        }

        /// <summary>
        /// A cylinder is swept along lines of its axis direction and along circles coaxial with
        /// it. Null for other curves.
        /// </summary>
        private static bool? IsParallelCyl(IwCylinder cylinder, IwCurve curve, double tol)
        {
            var axis = cylinder.Position;
            if (curve is IwLine line)
                return VectorCompare.IsBiparallel(axis.ZAxis, line.LineVector.Normalize(), _angleTolRad);
            if (curve is IwEllipse ellipse)
                return IsCoaxial(ellipse, axis, tol);
            return null;
        }

        /// <summary>
        /// A cone is swept along circles coaxial with it, never along a line (its rulings meet
        /// in the apex). Null for other curves.
        /// </summary>
        private static bool? IsParallelCone(IwCone cone, IwCurve curve, double tol)
        {
            if (curve is IwLine)
                return false;
            if (curve is IwEllipse ellipse)
                return IsCoaxial(ellipse, cone.Position, tol);
            return null;
        }

        /// <summary>
        /// A torus is swept along circles coaxial with it, never along a line. Null for other
        /// curves.
        /// </summary>
        private static bool? IsParallelTorus(IwTorus torus, IwCurve curve, double tol)
        {
            if (curve is IwLine)
                return false;
            if (curve is IwEllipse ellipse)
                return IsCoaxial(ellipse, torus.Position, tol);
            return null;
        }

        /// <summary>
        /// The path a face's surface is swept along, trimmed to the face: the axis line of a
        /// cylinder or cone, the extrusion line of an extrusion surface, the circle of centres of
        /// a torus. Null for other surfaces, for faces without samples and for poly faces.
        /// </summary>
        private static IwCurve GetPathCurve(Face face)
        {
            IwSurface surface = face.GetSurface(false);
            IwCurve path;
            switch (surface)
            {
                case IwCone cone:
                    // Cylinders are cones too; both have their axis as path.
                    path = IwLine.CreateCanonical(cone.Position.Origin, cone.Position.ZAxis, 3);
                    break;
                case IwSurfOfExtrusion extrusion:
                    if (extrusion.ExtrusionVec.LengthSquared() == 0)
                        return null;
                    path = IwLine.CreateCanonical(extrusion.GenCurve.StartPoint, extrusion.ExtrusionVec.Normalize(), 3);
                    break;
                case IwTorus torus:
                    var position = torus.Position;
                    path = new IwCircle(position.Origin, position.XAxis, position.YAxis, 0, 2 * Math.PI, torus.MajorRadius, 3);
                    break;
                default:
                    return null;
            }

            IwExtent1d? interval = face.GetProjectionIntervalBySampling(path, face.GetTolerance());
            if (!interval.HasValue || interval.Value.Length <= 0)
                return null;

            IwExtent1d trim = interval.Value;
            path.Trim(ref trim);
            return path;
        }

        /// <summary>
        /// Axes of a planar profile taken from its longest straight edge: x along that edge
        /// (projected into the profile plane), y completing a right-handed frame with the normal.
        /// Null without straight edges.
        /// </summary>
        private static TransformSRT? GuessAxesFromEdges(this Brep brepProfile, IwVector3d normal)
        {
            IwVector3d unitNormal = normal.Normalize();
            IwVector3d? best = null;
            double bestLength = 0;
            foreach (Edge edge in brepProfile.EnumerateEdges())
            {
                if (edge.GetEdgeCurve() is not IwLine line)
                    continue;

                IwVector3d along = line.EndPoint - line.StartPoint;
                along = along - unitNormal * along.Dot(unitNormal);
                double length = along.Length();
                if (length > bestLength)
                {
                    bestLength = length;
                    best = along;
                }
            }

            if (!best.HasValue || bestLength <= 0)
                return null;

            IwVector3d xAxis = best.Value.Normalize();
            IwVector3d yAxis = unitNormal.CrossProduct(xAxis).Normalize();
            return new TransformSRT(IwVector3d.Zero, xAxis, yAxis);
        }
    }
}
