using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Least-squares approximation of points, arc recognition and the fillet cross-section test
    /// of B-spline curves.
    /// </summary>
    public partial class IwBSplineCurve
    {
        /// <summary>
        /// The curve with lNumControlPoints control points of degree lDegree closest in the
        /// least-squares sense to the points at the given parameters (or at parameters of the
        /// given type over [0, 1]), its end points held (weighted a million times the others).
        /// Tangents, when one per point is given, are fitted as first derivatives at the points'
        /// parameters (when two, at the ends), weighted by cpOptTangentWeights (1 by default).
        /// When bClosed the curve closes: the points are wrapped by a degree's worth on each side,
        /// fitted open and the middle part kept, its ends joined. lDimension 2 gives a 2D curve.
        /// rpCurve is null when the fit is singular or there are fewer points than two.
        /// </summary>
        public static void CreateApproximatingCurve(int lNumControlPoints, IwCurveParameterizationType eParameterization, int lDimension,
            int lDegree, List<IwVector3d> crPoints, List<double> cpOptParameters, List<IwVector3d> cpOptTangents,
            List<double> cpOptTangentWeights, out IwBSplineCurve rpCurve, bool bClosed = false)
        {
            rpCurve = null;
            if (crPoints == null || crPoints.Count < 2)
                return;
            var points = new List<IwVector3d>(crPoints);
            List<double> parameters = cpOptParameters != null && cpOptParameters.Count == points.Count
                ? new List<double>(cpOptParameters) : ComputeParameters(points, eParameterization);
            int controlCount = Math.Max(2, Math.Min(lNumControlPoints, points.Count));
            int degree = Math.Max(1, Math.Min(lDegree, controlCount - 1));

            if (bClosed)
            {
                if (points.Count > 2 && points[0].DistanceBetween(points[^1]) <= IwConstants.IW_SP_MIN_DISTANCE)
                {
                    points.RemoveAt(points.Count - 1);
                    parameters.RemoveAt(parameters.Count - 1);
                }
                int count = points.Count;
                double closingStep = (parameters[count - 1] - parameters[0]) / Math.Max(count - 1, 1);
                double period = parameters[count - 1] - parameters[0] + closingStep;
                int wrap = Math.Min(Math.Max(degree, 1), count);
                var wrappedPoints = new List<IwVector3d>();
                var wrappedParameters = new List<double>();
                for (int i = -wrap; i <= count + wrap; i++)
                {
                    int index = ((i % count) + count) % count;
                    int turns = (int)Math.Floor((double)i / count);
                    wrappedPoints.Add(points[index]);
                    wrappedParameters.Add(parameters[index] + turns * period);
                }
                int wrappedControls = controlCount + 2 * wrap;
                my_least_squares(wrappedPoints, wrappedParameters, null, null, wrappedControls, degree, out IwNurbsCurve wrapped);
                if (wrapped == null)
                    return;
                var closed = new IwBSplineCurve(IwConstants.IW_SP_3D, wrapped);
                var middle = new IwExtent1d(parameters[0], parameters[0] + period);
                closed.Trim(ref middle);
                closed.EvaluatePoint(middle.Min, out IwVector3d startPoint);
                closed.EvaluatePoint(middle.Max, out IwVector3d endPoint);
                IwVector3d join = (startPoint + endPoint) * 0.5;
                closed.EditEndPoint(join, true, null);
                closed.EditEndPoint(join, false, null);
                if (lDimension == 2)
                    closed.ConvertTo2D();
                rpCurve = closed;
                return;
            }

            List<IwVector3d> derivatives = null;
            List<int> rows = null;
            if (cpOptTangents != null && cpOptTangents.Count > 0)
            {
                derivatives = new List<IwVector3d>();
                rows = new List<int>();
                if (cpOptTangents.Count == points.Count)
                {
                    for (int i = 0; i < points.Count; i++)
                    {
                        derivatives.Add(cpOptTangents[i]);
                        rows.Add(i);
                    }
                }
                else if (cpOptTangents.Count == 2)
                {
                    derivatives.Add(cpOptTangents[0]);
                    rows.Add(0);
                    derivatives.Add(cpOptTangents[1]);
                    rows.Add(points.Count - 1);
                }
                else
                {
                    derivatives = null;
                    rows = null;
                }
            }
            my_least_squares(points, parameters, derivatives, rows != null ? my_tangent_weights(cpOptTangentWeights, rows.Count) : null,
                controlCount, degree, out IwNurbsCurve nurb, rows);
            if (nurb == null)
                return;
            var curve = new IwBSplineCurve(IwConstants.IW_SP_3D, nurb);
            if (lDimension == 2)
                curve.ConvertTo2D();
            rpCurve = curve;
        }

        private static List<double> my_tangent_weights(List<double> weights, int count)
        {
            var result = new List<double>(count);
            for (int i = 0; i < count; i++)
                result.Add(weights != null && i < weights.Count ? weights[i] : 1.0);
            return result;
        }

        /// <summary>
        /// The weighted least-squares fit (IwNurbsCurve.CreateCurveApproximating) with the end
        /// points weighted a million times the others.
        /// </summary>
        private static void my_least_squares(List<IwVector3d> points, List<double> parameters, List<IwVector3d> derivatives,
            List<double> derivativeWeights, int controlCount, int degree, out IwNurbsCurve nurb, List<int> rows = null)
        {
            var values = new List<IwVector4d>(points.Count);
            var weights = new List<double>(points.Count);
            for (int i = 0; i < points.Count; i++)
            {
                values.Add(new IwVector4d(points[i].x, points[i].y, points[i].z, 1.0));
                weights.Add(i == 0 || i == points.Count - 1 ? 1e6 : 1.0);
            }
            IwNurbsCurve.CreateCurveApproximating(values, weights, derivatives, rows, derivativeWeights, controlCount, degree, parameters, null,
                out nurb);
        }

        /// <summary>
        /// Whether the curve is a circular arc within the tolerance at the sample points (at
        /// least 3, evenly spaced in parameter, and the knots): the circle through the start,
        /// middle and end samples, every sample within dTol of it and of its plane. The frame has
        /// its origin at the centre, x towards the start and y along the direction of travel;
        /// the angles are in radians (start 0, end the swept angle; 2 pi for a full circle).
        /// </summary>
        public override bool IsApproxArc(int lNumberOfSamplePoints, double dTol, ref IwAxis2Placement rReferenceFrame,
            out double rdRadius, out double rdStartAng, out double rdEndAng)
        {
            rdRadius = rdStartAng = rdEndAng = 0.0;
            IwExtent1d interval = NaturalInterval;
            int count = Math.Max(3, lNumberOfSamplePoints);
            var parameters = new List<double>();
            for (int i = 0; i <= count; i++)
                parameters.Add(interval.Evaluate((double)i / count));
            var knots = new List<double>();
            GetKnots(knots);
            foreach (double knot in knots)
                if (knot > interval.Min && knot < interval.Max)
                    parameters.Add(knot);
            parameters.Sort();
            var samples = new List<IwVector3d>(parameters.Count);
            foreach (double t in parameters)
            {
                EvaluatePoint(t, out IwVector3d p);
                samples.Add(p);
            }
            IwVector3d a = samples[0], b = samples[samples.Count / 2], c = samples[^1];
            bool closed = a.DistanceBetween(c) <= dTol;
            if (closed)
            {
                // A closed curve: the circle through the start and the points a third and two
                // thirds of the way.
                b = samples[samples.Count / 3];
                c = samples[2 * samples.Count / 3];
            }
            IwVector3d ab = b - a, ac = c - a;
            IwVector3d normal = ab.CrossProduct(ac);
            double normalLength = normal.Length();
            if (!(normalLength > 1e-12 * ab.Length() * ac.Length()) || normalLength == 0.0)
                return false;
            normal = normal * (1.0 / normalLength);
            // Circumcentre of a, b, c.
            IwVector3d center = a + (normal.CrossProduct(ab) * ac.Dot(ac) - normal.CrossProduct(ac) * ab.Dot(ab)) * (0.5 / normalLength);
            double radius = center.DistanceBetween(a);
            IwVector3d x = (a - center).Unit();
            IwVector3d y = normal.CrossProduct(x);
            double swept = 0.0, previous = 0.0;
            for (int i = 0; i < samples.Count; i++)
            {
                IwVector3d offset = samples[i] - center;
                if (Math.Abs(offset.Dot(normal)) > dTol || Math.Abs(offset.Length() - radius) > dTol)
                    return false;
                double angle = Math.Atan2(offset.Dot(y), offset.Dot(x));
                if (i > 0)
                {
                    double step = Math.IEEERemainder(angle - previous, 2.0 * Math.PI);
                    swept += step;
                }
                previous = angle;
            }
            if (swept < 0.0)
            {
                // The samples run clockwise about the normal: flip the frame so they run forwards.
                normal = -normal;
                y = -y;
                swept = -swept;
            }
            rReferenceFrame = new IwAxis2Placement(center, x, y);
            rdRadius = radius;
            rdStartAng = 0.0;
            rdEndAng = closed ? 2.0 * Math.PI : swept;
            return true;
        }
    }
}
