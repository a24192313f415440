/*
 * Adapts one stored surface to the abstract sampler. Each override forwards to that surface.
 * EvaluateSample maps a normalized parameter pair into the surface's natural domain and fills a
 * point record with the position, both first derivatives and the mixed derivative.
 */
namespace Teltazo.SolidsSharp.Construction
{
    using Core;
    using Obtevia.Utils;
    using Surface;
    using System;
    using System.Collections.Generic;



    public partial class IwDefSurfSampler : IwSurfSampler
    {
        #region Constructors/Destructors
        /// <summary>
        /// Stores both arguments as given, without checking them for null or range.
        /// </summary>
        public IwDefSurfSampler(IwSurface rSurface, double d3DTolerance)
        {
            m_rOrigSurface = rSurface;
            m_d3DTolerance = d3DTolerance;
        }

        #endregion

        public IwSurface m_rOrigSurface;
        public double m_d3DTolerance;

        public override void EvaluateSample(
            IwVector2d sNormUV,			// in
                    out IwSurfacePointData sPointData,	// out
            IwSurfaceSampleGrid sGrid,		// in
            int iUIndex,
            int iVIndex
        )
        {
            IwExtent2d sDom = m_rOrigSurface.NaturalUVDomain;

            // sNormUV is a fraction of the domain in each direction, so (0.5, 0.5) on a natural
            // domain [2, 4] x [0, 10] evaluates at (3, 5).
            IwVector2d sEvalUV = sDom.Evaluate(sNormUV.x, sNormUV.y);
            sPointData.m_vUV = sEvalUV;

            // The four vectors form a 2x2 grid indexed [U order, V order]. Asking for order 1 in
            // both directions fills all four slots, so [1, 1] receives the mixed derivative.
            Span<IwVector3d> derivatives = stackalloc IwVector3d[4];
            var spTemp = new Span2d<IwVector3d>(derivatives, 2, 2);
            m_rOrigSurface.Evaluate(sEvalUV, 1, 1, true, true, false, spTemp);

            sPointData.m_vP = spTemp[0, 0];
            sPointData.m_vDU = spTemp[1, 0];
            sPointData.m_vDV = spTemp[0, 1];
            sPointData.m_vDUV = spTemp[1, 1];
            // Tells readers of the record that m_vDUV was filled.
            sPointData.m_twistComputed = true;
        }


        public override void ApproxUVSize(out IwVector2d sUVSize)
        {
            m_rOrigSurface.ApproximateUVSize(out sUVSize);
        }
        public override IwExtent2d GetNaturalDomain()
        {
            return m_rOrigSurface.NaturalUVDomain;
        }

        public override void GetKnots(IwSrfParamType eSurfParam, List<double> sKnots)
        {
            if (m_rOrigSurface is IwBSplineSurface)
                m_rOrigSurface.GetKnots(eSurfParam, sKnots);
            else
                m_rOrigSurface.GetKnots(eSurfParam, sKnots);
        }


        public override void DrawSurf()
        {
            m_rOrigSurface.DrawUV(7, 7);
        }
    }

}
