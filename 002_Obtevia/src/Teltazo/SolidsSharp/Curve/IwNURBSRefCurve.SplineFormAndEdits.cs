using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Spline form and edits of the span reference. The referenced NURBS is shared (usually a
    /// cache's decomposed curve), so shape edits build a private Bezier of the span, edit it and
    /// reference that instead; a reparameterization only changes the referenced interval, since
    /// the span is evaluated over it.
    /// </summary>
    public partial class IwNURBSRefCurve
    {
        private int SpanDegree => m_nurbRef.m_endIndex - m_nurbRef.m_startIndex;

        /// <summary>The homogeneous control points (w P, w) of the referenced span.</summary>
        private void GetHomogeneousNet(List<IwVector4d> net)
        {
            IwNurbsCurve nurb = m_nurbRef.m_nurb;
            bool rational = nurb.IsRational();
            net.Clear();
            for (int i = m_nurbRef.m_startIndex; i <= m_nurbRef.m_endIndex; i++)
            {
                IwVector3d cp = nurb.ControlPoints[i];
                net.Add(new IwVector4d(cp.x, cp.y, cp.z, rational ? nurb.Weights[i] : 1.0));
            }
        }

        /// <summary>A Bezier NURBS of the homogeneous net over the interval.</summary>
        private static IwNurbsCurve MakeBezier(List<IwVector4d> net, IwExtent1d interval)
        {
            int degree = net.Count - 1;
            var knots = new List<double>(2 * degree + 2);
            for (int i = 0; i <= degree; i++)
                knots.Add(interval.Min);
            for (int i = 0; i <= degree; i++)
                knots.Add(interval.Max);
            return new IwNurbsCurve(degree, knots, new List<IwVector4d>(net), false);
        }

        /// <summary>References a private Bezier of the net over the interval.</summary>
        private void ReferenceOwnBezier(List<IwVector4d> net, IwExtent1d interval)
        {
            IwNurbsCurve bezier = MakeBezier(net, interval);
            m_nurbRef = new IwNurbsCurve_ref(net.Count - 1, 0, net.Count, bezier, interval, 0);
        }

        /// <summary>The span as a Bezier spline over its interval (exact).</summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            var net = new List<IwVector4d>(SpanDegree + 1);
            GetHomogeneousNet(net);
            return new IwBSplineCurve(Dimension, MakeBezier(net, m_nurbRef.m_interval));
        }

        /// <inheritdoc/>
        public override Obtevia.ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
        {
            spline = GetNURBS(bAnalytic);
            return new Obtevia.ManagedObjectPool.Checkout { Object = spline };
        }

        /// <summary>A reference to a private mirrored Bezier of the span.</summary>
        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            var net = new List<IwVector4d>(SpanDegree + 1);
            GetHomogeneousNet(net);
            for (int i = 0; i < net.Count; i++)
            {
                IwVector4d h = net[i];
                IwVector3d p = mirrorPlane.MirrorPoint(new IwVector3d(h.x / h.w, h.y / h.w, h.z / h.w)) * h.w;
                net[i] = new IwVector4d(p.x, p.y, p.z, h.w);
            }
            var mirrored = new IwNURBSRefCurve();
            mirrored.Init(Dimension, default);
            mirrored.ReferenceOwnBezier(net, m_nurbRef.m_interval);
            return mirrored;
        }

        /// <summary>
        /// Transforms a private Bezier of the span: the Euclidean control points are moved, the
        /// weights kept (rational curves are invariant under affine maps of their points).
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            using var scoper = new IwAObject.EditScoper(this);
            var net = new List<IwVector4d>(SpanDegree + 1);
            GetHomogeneousNet(net);
            for (int i = 0; i < net.Count; i++)
            {
                IwVector4d h = net[i];
                IwVector3d p = TransformPointWithScale(crRotateNMove, cpOptScale, new IwVector3d(h.x / h.w, h.y / h.w, h.z / h.w)) * h.w;
                net[i] = new IwVector4d(p.x, p.y, p.z, h.w);
            }
            ReferenceOwnBezier(net, m_nurbRef.m_interval);
        }

        /// <summary>Reverses a private Bezier of the span (its net in reverse order).</summary>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            using var scoper = new IwAObject.EditScoper(this);
            var net = new List<IwVector4d>(SpanDegree + 1);
            GetHomogeneousNet(net);
            net.Reverse();
            IwExtent1d interval = m_nurbRef.m_interval;
            ReferenceOwnBezier(net, interval);
            double sum = interval.Min + interval.Max;
            rNewInterval = new IwExtent1d(sum - crOldInterval.Max, sum - crOldInterval.Min, true);
        }

        /// <summary>
        /// Moves the first or last control point of a private Bezier of the span to the point,
        /// with the given weight (or the current one).
        /// </summary>
        public override bool EditEndPoint(IwVector3d newEndPoint, bool editStartPoint, double? optWeight, double tol = 1e-10)
        {
            using var scoper = new IwAObject.EditScoper(this);
            var net = new List<IwVector4d>(SpanDegree + 1);
            GetHomogeneousNet(net);
            int index = editStartPoint ? 0 : net.Count - 1;
            double w = optWeight ?? net[index].w;
            if (!(w > 0.0))
                return false;
            IwVector3d p = newEndPoint * w;
            net[index] = new IwVector4d(p.x, p.y, p.z, w);
            ReferenceOwnBezier(net, m_nurbRef.m_interval);
            return true;
        }

        /// <summary>The span is evaluated over its interval, so only the interval changes.</summary>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            IwAssert.IsTrue(crNewParameterization.Length > 0.0);
            if (!(crNewParameterization.Length > 0.0))
                return;
            using var scoper = new IwAObject.EditScoper(this);
            m_nurbRef.m_interval = crNewParameterization;
        }

        /// <summary>
        /// Restricts a private Bezier of the span to the trim interval (clipped to the span) by two
        /// de Casteljau subdivisions of the homogeneous net.
        /// </summary>
        public override void Trim(ref IwExtent1d crTrimInterval)
        {
            IwExtent1d interval = m_nurbRef.m_interval;
            IwExtent1d? overlap = interval.Intersect(crTrimInterval);
            IwAssert.IsTrue(overlap.HasValue && overlap.Value.Length > 0.0);
            if (!overlap.HasValue || !(overlap.Value.Length > 0.0))
            {
                crTrimInterval = interval;
                return;
            }
            IwExtent1d trim = overlap.Value;
            using var scoper = new IwAObject.EditScoper(this);
            var net = new List<IwVector4d>(SpanDegree + 1);
            GetHomogeneousNet(net);
            // Keep [a, d] of [a, b], then [c, d] of [a, d].
            double u1 = (trim.Max - interval.Min) / interval.Length;
            SubdivideKeep(net, u1, keepLeft: true);
            double span = trim.Max - interval.Min;
            double u0 = span > 0.0 ? (trim.Min - interval.Min) / span : 0.0;
            SubdivideKeep(net, u0, keepLeft: false);
            ReferenceOwnBezier(net, trim);
            crTrimInterval = trim;
        }

        /// <summary>
        /// One de Casteljau subdivision of a homogeneous Bezier net at u, keeping the left or right
        /// part's net in place.
        /// </summary>
        private static void SubdivideKeep(List<IwVector4d> net, double u, bool keepLeft)
        {
            int n = net.Count;
            Span<IwVector4d> work = stackalloc IwVector4d[n];
            Span<IwVector4d> part = stackalloc IwVector4d[n];
            for (int i = 0; i < n; i++)
                work[i] = net[i];
            // Level k leaves work[0] as the left net's k-th point and work[n-1-k] as the right
            // net's (n-1-k)-th point.
            part[0] = keepLeft ? work[0] : work[n - 1];
            for (int level = 1; level < n; level++)
            {
                for (int i = 0; i < n - level; i++)
                    work[i] = work[i] * (1.0 - u) + work[i + 1] * u;
                if (keepLeft)
                    part[level] = work[0];
                else
                    part[level] = work[n - 1 - level];
            }
            for (int i = 0; i < n; i++)
                net[i] = keepLeft ? part[i] : part[n - 1 - i];
        }

        /// <inheritdoc/>
        public override void CreatePlaneProjection(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
            IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve)
        {
            CreatePlaneProjectionThroughSpline(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal,
                rProjDirOrCenterOfProj, out rpProjectedCurve);
        }
    }
}
