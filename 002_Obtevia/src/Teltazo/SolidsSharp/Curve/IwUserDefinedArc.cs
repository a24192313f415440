using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// This class is not certified
    /// </summary>
    public abstract class IwUserDefinedArc : IwUserDefinedCurve
    {
        /// <summary>
        /// The placement maps the local circle in the XY plane into space.
        /// </summary>
        IwAxis2Placement m_vPlacement;
        double m_dRadius;
        IwExtent1d m_vIntervalInRadians;

        /// <summary>
        /// This constructor is used by methods that create user-defined curves.
        /// Contact Teltazo before using this method.
        /// </summary>
        public IwUserDefinedArc(byte lDimension
                   , double initialStepSize
                   , double min3DStep
                   , IwAxis2Placement crPlacement
                   , double dRadius
                   , double dStartAngleDeg
                   , double dEndAngleDeg)
            : base(lDimension, 1e-10, 0, new IwExtent1d(0, 1))
        {
            m_vPlacement = new IwAxis2Placement(crPlacement);
            m_dRadius = dRadius;
            // Degrees become radians; for example, 0 to 90 degrees gives 0 to about 1.5708.
            m_vIntervalInRadians = new IwExtent1d(dStartAngleDeg * Math.PI / 180.0, dEndAngleDeg * Math.PI / 180.0);
        }

        /// <summary>
        /// This method is not certified for use by customer applications.
        /// The k-th derivative of (r cos a, r sin a) with respect to the angle is
        /// r (cos(a + k pi/2), sin(a + k pi/2)); with respect to the curve parameter it is scaled by
        /// (da/dt)^k, where da/dt is the angle interval's length times the parameter map's scale.
        /// The derivatives are mapped as vectors, so the placement's origin is not added.
        /// </summary>
        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            EvaluatePoint(dParameter, out aPointAndDerivatives[0]);
            if (lNumDerivatives <= 0)
                return;

            double angle = m_vIntervalInRadians.Evaluate(SourceParameter(dParameter));
            double speed = m_vIntervalInRadians.Length * SourceScale;
            double factor = 1.0;
            for (int k = 1; k <= lNumDerivatives; k++)
            {
                factor *= speed;
                double phase = angle + k * 0.5 * Math.PI;
                IwVector3d local = new IwVector3d(m_dRadius * Math.Cos(phase) * factor, m_dRadius * Math.Sin(phase) * factor, 0.0);
                m_vPlacement.TransformVector(local, out IwVector3d derivative);
                aPointAndDerivatives[k] = FinishVector(derivative);
            }
        }

        /// <summary>
        /// This method is not certified for use by customer applications. Use Evaluate() instead
        /// </summary>
        /// <param name="dParameter"></param>
        /// <param name="rPoint"></param>
        public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
        {
            double angle = m_vIntervalInRadians.Evaluate(SourceParameter(dParameter));

            IwVector3d pointAtCircle = new IwVector3d(
                  m_dRadius * Math.Cos(angle),
                   m_dRadius * Math.Sin(angle),
                   0.0);

            m_vPlacement.TransformPoint(pointAtCircle, out IwVector3d placed);
            rPoint = FinishPoint(placed);
        }
    }
}
