using System;
using Teltazo.SolidsSharp.Core;
using Obtevia;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Curve whose points are the base curve's points projected onto a view plane; it must be set
    /// with SetCanonical before any evaluation.
    /// </summary>
    public partial class IwProjectedCurve : IwCurve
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
            get { return m_paramMap.Interval(m_cpCurve.NaturalInterval); }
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
            m_cpCurve.Evaluate(m_paramMap.ToSource(dParameter), lNumDerivatives, m_paramMap.SourceFromLeft(bFromLeft), aPointAndDerivatives);
            // The point is projected onto the plane and the derivatives, being vectors, onto its
            // direction plane (the projection is linear). The normal-or-eye vector is always used
            // as the plane normal here, whatever the projection type.
            aPointAndDerivatives[0] = aPointAndDerivatives[0].ProjectPointToPlane(m_vViewPlanePoint, m_vViewPlaneNormalOrEye);
            for (int i = 1; i <= lNumDerivatives; i++)
            {
                aPointAndDerivatives[i] = aPointAndDerivatives[i].ProjectToPlane(m_vViewPlaneNormalOrEye);
            }
            m_paramMap.ScaleDerivatives(lNumDerivatives, aPointAndDerivatives);
        }

        public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
        {
            IwVector3d point = new IwVector3d();
            m_cpCurve.EvaluatePoint(m_paramMap.ToSource(dParameter), out point);
            rPoint = point.ProjectPointToPlane(m_vViewPlanePoint, m_vViewPlaneNormalOrEye);
        }
    }
}
