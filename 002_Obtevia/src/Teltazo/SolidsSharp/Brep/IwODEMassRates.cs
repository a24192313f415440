using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;

namespace Teltazo.SolidsSharp.Brep
{
    /// <summary>
    /// The 27 mass-property rates the ODE integrands of the kernel return (1-based, slot 0
    /// unused), with p the point relative to the origin of computation: [1] measure (area or
    /// length), [2] volume, [3..5] first moments of the volume, [6..8] its second moments
    /// (x², y², z²), [9..11] its products (xy, yz, zx), [12..14] first moments of the measure,
    /// [15..17] its second moments, [18..20] its products, [21] the volume of the thickened
    /// measure, [22..24] its first moments, [25..27] its second moments.
    /// </summary>
    internal static class IwODEMassRates
    {
        internal const int Count = 27;

        internal static void Fill(List<double> rRates, double dMeasure, double dVolume, in IwVector3d crFirst, in IwVector3d crSecond,
            in IwVector3d crProducts, in IwVector3d p, double dThicknessMeasure)
        {
            while (rRates.Count <= Count)
                rRates.Add(0.0);
            rRates[1] = dMeasure;
            rRates[2] = dVolume;
            rRates[3] = crFirst.x; rRates[4] = crFirst.y; rRates[5] = crFirst.z;
            rRates[6] = crSecond.x; rRates[7] = crSecond.y; rRates[8] = crSecond.z;
            rRates[9] = crProducts.x; rRates[10] = crProducts.y; rRates[11] = crProducts.z;
            rRates[12] = p.x * dMeasure; rRates[13] = p.y * dMeasure; rRates[14] = p.z * dMeasure;
            rRates[15] = p.x * p.x * dMeasure; rRates[16] = p.y * p.y * dMeasure; rRates[17] = p.z * p.z * dMeasure;
            rRates[18] = p.x * p.y * dMeasure; rRates[19] = p.y * p.z * dMeasure; rRates[20] = p.z * p.x * dMeasure;
            rRates[21] = dThicknessMeasure;
            rRates[22] = p.x * dThicknessMeasure; rRates[23] = p.y * dThicknessMeasure; rRates[24] = p.z * dThicknessMeasure;
            rRates[25] = p.x * p.x * dThicknessMeasure; rRates[26] = p.y * p.y * dThicknessMeasure; rRates[27] = p.z * p.z * dThicknessMeasure;
        }
    }

    public partial class IwODEEdgeLengthIFEO
    {
        /// <summary>
        /// Rates along the edge curve at parameter dT (see IwODEMassRates): the length element,
        /// the wire of the cross section radius as a tube (volume πr² and lateral area 2πr per
        /// length, moments of its centre line).
        /// </summary>
        public override void Evaluate(double dT, List<double> rYValues, List<double> rDyDxValues)
        {
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
            m_crCurve.Evaluate(dT, 1, aDerivs);
            double dLength = aDerivs[1].Length();
            IwVector3d p = aDerivs[0] - m_vOriginOfComputation;
            double dSection = Math.PI * m_dCrossSectionRadius * m_dCrossSectionRadius * dLength;
            IwODEMassRates.Fill(rDyDxValues, dLength, dSection, p * dSection,
                new IwVector3d(p.x * p.x, p.y * p.y, p.z * p.z) * dSection,
                new IwVector3d(p.x * p.y, p.y * p.z, p.z * p.x) * dSection, p,
                2.0 * Math.PI * m_dCrossSectionRadius * dLength);
        }
    }

    public partial class IwFace
    {
        public partial class IwODEIsoCurveLengthIFEO
        {
            /// <summary>
            /// Rates along the v iso line u = m_dUIsoValue at v = dT (see IwODEMassRates): the
            /// area element |Su x Sv|, the volume terms of the divergence theorem with the surface
            /// normal, and the face as a sheet of the face thickness.
            /// </summary>
            public override void Evaluate(double dT, List<double> rYValues, List<double> rDyDxValues)
            {
                m_crSurface.Evaluate1stDerivatives(new IwVector2d(m_dUIsoValue, dT), true, true, out IwVector3d vPoint,
                    out IwVector3d vDU, out IwVector3d vDV);
                IwVector3d N = vDU.CrossProduct(vDV);
                double dArea = N.Length();
                IwVector3d p = vPoint - m_vOriginOfComputation;
                IwODEMassRates.Fill(rDyDxValues, dArea, p.Dot(N) / 3.0,
                    new IwVector3d(0.5 * p.x * p.x * N.x, 0.5 * p.y * p.y * N.y, 0.5 * p.z * p.z * N.z),
                    new IwVector3d(p.x * p.x * p.x * N.x, p.y * p.y * p.y * N.y, p.z * p.z * p.z * N.z) / 3.0,
                    new IwVector3d(0.5 * p.x * p.x * p.y * N.x, 0.5 * p.y * p.y * p.z * N.y, 0.5 * p.z * p.z * p.x * N.z),
                    p, m_dFaceThickness * dArea);
            }
        }
    }
}
