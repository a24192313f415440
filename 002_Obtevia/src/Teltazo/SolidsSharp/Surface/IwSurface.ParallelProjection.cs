using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Parallel projection of a curve onto the surface, and the plane of a set of planar curves
    /// with their loops.
    /// </summary>
    public abstract partial class IwSurface
    {
        /// <summary>
        /// Newton solve of S(u, v) - s V = C for (u, v, s) from the guess; periodic directions
        /// are evaluated at their equivalent inside the domain, the others kept inside it.
        /// Returns the remaining distance |S - sV - C|.
        /// </summary>
        private double my_project_along(in IwExtent2d domain, IwVector3d point, IwVector3d direction, ref IwVector2d uv, ref double s)
        {
            IwPeriodicUVDomain periodic = PeriodicUVDomain;
            double? uPeriod = periodic.IsPeriodicU ? periodic.UPeriod : null;
            double? vPeriod = periodic.IsPeriodicV ? periodic.VPeriod : null;
            double residual = double.MaxValue;
            for (int iteration = 0; iteration < 40; iteration++)
            {
                IwVector2d inside = my_wrap(uv, domain, uPeriod, vPeriod);
                Evaluate1stDerivatives(inside, false, false, out IwVector3d p, out IwVector3d su, out IwVector3d sv);
                IwVector3d f = p - direction * s - point;
                residual = f.Length();
                IwVector3d minusV = -direction;
                double det = su.Dot(sv.CrossProduct(minusV));
                if (Math.Abs(det) < 1e-300)
                    break;
                // Cramer's rule on [Su Sv -V] x = -F.
                IwVector3d rhs = -f;
                double du = rhs.Dot(sv.CrossProduct(minusV)) / det;
                double dv = su.Dot(rhs.CrossProduct(minusV)) / det;
                double ds = su.Dot(sv.CrossProduct(rhs)) / det;
                uv = new IwVector2d(uv.x + du, uv.y + dv);
                if (!uPeriod.HasValue)
                    uv.x = Math.Clamp(uv.x, domain.Min.x, domain.Max.x);
                if (!vPeriod.HasValue)
                    uv.y = Math.Clamp(uv.y, domain.Min.y, domain.Max.y);
                s += ds;
                if (Math.Abs(du) + Math.Abs(dv) < 1e-14 * (1.0 + Math.Abs(uv.x) + Math.Abs(uv.y)) && Math.Abs(ds) < 1e-14 * (1.0 + Math.Abs(s)))
                    break;
            }
            IwVector2d final = my_wrap(uv, domain, uPeriod, vPeriod);
            return (EvaluatePoint(final) - direction * s - point).Length();
        }

        /// <summary>
        /// Projects the curve onto the surface over the domain along the vector: each curve point
        /// C(t) goes to where the line C(t) + sV meets the surface nearest to it (|s| within the
        /// projection distance when given). The pieces where the projection exists become pairs of
        /// a UV curve (over the curve's parameters, interpolating the traced parameter points) and
        /// its 3D lift, added to r3DCurves and rUVCurves at the same index. The angle tolerance of
        /// the common projection signature is not needed by the tracing.
        /// </summary>
        public void CreateParallelProjectionCurves(IwExtent2d uvDomain, IwCurve crCurveToProject, IwVector3d crProjectionVector,
            double? cpdOptProjectionDistance, double? cpdOpt3DApproximationTol, double? cpdOptAngleTolRadians,
            List<IwCurve> r3DCurves, List<IwCurve> rUVCurves)
        {
            if (crCurveToProject == null || !(crProjectionVector.Length() > 0.0))
                return;
            IwVector3d direction = crProjectionVector.Unit();
            IwExtent1d interval = crCurveToProject.NaturalInterval;
            double tol = cpdOpt3DApproximationTol ?? 1e-6;
            double reach = cpdOptProjectionDistance ?? double.MaxValue;
            List<double> parameters = my_trace_parameters(crCurveToProject, interval);

            var pieceParameters = new List<double>();
            var pieceUVs = new List<IwVector2d>();
            bool tracking = false;
            IwVector2d uv = default;
            double s = 0.0;
            using var pooled = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var hits);

            void FlushPiece()
            {
                if (pieceParameters.Count >= 2)
                    my_add_projected_piece(uvDomain, pieceParameters, pieceUVs, tol, r3DCurves, rUVCurves);
                pieceParameters.Clear();
                pieceUVs.Clear();
            }

            foreach (double t in parameters)
            {
                crCurveToProject.EvaluatePoint(t, out IwVector3d point);
                bool found = false;
                if (tracking)
                {
                    IwVector2d guessUV = uv;
                    double guessS = s;
                    double residual = my_project_along(uvDomain, point, direction, ref guessUV, ref guessS);
                    if (residual <= tol && Math.Abs(guessS) <= reach)
                    {
                        uv = guessUV;
                        s = guessS;
                        found = true;
                    }
                }
                if (!found)
                {
                    hits.Clear();
                    GlobalLineIntersect(uvDomain, point, direction, null, false, tol, hits);
                    double best = double.MaxValue;
                    foreach (IwSolution hit in hits)
                    {
                        double lineParameter = hit.m_vStart[0];
                        if (Math.Abs(lineParameter) < best && Math.Abs(lineParameter) <= reach)
                        {
                            best = Math.Abs(lineParameter);
                            uv = new IwVector2d(hit.m_vStart[1], hit.m_vStart[2]);
                            s = lineParameter;
                            found = true;
                        }
                    }
                    if (found && tracking)
                    {
                        // A jump to another sheet of the surface ends the piece.
                        FlushPiece();
                    }
                }
                if (found)
                {
                    pieceParameters.Add(t);
                    pieceUVs.Add(uv);
                    tracking = true;
                }
                else
                {
                    FlushPiece();
                    tracking = false;
                }
            }
            FlushPiece();
        }

        /// <summary>The UV curve through the traced points and its lift, refined to the tolerance.</summary>
        private void my_add_projected_piece(in IwExtent2d uvDomain, List<double> parameters, List<IwVector2d> uvs, double tol,
            List<IwCurve> r3DCurves, List<IwCurve> rUVCurves)
        {
            IwBSplineCurve uvCurve = my_interpolate_uv(uvs, parameters);
            if (uvCurve == null)
                return;
            LiftCurve(uvDomain, uvCurve, uvCurve.NaturalInterval, tol, out _, out IwCurve lifted, true);
            if (lifted == null)
                return;
            r3DCurves?.Add(lifted);
            rUVCurves?.Add(uvCurve);
        }

        /// <summary>
        /// The plane of planar curves: the best-fit plane of their samples, provided every sample
        /// lies within the tolerance of it (otherwise rpPlane stays null), its normal turned so
        /// that the loop of largest area runs counterclockwise about it, and its domain the box of
        /// the curves in its coordinates grown by a tenth. The curves are chained into closed loops
        /// (ends meeting within the tolerance): rLoopCurves holds them loop by loop in chain
        /// order, rCurveOrientations whether each runs along the chain (SameOrientation) or
        /// against it, and rLoopCurveCounts the number of curves of each loop.
        /// </summary>
        public static void CreatePlaneWith3DCurves(List<IwCurve> cr3DCurves, double dTolerance, out IwSurface rpPlane,
            List<int> rLoopCurveCounts, List<IwCurve> rLoopCurves, List<IwOrientationType> rCurveOrientations)
        {
            rpPlane = null;
            rLoopCurveCounts?.Clear();
            rLoopCurves?.Clear();
            rCurveOrientations?.Clear();
            if (cr3DCurves == null || cr3DCurves.Count == 0)
                return;

            var samples = new List<IwVector3d>();
            foreach (IwCurve curve in cr3DCurves)
            {
                IwExtent1d interval = curve.NaturalInterval;
                foreach (double t in my_trace_parameters(curve, interval))
                {
                    curve.EvaluatePoint(t, out IwVector3d p);
                    samples.Add(p);
                }
            }
            if (!IwGeometryUtilities.BestFitPlane(samples, null, out IwVector3d normal, out IwVector3d origin))
                return;
            normal = normal.Unit();
            foreach (IwVector3d p in samples)
                if (Math.Abs((p - origin).Dot(normal)) > dTolerance)
                    return;

            // Chain the curves into loops.
            var used = new bool[cr3DCurves.Count];
            var loops = new List<List<(IwCurve curve, bool forward)>>();
            for (int start = 0; start < cr3DCurves.Count; start++)
            {
                if (used[start])
                    continue;
                used[start] = true;
                var loop = new List<(IwCurve, bool)> { (cr3DCurves[start], true) };
                IwVector3d loopStart = cr3DCurves[start].StartPoint;
                IwVector3d end = cr3DCurves[start].EndPoint;
                while (end.DistanceBetween(loopStart) > dTolerance)
                {
                    int next = -1;
                    bool forward = true;
                    for (int i = 0; i < cr3DCurves.Count && next < 0; i++)
                    {
                        if (used[i])
                            continue;
                        if (cr3DCurves[i].StartPoint.DistanceBetween(end) <= dTolerance)
                        {
                            next = i;
                            forward = true;
                        }
                        else if (cr3DCurves[i].EndPoint.DistanceBetween(end) <= dTolerance)
                        {
                            next = i;
                            forward = false;
                        }
                    }
                    if (next < 0)
                        break;
                    used[next] = true;
                    loop.Add((cr3DCurves[next], forward));
                    end = forward ? cr3DCurves[next].EndPoint : cr3DCurves[next].StartPoint;
                }
                loops.Add(loop);
            }

            // The loop of largest area runs counterclockwise about the normal.
            double largestArea = 0.0, largestSigned = 0.0;
            foreach (var loop in loops)
            {
                var curves = new List<IwCurve>();
                var senses = new List<bool>();
                foreach (var (curve, forward) in loop)
                {
                    curves.Add(curve);
                    senses.Add(forward);
                }
                double signed = my_signed_area(curves, senses, normal);
                if (Math.Abs(signed) > largestArea)
                {
                    largestArea = Math.Abs(signed);
                    largestSigned = signed;
                }
            }
            if (largestSigned < 0.0)
                normal = -normal;

            IwVector3d x = Math.Abs(normal.x) < 0.9 ? new IwVector3d(1, 0, 0) : new IwVector3d(0, 1, 0);
            x = (x - normal * x.Dot(normal)).Unit();
            IwVector3d y = normal.CrossProduct(x);
            var box = new IwExtent3dBuilder();
            foreach (IwVector3d p in samples)
            {
                IwVector3d d = p - origin;
                box.AddPoint(new IwVector3d(d.Dot(x), d.Dot(y), 0.0));
            }
            IwExtent3d planar = box.ToExtent(0.0).Value;
            IwVector3d size = planar.DiagonalVector;
            double grow = 0.1 * Math.Max(size.x, size.y) + dTolerance;
            var domain = new IwExtent2d(new IwVector2d(planar.Min.x - grow, planar.Min.y - grow), new IwVector2d(planar.Max.x + grow, planar.Max.y + grow));
            rpPlane = new IwPlane(origin, x, y, new IwVector2d(1.0, 1.0), domain);

            foreach (var loop in loops)
            {
                rLoopCurveCounts?.Add(loop.Count);
                foreach (var (curve, forward) in loop)
                {
                    rLoopCurves?.Add(curve);
                    rCurveOrientations?.Add(forward ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation);
                }
            }
        }

        /// <summary>The signed area of the loop about the normal (IwCompositeCurve's projected loop area).</summary>
        private static double my_signed_area(List<IwCurve> curves, List<bool> senses, IwVector3d normal)
        {
            var points = new List<IwVector3d>();
            for (int c = 0; c < curves.Count; c++)
            {
                IwExtent1d interval = curves[c].NaturalInterval;
                var curvePoints = new List<IwVector3d>();
                foreach (double t in my_trace_parameters(curves[c], interval))
                {
                    curves[c].EvaluatePoint(t, out IwVector3d p);
                    curvePoints.Add(p);
                }
                if (!senses[c])
                    curvePoints.Reverse();
                curvePoints.RemoveAt(curvePoints.Count - 1);
                points.AddRange(curvePoints);
            }
            var area = new IwVector3d(0.0, 0.0, 0.0);
            for (int i = 0; i < points.Count; i++)
                area = area + points[i].CrossProduct(points[(i + 1) % points.Count]);
            return 0.5 * area.Dot(normal);
        }
    }
}
