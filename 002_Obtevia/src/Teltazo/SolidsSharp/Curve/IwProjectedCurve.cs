using System;
using Teltazo.SolidsSharp.Core;
using Obtevia;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Curve whose points are the base curve's points projected onto a view plane; it must be set
    /// with SetCanonical before any evaluation.
    /// </summary>
    public class IwProjectedCurve : IwCurve
    {
        IwCurve m_cpCurve;
        IwVector3d m_vViewPlanePoint;
        IwVector3d m_vViewPlaneNormalOrEye;
        IwProjectionType m_eProjType;

        /// <summary>
        /// Constructor.
        /// </summary>
        public IwProjectedCurve() : base((byte)IwConstants.IwCurveDimension._3d)
        {
        }

        /// <summary>
        /// Method to set curve pointers of 2 IwProjectedCurve equal.
        /// </summary>
        /// <param name="crCurve"></param>
        /// <param name="crPlanePoint"></param>
        /// <param name="crPlaneNormalOrEye"></param>
        /// <param name="eProjType"></param>
        public void SetCanonical(IwCurve crCurve, IwVector3d crPlanePoint, IwVector3d crPlaneNormalOrEye, IwProjectionType eProjType)
        {
            // The curve is stored by reference, so later edits to it also change this projection.
            m_cpCurve = crCurve;
            m_vViewPlanePoint = crPlanePoint;
            m_vViewPlaneNormalOrEye = crPlaneNormalOrEye;
            m_eProjType = eProjType;
        }

        /// <summary>
        /// Return the natural extremes along the curve;  this may lie within the natural knot extremes.
        /// </summary>
        public override IwExtent1d NaturalInterval
        {
            // The parameter range is the base curve's, since projection keeps the
            // parameterization.
            get { return m_cpCurve.NaturalInterval; }
        }

        /// <summary>
        /// Evaluate point and derivatives.
        /// </summary>
        /// <param name="dParameter"></param>
        /// <param name="lNumDerivatives"></param>
        /// <param name="bFromLeft"></param>
        /// <param name="aPointAndDerivatives"></param>
        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            m_cpCurve.Evaluate(dParameter, lNumDerivatives, bFromLeft, aPointAndDerivatives);
            // Each slot from the point through the last derivative is projected as a point onto
            // the plane, so the base curve must have filled lNumDerivatives + 1 entries.
            for (int i = 0; i <= lNumDerivatives; i++)
            {
                // The normal-or-eye vector is always passed as a plane normal here, whatever the
                // projection type.
                aPointAndDerivatives[i] = aPointAndDerivatives[i].ProjectPointToPlane(m_vViewPlanePoint, m_vViewPlaneNormalOrEye);
            }
        }

        public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
        {
            IwVector3d point = new IwVector3d();
            m_cpCurve.EvaluatePoint(dParameter, out point);
            rPoint = point.ProjectPointToPlane(m_vViewPlanePoint, m_vViewPlaneNormalOrEye);
        }
    }
}
