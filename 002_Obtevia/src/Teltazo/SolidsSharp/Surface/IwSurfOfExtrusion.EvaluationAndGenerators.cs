using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Point evaluation, generators, reversal, spline form, bounding points and the solves on
    /// the boundary generators of the surface of extrusion. The point at generator parameter u
    /// and linear parameter v is G(u) + v E (E the extrusion vector), the parameters swapped
    /// when SwapUVFlag.
    /// </summary>
    public partial class IwSurfOfExtrusion
    {
        /// <inheritdoc/>
        public override void EvaluatePoint(IwVector2d crUV, out IwVector3d rPoint)
        {
            double genParam = SwapUVFlag ? crUV.y : crUV.x;
            double linear = SwapUVFlag ? crUV.x : crUV.y;
            GenCurve.EvaluatePoint(genParam, out IwVector3d genPoint);
            rPoint = genPoint + m_extrusionVec * linear;
        }

        /// <summary>
        /// The generator moved along the extrusion to the linear parameter (the iso curve there):
        /// a copy of the generator translated by the parameter times the extrusion vector.
        /// </summary>
        public void CreateGeneratorFromDistance(double dDistance, out IwCurve rpGeneratorCurve)
        {
            IwCurve copy = GenCurve.Copy();
            if (dDistance != 0.0)
                copy.Transform(IwAxis2Placement.Translation(m_extrusionVec * dDistance));
            rpGeneratorCurve = copy;
        }

        /// <summary>
        /// CreateGeneratorFromDistance with a pooled copy of the generator; the curve is valid
        /// while the returned checkout is held.
        /// </summary>
        public ManagedObjectPool.Checkout PooledCreateGeneratorFromDistance(double dDistance, out IwCurve rpGeneratorCurve)
        {
            var checkout = GenCurve.PooledCopy(out IwCurve copy);
            if (dDistance != 0.0)
                copy.Transform(IwAxis2Placement.Translation(m_extrusionVec * dDistance));
            rpGeneratorCurve = copy;
            return checkout;
        }

        /// <summary>
        /// The generator at the linear parameter: the angle of the revolution surfaces is the
        /// linear parameter here, so this is CreateGeneratorFromDistance.
        /// </summary>
        public override void CreateGeneratorFromAngle(double dAngleDegArg, out IwCurve rpGeneratorCurveArg)
            => CreateGeneratorFromDistance(dAngleDegArg, out rpGeneratorCurveArg);

        /// <summary>
        /// Reverses a parameter direction: along the generator the curve's parameterization is
        /// reversed (the generator interval taking its reversed values), along the extrusion the
        /// vector is negated and the linear interval [a, b] becomes [-b, -a]. The points stay.
        /// </summary>
        public override void Reverse(IwSrfParamType surfParam)
        {
            using var _ = new IwAObject.EditScoper(this);
            bool generatorDirection = (surfParam == IwSrfParamType.UDirection) != SwapUVFlag;
            int genIndex = SwapUVFlag ? 1 : 0;
            int linearIndex = 1 - genIndex;
            IwPeriodicExtent1d genInterval = SwapUVFlag ? m_uvDomain.VInterval : m_uvDomain.UInterval;
            IwPeriodicExtent1d linearInterval = SwapUVFlag ? m_uvDomain.UInterval : m_uvDomain.VInterval;
            if (generatorDirection)
            {
                var oldInterval = new IwExtent1d(genInterval.Min, genInterval.Max);
                IwExtent1d newInterval = oldInterval;
                GenCurve.ReverseParameterization(oldInterval, ref newInterval);
                m_uvDomain = m_uvDomain.GetWithNewInterval(genIndex, newInterval.Min, newInterval.Max);
                InitDependantFields();
            }
            else
            {
                m_extrusionVec = -m_extrusionVec;
                m_uvDomain = m_uvDomain.GetWithNewInterval(linearIndex, -linearInterval.Max, -linearInterval.Min);
                InitDependantFields();
            }
        }

        /// <summary>
        /// The exact spline form: the generator's spline over the generator interval in u and a
        /// degree-one direction in v whose two rows of control points are the generator's moved
        /// to the ends of the linear interval (weights kept), then given the surface's domain
        /// and parameter order.
        /// </summary>
        public override IwBSplineSurface GetSplineRepresentation()
        {
            IwExtent2d domain = NaturalUVDomain;
            IwExtent2d canonical = SwapUVFlag ? domain.GetSwapped() : domain;
            var generator = new IwBSplineCurve(GenCurve.GetNURBS(true));
            IwExtent1d genRange = canonical.GetXInterval();
            IwExtent1d splineRange = generator.NaturalInterval;
            if (genRange.Min > splineRange.Min || genRange.Max < splineRange.Max)
            {
                var trim = new IwExtent1d(Math.Max(genRange.Min, splineRange.Min), Math.Min(genRange.Max, splineRange.Max));
                generator.Trim(ref trim);
            }
            IwNurbsCurve nurbs = generator.NurbsCurve;
            List<IwVector3d> points = nurbs.ControlPoints;
            List<double> weights = nurbs.Weights;
            int count = points.Count;
            IwExtent1d linear = canonical.GetYInterval();
            var controlPoints = new IwVector3d[count, 2];
            double[,] surfaceWeights = weights != null && weights.Count == count ? new double[count, 2] : null;
            for (int i = 0; i < count; i++)
            {
                controlPoints[i, 0] = points[i] + m_extrusionVec * linear.Min;
                controlPoints[i, 1] = points[i] + m_extrusionVec * linear.Max;
                if (surfaceWeights != null)
                {
                    surfaceWeights[i, 0] = weights[i];
                    surfaceWeights[i, 1] = weights[i];
                }
            }
            var vKnots = new List<double> { linear.Min, linear.Min, linear.Max, linear.Max };
            var nurb = new IwNurbsSurface(new List<double>(nurbs.KnotVector), vKnots, nurbs.Degree, 1, controlPoints, surfaceWeights);
            var spline = new IwBSplineSurface(nurb, false);
            spline.Reparameterize(canonical);
            if (SwapUVFlag)
                spline.SwapUV();
            return spline;
        }

        /// <summary>
        /// Points whose box bounds the surface over the domain (generator interval in x, linear
        /// interval in y, unswapped): the corners of the generator's box over its interval,
        /// moved to both ends of the linear interval.
        /// </summary>
        private void GetBoundingPoints(in IwExtent2d analyticDomain, List<IwVector3d> points)
        {
            points.Clear();
            IwExtent1d genRange = analyticDomain.GetXInterval();
            IwExtent1d linear = analyticDomain.GetYInterval();
            IwExtent3d? box = GenCurve.CalculateBoundingBox(genRange, false);
            if (box is not IwExtent3d genBox)
                return;
            IwVector3d min = genBox.Min, max = genBox.Max;
            Span<double> ends = stackalloc double[] { linear.Min, linear.Max };
            foreach (double v in ends)
            {
                IwVector3d shift = m_extrusionVec * v;
                for (int corner = 0; corner < 8; corner++)
                {
                    var p = new IwVector3d((corner & 1) == 0 ? min.x : max.x, (corner & 2) == 0 ? min.y : max.y,
                        (corner & 4) == 0 ? min.z : max.z);
                    points.Add(p + shift);
                }
            }
        }

        /// <summary>
        /// The point solve on the two boundary generators (the generator moved to each end of
        /// the linear interval): each solution keeps the generator parameter in slot 0 and gets
        /// the linear end in slot 1, its value the distance to the test point.
        /// </summary>
        protected void PointSolveForExternalCurves(IwExtent2d uvDomain, IwSolverOperationType solverOperation, IwVector3d testPoint,
            double distTol, double? optTargetDistance, IwSolutionRequestedType solutionRequested, List<IwSolution> solutions)
        {
            solutions.Clear();
            IwExtent2d analyticDomain = SwapUVFlag ? uvDomain.GetSwapped() : uvDomain;
            IwExtent1d genRange = analyticDomain.GetXInterval();
            IwExtent1d linear = analyticDomain.GetYInterval();
            using var checkoutSolutions = ObjectPool.CheckoutList<IwSolution>(4, out var curveSolutions);
            Span<double> ends = stackalloc double[] { linear.Min, linear.Max };
            foreach (double v in ends)
            {
                using var checkout = PooledCreateGeneratorFromDistance(v, out IwCurve boundary);
                curveSolutions.Clear();
                boundary.GlobalPointSolve(genRange, solverOperation, testPoint, distTol, optTargetDistance, IwVector3d.Zero,
                    solutionRequested, curveSolutions);
                foreach (var found in curveSolutions)
                {
                    IwSolution solution = found;
                    solution.m_lNumVariables = 2;
                    solution.m_vStart[1] = v;
                    solutions.Add(solution);
                }
                if (linear.Max == linear.Min)
                    break;
            }
        }
    }
}
