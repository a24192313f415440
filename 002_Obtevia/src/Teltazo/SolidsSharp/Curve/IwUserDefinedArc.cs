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
        /// </summary>
        /// <param name="dParameter"></param>
        /// <param name="lNumDerivatives"></param>
        /// <param name="aPointAndDerivatives"></param>
        public override void Evaluate(double dParameter, int lNumDerivatives, Span<IwVector3d> aPointAndDerivatives)
        {
            EvaluatePoint(dParameter, out aPointAndDerivatives[0]);

            // Only the first derivative is filled, so slots past index 1 are left unchanged.
            if (lNumDerivatives > 0)
            {
                double angle = m_vIntervalInRadians.Evaluate(dParameter);
                // Chain rule for the unit parameter: d(angle)/dt equals the interval length, so
                // the tangent is scaled by it; a half circle of radius 2 gives a tangent length of
                // 2π.
                double length = m_vIntervalInRadians.Length;
                IwVector3d firstDer = new IwVector3d();
                firstDer.x = -m_dRadius * Math.Sin(angle) * length;
                firstDer.y = m_dRadius * Math.Cos(angle) * length;
                firstDer.z = 0.0;

                // The tangent is mapped as a vector, so the placement's origin is not added.
                m_vPlacement.TransformVector(firstDer, out aPointAndDerivatives[1]);
            }
        }

        /// <summary>
        /// This method is not certified for use by customer applications. Use Evaluate() instead
        /// </summary>
        /// <param name="dParameter"></param>
        /// <param name="rPoint"></param>
        public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
        {
            double angle = m_vIntervalInRadians.Evaluate(dParameter);

            IwVector3d pointAtCircle = new IwVector3d(
                  (double)(m_dRadius * Math.Cos(angle)),
                   (double)(m_dRadius * Math.Sin(angle)),
                   0.0);

            m_vPlacement.TransformPoint(pointAtCircle, out rPoint);
        }
    }
}
