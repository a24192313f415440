using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Point evaluation, inversion, spline form and edits of the 2D conic. The canonical forms
    /// (before the rotation by theta and the move to the origin) are rational in the canonical
    /// parameter t:
    ///   ellipse   t in [-1,1]: (a(1-t^2), 2bt) / (1+t^2) (the half with x >= 0); t in (1,3]: the
    ///             point reflection of the same form at t - 2 (the half with x &lt;= 0);
    ///   hyperbola (a(1+t^2), 2bt) / (1-t^2), t in (-1,1) (the branch with x > 0);
    ///   parabola  (a t^2, 2a t);
    ///   line      (t, a).
    /// A point (x, y) is rotated to (x cos + y sin, y cos - x sin) and moved by the origin. The
    /// curve's own parameter maps affinely onto t (m_paramMap), so trims, reparameterizations and
    /// reversals keep the canonical data.
    /// </summary>
    public partial class IwConic
    {
        private IwCurveParameterMap m_paramMap;

        /// <summary>The kind of conic.</summary>
        public IwConicType ConicType => m_eConicType;

        /// <summary>
        /// The canonical point at the canonical parameter, rotated and moved.
        /// </summary>
        private void EvaluateCanonicalPoint(double t, out IwVector3d rPoint)
        {
            double x, y;
            switch (m_eConicType)
            {
                case IwConicType.Ellipse:
                    {
                        double sign = 1.0;
                        double s = t;
                        if (t > 1.0)
                        {
                            s = t - 2.0;
                            sign = -1.0;
                        }
                        double den = 1.0 + s * s;
                        x = sign * m_dA * (1.0 - s * s) / den;
                        y = sign * m_dB * 2.0 * s / den;
                        break;
                    }
                case IwConicType.Hyperbola:
                    {
                        double den = 1.0 - t * t;
                        x = m_dA * (1.0 + t * t) / den;
                        y = m_dB * 2.0 * t / den;
                        break;
                    }
                case IwConicType.Parabola:
                    x = m_dA * t * t;
                    y = 2.0 * m_dA * t;
                    break;
                default:
                    x = t;
                    y = m_dA;
                    break;
            }
            rPoint = new IwVector3d(x * m_dCosTheta + y * m_dSinTheta + m_vOrigin.x,
                                    y * m_dCosTheta - x * m_dSinTheta + m_vOrigin.y, 0.0);
        }

        /// <summary>
        /// The point at the curve parameter.
        /// </summary>
        public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
        {
            EvaluateCanonicalPoint(m_paramMap.ToSource(dParameter), out rPoint);
        }

        /// <summary>
        /// The point and up to two derivatives at the curve parameter.
        /// </summary>
        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            int analytic = Math.Min(lNumDerivatives, 2);
            EvaluateCanonical(m_paramMap.ToSource(dParameter), analytic, aPointAndDerivatives);
            m_paramMap.ScaleDerivatives(analytic, aPointAndDerivatives);
            // Derivatives above the second come from differences of the points.
            FillDerivativesByDifferences(dParameter, 3, lNumDerivatives, aPointAndDerivatives);
        }

        /// <summary>
        /// The curve parameter of a point on (or near) the conic: the canonical parameter of the
        /// point taken back to the canonical frame (the angle of the ellipse, the hyperbolic angle
        /// of the hyperbola, y/2a of the parabola, x of the line). rbFound is false when the
        /// point is on the other branch of a hyperbola or maps outside the curve's interval.
        /// </summary>
        public void InvertPointOnConic(IwVector3d crPoint, out bool rbFound, out double rdParameter)
        {
            // Back to the canonical frame: the inverse of the rotation above.
            double dx = crPoint.x - m_vOrigin.x;
            double dy = crPoint.y - m_vOrigin.y;
            double x = dx * m_dCosTheta - dy * m_dSinTheta;
            double y = dy * m_dCosTheta + dx * m_dSinTheta;

            double t;
            rbFound = true;
            switch (m_eConicType)
            {
                case IwConicType.Ellipse:
                    {
                        double cosPhi = m_dA != 0.0 ? x / m_dA : 0.0;
                        double sinPhi = m_dB != 0.0 ? y / m_dB : 0.0;
                        if (cosPhi >= 0.0)
                        {
                            t = Math.Tan(0.5 * Math.Atan2(sinPhi, cosPhi));
                        }
                        else
                        {
                            // The half with x <= 0 is the point reflection of the first half.
                            t = Math.Tan(0.5 * Math.Atan2(-sinPhi, -cosPhi)) + 2.0;
                        }
                        break;
                    }
                case IwConicType.Hyperbola:
                    {
                        if (m_dA != 0.0 && x / m_dA <= 0.0)
                            rbFound = false;
                        double u = m_dB != 0.0 ? Math.Asinh(y / m_dB) : 0.0;
                        t = Math.Tanh(0.5 * u);
                        break;
                    }
                case IwConicType.Parabola:
                    t = m_dA != 0.0 ? y / (2.0 * m_dA) : 0.0;
                    break;
                default:
                    t = x;
                    break;
            }
            rdParameter = m_paramMap.FromSource(t);
            if (!NaturalInterval.ContainsValue(rdParameter, 1e-10))
                rbFound = false;
        }

        /// <summary>
        /// The exact spline form: one rational quadratic Bezier span per canonical piece (the two
        /// halves of an ellipse are separate pieces), over the interval the curve covers.
        /// </summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            IwExtent1d canonical = CanonicalInterval;
            IwExtent1d covered = m_paramMap.SourceInterval(canonical);
            var breaks = new List<double> { covered.Min };
            if (m_eConicType == IwConicType.Ellipse && covered.ContainsValueNotOnBoundary(1.0, 1e-12))
                breaks.Add(1.0);
            breaks.Add(covered.Max);

            var knots = new List<double> { covered.Min, covered.Min, covered.Min };
            var points = new List<IwVector4d>();
            for (int i = 0; i + 1 < breaks.Count; i++)
            {
                AddRationalPiece(breaks[i], breaks[i + 1], points, i == 0);
                knots.Add(breaks[i + 1]);
                knots.Add(breaks[i + 1]);
            }
            knots.Add(covered.Max);

            var nurbs = new IwNurbsCurve(2, knots, points, false);
            var spline = new IwBSplineCurve(Dimension, nurbs);
            m_paramMap.ApplyToSpline(canonical, spline);
            return spline;
        }

        /// <summary>
        /// The weighted control points of the rational quadratic Bezier of the canonical piece
        /// [t0, t1]: the numerator and weight polynomials written in the Bernstein basis of the
        /// piece, the numerator then rotated and moved (in homogeneous form, P w -> R(P w) + O w).
        /// </summary>
        private void AddRationalPiece(double t0, double t1, List<IwVector4d> points, bool addFirst)
        {
            // Numerator x, numerator y and weight as c0 + c1 t + c2 t^2 in the local parameter u.
            double shift = 0.0;
            double sign = 1.0;
            Span<double> nx = stackalloc double[3];
            Span<double> ny = stackalloc double[3];
            Span<double> w = stackalloc double[3];
            switch (m_eConicType)
            {
                case IwConicType.Ellipse:
                    if (t0 >= 1.0 - 1e-12)
                    {
                        shift = 2.0;
                        sign = -1.0;
                    }
                    nx[0] = sign * m_dA; nx[1] = 0.0; nx[2] = -sign * m_dA;
                    ny[0] = 0.0; ny[1] = sign * 2.0 * m_dB; ny[2] = 0.0;
                    w[0] = 1.0; w[1] = 0.0; w[2] = 1.0;
                    break;
                case IwConicType.Hyperbola:
                    nx[0] = m_dA; nx[1] = 0.0; nx[2] = m_dA;
                    ny[0] = 0.0; ny[1] = 2.0 * m_dB; ny[2] = 0.0;
                    w[0] = 1.0; w[1] = 0.0; w[2] = -1.0;
                    break;
                case IwConicType.Parabola:
                    nx[0] = 0.0; nx[1] = 0.0; nx[2] = m_dA;
                    ny[0] = 0.0; ny[1] = 2.0 * m_dA; ny[2] = 0.0;
                    w[0] = 1.0; w[1] = 0.0; w[2] = 0.0;
                    break;
                default:
                    nx[0] = 0.0; nx[1] = 1.0; nx[2] = 0.0;
                    ny[0] = m_dA; ny[1] = 0.0; ny[2] = 0.0;
                    w[0] = 1.0; w[1] = 0.0; w[2] = 0.0;
                    break;
            }
            double u0 = t0 - shift;
            double u1 = t1 - shift;
            Span<double> bx = stackalloc double[3];
            Span<double> by = stackalloc double[3];
            Span<double> bw = stackalloc double[3];
            ToBernstein(nx, u0, u1, bx);
            ToBernstein(ny, u0, u1, by);
            ToBernstein(w, u0, u1, bw);
            for (int j = addFirst ? 0 : 1; j < 3; j++)
            {
                double x = bx[j] * m_dCosTheta + by[j] * m_dSinTheta + m_vOrigin.x * bw[j];
                double y = by[j] * m_dCosTheta - bx[j] * m_dSinTheta + m_vOrigin.y * bw[j];
                points.Add(new IwVector4d(x, y, 0.0, bw[j]));
            }
        }

        /// <summary>
        /// The quadratic Bernstein coefficients over [u0, u1] of c0 + c1 u + c2 u^2.
        /// </summary>
        private static void ToBernstein(ReadOnlySpan<double> c, double u0, double u1, Span<double> b)
        {
            double h = u1 - u0;
            double q0 = c[0] + c[1] * u0 + c[2] * u0 * u0;
            double q1 = h * (c[1] + 2.0 * c[2] * u0);
            double q2 = c[2] * h * h;
            b[0] = q0;
            b[1] = q0 + 0.5 * q1;
            b[2] = q0 + q1 + q2;
        }

        /// <inheritdoc/>
        public override Obtevia.ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
        {
            spline = GetNURBS(bAnalytic);
            return new Obtevia.ManagedObjectPool.Checkout { Object = spline };
        }

        /// <summary>
        /// The mirror image, through the exact spline form (a mirror plane need not keep the
        /// conic in its plane).
        /// </summary>
        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane) => CreateMirrorCurveThroughSpline(mirrorPlane);

        /// <inheritdoc/>
        public override void CreatePlaneProjection(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
            IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve)
        {
            CreatePlaneProjectionThroughSpline(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal,
                rProjDirOrCenterOfProj, out rpProjectedCurve);
        }

        /// <summary>
        /// Transforms the conic by a similarity of its plane (a rotation, a move, a uniform scale
        /// and possibly a reflection, all keeping the XY plane). The scale goes into the axes; a
        /// reflection becomes a canonical parameter change (t -> -t; for the ellipse t -> 2 - t
        /// with a half turn; the line's offset changes sign). Other transforms do not keep the
        /// 2D canonical form and assert.
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            IwVector3d e1 = TransformVectorWithScale(crRotateNMove, cpOptScale, new IwVector3d(1.0, 0.0, 0.0));
            IwVector3d e2 = TransformVectorWithScale(crRotateNMove, cpOptScale, new IwVector3d(0.0, 1.0, 0.0));
            IwVector3d origin = TransformPointWithScale(crRotateNMove, cpOptScale, new IwVector3d(m_vOrigin.x, m_vOrigin.y, 0.0));
            double scale = e1.Length();
            double tol = 1e-10 * Math.Max(scale, 1.0);
            bool inPlane = Math.Abs(e1.z) <= tol && Math.Abs(e2.z) <= tol
                && Math.Abs(origin.z) <= 1e-10 * Math.Max(1.0, origin.Length());
            bool conformal = Math.Abs(e2.Length() - scale) <= tol && Math.Abs(e1.Dot(e2)) <= tol * Math.Max(scale, 1.0);
            if (!inPlane || !conformal || scale <= 0.0)
            {
                IwAssert.Fails();
                return;
            }

            using var scoper = new IwAObject.EditScoper(this);
            double alpha = Math.Atan2(e1.y, e1.x);
            bool reflect = e1.x * e2.y - e1.y * e2.x < 0.0;
            // The standard rotation angle of the conic is -m_dTheta.
            double phi = -m_dTheta;
            IwExtent1d canonical = CanonicalInterval;
            double sourceOffset = 0.0;
            double sourceScale = 1.0;
            if (!reflect)
            {
                phi = alpha + phi;
            }
            else
            {
                phi = alpha - phi;
                switch (m_eConicType)
                {
                    case IwConicType.Ellipse:
                        phi += Math.PI;
                        sourceOffset = 2.0;
                        sourceScale = -1.0;
                        break;
                    case IwConicType.Hyperbola:
                    case IwConicType.Parabola:
                        sourceScale = -1.0;
                        break;
                    default:
                        m_dA = -m_dA;
                        break;
                }
            }
            m_dA *= scale;
            m_dB *= scale;
            if (m_eConicType == IwConicType.Line)
            {
                // (s t, s a) is the scaled line's point at s t.
                sourceOffset *= scale;
                sourceScale *= scale;
            }
            if (sourceOffset != 0.0 || sourceScale != 1.0)
                m_paramMap.ComposeSource(canonical, sourceOffset, sourceScale);

            m_dTheta = -phi;
            m_dCosTheta = Math.Cos(m_dTheta);
            m_dSinTheta = Math.Sin(m_dTheta);
            m_vOrigin = new IwVector2d(origin.x, origin.y);
        }

        /// <summary>
        /// A conic's end cannot move without changing the conic: nothing is edited and false is
        /// returned (true when the end already is at the point).
        /// </summary>
        public override bool EditEndPoint(IwVector3d newEndPoint, bool editStartPoint, double? optWeight, double tol = 1e-10)
        {
            IwExtent1d interval = NaturalInterval;
            EvaluatePoint(editStartPoint ? interval.Min : interval.Max, out IwVector3d end);
            return end.DistanceBetween(newEndPoint) <= tol;
        }

        /// <inheritdoc/>
        public override void Trim(ref IwExtent1d crTrimInterval)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_paramMap.Trim(CanonicalInterval, ref crTrimInterval);
        }

        /// <inheritdoc/>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_paramMap.EditParameterization(CanonicalInterval, crNewParameterization);
        }

        /// <inheritdoc/>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            using var scoper = new IwAObject.EditScoper(this);
            m_paramMap.Reverse(CanonicalInterval, crOldInterval, ref rNewInterval);
        }
    }
}
