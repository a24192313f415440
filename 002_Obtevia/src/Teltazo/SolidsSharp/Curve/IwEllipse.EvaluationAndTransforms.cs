#nullable enable

using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Construction from angles, evaluation, mirroring and transformation of IwEllipse. The
    /// ellipse is P(t) = O + XRadius cos(t) X + YRadius sin(t) Y with t in degrees.
    /// </summary>
    public partial class IwEllipse
    {
        /// <summary>
        /// An elliptic arc from startAngle to endAngle (degrees, counter-clockwise about X x Y).
        /// </summary>
        public IwEllipse(in IwVector3d center, in IwVector3d xAxis, in IwVector3d yAxis, double startAngle, double endAngle,
            double xRadius, double yRadius, byte dimension)
            : this(center, xAxis, yAxis, new IwPeriodicExtent1d(startAngle, endAngle, 360.0), xRadius, yRadius, dimension)
        {
        }

        /// <summary>Reinitializes a pooled ellipse as a copy of another.</summary>
        protected void PooledInit(IwEllipse source)
        {
            PooledInit(source.Position, source.StartAngleInDegrees, source.EndAngleInDegrees, source.XRadius, source.YRadius, source.Dimension);
        }

        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            const double c = Math.PI / 180.0;
            double theta = dParameter * c;
            IwVector3d x = m_vPosition.XAxis * m_dRadiusAtXAxis;
            IwVector3d y = m_vPosition.YAxis * m_dRadiusAtYAxis;
            double factor = 1.0;
            for (int k = 0; k <= lNumDerivatives; k++)
            {
                // The k-th derivatives of cos and sin are cos and sin shifted by k quarter turns.
                double shift = theta + k * 0.5 * Math.PI;
                IwVector3d v = (x * Math.Cos(shift) + y * Math.Sin(shift)) * factor;
                aPointAndDerivatives[k] = k == 0 ? m_vPosition.Origin + v : v;
                factor *= c;
            }
        }

        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            var copy = (IwEllipse)Clone();
            copy.m_vPosition.SetCanonical(mirrorPlane.MirrorPoint(m_vPosition.Origin),
                mirrorPlane.MirrorVector(m_vPosition.XAxis), mirrorPlane.MirrorVector(m_vPosition.YAxis));
            return copy;
        }

        /// <summary>
        /// Scales the ellipse (in its own coordinates) by the optional scale, then moves it by
        /// the placement. The images of the two semi-axes are conjugate semi-diameters; the new
        /// principal axes are found from them, and the interval is shifted by the angle between.
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            IwVector3d origin = m_vPosition.Origin;
            IwVector3d u = m_vPosition.XAxis * m_dRadiusAtXAxis;
            IwVector3d v = m_vPosition.YAxis * m_dRadiusAtYAxis;
            if (cpOptScale.HasValue)
            {
                origin = origin.Multiply(cpOptScale.Value);
                u = u.Multiply(cpOptScale.Value);
                v = v.Multiply(cpOptScale.Value);
            }
            origin = crRotateNMove.TransformPoint(origin);
            u = crRotateNMove.TransformVector(u);
            v = crRotateNMove.TransformVector(v);

            // P = O + u cos t + v sin t = O + X' cos(t - t0) + Y' sin(t - t0) with
            // tan(2 t0) = 2 u.v / (|u|^2 - |v|^2).
            double t0 = 0.5 * Math.Atan2(2.0 * u.Dot(v), u.LengthSquared() - v.LengthSquared());
            IwVector3d xAxis = u * Math.Cos(t0) + v * Math.Sin(t0);
            IwVector3d yAxis = v * Math.Cos(t0) - u * Math.Sin(t0);
            double xRadius = xAxis.Length(), yRadius = yAxis.Length();
            if (xRadius <= 0.0 || yRadius <= 0.0)
            {
                IwAssert.Fails();
                return;
            }
            if (this is IwCircle && !IwMath.AreSame(xRadius, yRadius))
                IwAssert.Fails();
            double shiftDeg = IwMath.RadiansToDegrees(t0);
            using var scoper = new IwAObject.EditScoper(this);
            m_vPosition.SetCanonical(origin, xAxis / xRadius, yAxis / yRadius);
            m_dRadiusAtXAxis = xRadius;
            m_dRadiusAtYAxis = this is IwCircle ? xRadius : yRadius;
            m_vAnalInterval = new IwPeriodicExtent1d(m_vAnalInterval.Min - shiftDeg, m_vAnalInterval.Max - shiftDeg, 360.0);
        }
    }
}
