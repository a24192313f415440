using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Base of the curves with a closed form (lines and the planar conics and sine curves). Their
    /// parameter range is an analytic interval, periodic for the closed curves; each subclass
    /// writes and reads that interval with its own fields.
    /// </summary>
    public abstract class IwAnalyticCurve : IwCurve
    {
        /// <summary>
        /// Tolerances of the analytic curves' comparisons: Epsilon for parameters and lengths,
        /// MinEpsilon for the sines of angles between axes.
        /// </summary>
        protected static class Tol
        {
            public const double Epsilon = 1.0e-10;
            public const double MinEpsilon = 1.0e-12;
        }

        /// <summary>
        /// The parameter range of the curve (degrees for the periodic curves).
        /// </summary>
        protected IwPeriodicExtent1d m_vAnalInterval;

        protected IwAnalyticCurve(byte dimension) : base(dimension)
        {
        }

        protected IwAnalyticCurve(IwAnalyticCurve sourceCurve) : base(sourceCurve)
        {
            m_vAnalInterval = sourceCurve.m_vAnalInterval;
        }

        protected IwAnalyticCurve()
        {
        }

        /// <summary>
        /// The analytic interval as an increasing interval: a wrapped periodic range such as
        /// (300, 60) reads as (300, 420).
        /// </summary>
        public override IwExtent1d NaturalInterval => m_vAnalInterval.ToNonPeriodic();

        /// <summary>
        /// The analytic interval as stored, with its period (null for a non-periodic curve).
        /// </summary>
        public IwPeriodicExtent1d AnalyticInterval => m_vAnalInterval;

        /// <summary>
        /// The widest parameter range the curve's equation allows.
        /// </summary>
        public abstract IwExtent1d GetUnboundInterval();

        /// <summary>
        /// Reinitializes a pooled curve with an interval and a dimension.
        /// </summary>
        protected void PooledInit(in IwPeriodicExtent1d interval, byte dimension)
        {
            m_vAnalInterval = interval;
            PooledInit(dimension);
        }

        /// <summary>
        /// Restricts the curve to the interval (the period, if any, is kept).
        /// </summary>
        public override void Trim(ref IwExtent1d crTrimInterval)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_vAnalInterval = new IwPeriodicExtent1d(crTrimInterval.Min, crTrimInterval.Max, m_vAnalInterval.Period);
        }

        /// <summary>
        /// An analytic curve's parameter is fixed by its equation: the interval can only be
        /// renamed by whole periods (of a periodic curve); any other change fails and leaves the
        /// curve unchanged.
        /// </summary>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            IwExtent1d current = NaturalInterval;
            if (IwMath.AreSame(current.Min, crNewParameterization.Min) && IwMath.AreSame(current.Max, crNewParameterization.Max))
                return;
            double? period = m_vAnalInterval.Period;
            double shift = crNewParameterization.Min - current.Min;
            if (!period.HasValue || !IwMath.AreSame(crNewParameterization.Length, current.Length) ||
                !IwMath.AreSame(shift, Math.Round(shift / period.Value) * period.Value))
            {
                IwAssert.Fails();
                return;
            }
            using var scoper = new IwAObject.EditScoper(this);
            m_vAnalInterval = new IwPeriodicExtent1d(crNewParameterization.Min, crNewParameterization.Max, period);
        }

        /// <summary>
        /// Moves the start (or end) of the interval to the parameter of the curve's point nearest
        /// the new end point, searched over the unbounded curve. False when no point is found.
        /// </summary>
        public override bool EditEndPoint(IwVector3d newEndPoint, bool editStartPoint, double? optWeight, double tol = 1e-10)
        {
            var solutions = new List<IwSolution>(4);
            GlobalPointSolve(GetUnboundInterval(), IwSolverOperationType.Minimize, newEndPoint, tol, null, IwVector3d.Zero,
                IwSolutionRequestedType.Single, solutions);
            if (solutions.Count == 0)
                return false;
            double param = solutions[0].m_vStart[0];
            IwExtent1d current = NaturalInterval;
            double min = editStartPoint ? param : current.Min;
            double max = editStartPoint ? current.Max : param;
            if (min > max)
                return false;
            using var scoper = new IwAObject.EditScoper(this);
            m_vAnalInterval = new IwPeriodicExtent1d(min, max, m_vAnalInterval.Period);
            return true;
        }

        /// <summary>
        /// The projection of the curve onto the plane, made on its exact rational spline form
        /// (parallel projection is affine, perspective projective, so both are exact on the
        /// homogeneous control points).
        /// </summary>
        public override void CreatePlaneProjection(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
            IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve)
        {
            GetNURBS(true).CreatePlaneProjection(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal,
                rProjDirOrCenterOfProj, out rpProjectedCurve);
        }

        /// <summary>
        /// The spline form of the curve in a checkout, as GetNURBS.
        /// </summary>
        public override Obtevia.ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
        {
            spline = GetNURBS(bAnalytic);
            return new Obtevia.ManagedObjectPool.Checkout { Object = spline };
        }

        /// <summary>
        /// A quadratic spline made of the given Bezier pieces (start, middle with its weight, end;
        /// neighbouring pieces share their ends), each over an equal part of the interval.
        /// </summary>
        protected static IwBSplineCurve MakeQuadraticSpline(List<(IwVector3d start, IwVector3d middle, double weight, IwVector3d end)> pieces,
            IwExtent1d interval, byte dimension)
        {
            var knots = new List<double> { interval.Min, interval.Min, interval.Min };
            var points = new List<IwVector4d> { new IwVector4d(pieces[0].start, 1.0) };
            for (int i = 0; i < pieces.Count; i++)
            {
                var piece = pieces[i];
                points.Add(new IwVector4d(piece.middle * piece.weight, piece.weight));
                points.Add(new IwVector4d(piece.end, 1.0));
                double knot = interval.Evaluate((i + 1.0) / pieces.Count);
                knots.Add(knot);
                knots.Add(knot);
            }
            knots.Add(interval.Max);
            var nurbs = new IwNurbsCurve(2, knots, points, false);
            return new IwBSplineCurve(dimension, nurbs);
        }

        /// <summary>
        /// Copies the dimension and the analytic interval; subclasses add their own fields.
        /// </summary>
        public void CopyTo(IwAnalyticCurve result)
        {
            result.m_lDim = m_lDim;
            result.m_vAnalInterval = m_vAnalInterval;
        }
    }
}
