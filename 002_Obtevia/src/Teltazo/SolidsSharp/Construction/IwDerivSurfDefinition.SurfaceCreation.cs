using System;
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    /// <summary>
    /// Derivative (tangent-field) surfaces: along a base curve, a surface whose v = 0 boundary is
    /// the curve and whose derivatives across it (in v, on [0, 1]) are given cross derivatives,
    /// so a blend built against it meets the source with the wanted continuity.
    /// </summary>
    public partial class IwDerivSurfDefinition
    {
        /// <summary>
        /// The derivative surface from vectors sampled along the base curve. Layout: the vectors
        /// come in groups of lOrder, one group per station; the stations are equally spaced over
        /// the base curve's natural interval (station i of N at i/(N-1)); in each group [0] is the
        /// unit surface normal at the curve point, [1] the curve's tangent there, [2] the first
        /// cross derivative, [3] the second, [4] the third (lOrder = cross derivatives + 2). The
        /// surface has degree lOrder - 2 in v (a Bezier over [0, 1] whose v-derivatives at 0 are
        /// the cross derivatives) and is C1 cubic in u through the stations, over the base
        /// curve's interval. Null with fewer than two stations or no cross derivative.
        /// </summary>
        public static void CreateSurfaceFromDerivVectors(double dTolerance, IwCurve pBaseCurve, int lOrder, List<IwVector3d> crVectors,
            out IwBSplineSurface rpSurface)
        {
            rpSurface = null;
            int lCross = lOrder - 2;
            int lStations = lOrder > 0 ? crVectors.Count / lOrder : 0;
            if (lCross < 1 || lStations < 2)
            {
                return;
            }
            IwExtent1d vInterval = pBaseCurve.NaturalInterval;
            int n = lCross;
            var stations = new List<double>(lStations);
            var rows = new List<IwVector3d[]>(lStations);
            var weights = new List<double[]>(lStations);
            for (int i = 0; i < lStations; i++)
            {
                double t = vInterval.Evaluate((double)i / (lStations - 1));
                pBaseCurve.EvaluatePoint(t, out IwVector3d p0);
                var d = new IwVector3d[4];
                for (int k = 1; k <= n; k++)
                {
                    d[k] = crVectors[i * lOrder + 1 + k];
                }
                // Bezier rows whose k-th v-derivative at 0 is d[k]: P1 = P0 + d1/n,
                // P2 = 2 P1 - P0 + d2/(n(n-1)), P3 = 3 P2 - 3 P1 + P0 + d3/(n(n-1)(n-2)).
                var row = new IwVector3d[n + 1];
                row[0] = p0;
                row[1] = p0 + d[1] * (1.0 / n);
                if (n >= 2)
                {
                    row[2] = row[1] * 2.0 - p0 + d[2] * (1.0 / (n * (n - 1)));
                }
                if (n >= 3)
                {
                    row[3] = row[2] * 3.0 - row[1] * 3.0 + p0 + d[3] * (1.0 / (n * (n - 1) * (n - 2)));
                }
                var w = new double[n + 1];
                for (int k = 0; k <= n; k++)
                {
                    w[k] = 1.0;
                }
                stations.Add(t);
                rows.Add(row);
                weights.Add(w);
            }
            rpSurface = IwBlendSurface.HermiteSkin(stations, rows, weights, n, 1);
        }

        /// <summary>
        /// The derivative surface along an iso curve of the surface: at m_lNumSamples stations
        /// the surface's derivatives in the UV direction crUVDirection (across the iso, into the
        /// surface) give the cross derivatives (first; second with G2 curvature; third with G3),
        /// the first flipped with m_bFlipTangent, its length set by the morphs (when there are
        /// any) and turned by their rotations about the curve and along it; the second scaled by
        /// the flip of curvature. The iso curve's UV on the surface comes from pOptUVCurve (at
        /// the same parameter) or from dropping its points.
        /// </summary>
        public void CreateIsoDerivativeSurface(IwCurve pBaseCurve, IwCurve? pOptUVCurve, IwSurface pSurface, IwVector2d crUVDirection,
            double dTolerance, out IwBSplineSurface rpSurface)
        {
            int lDerivs = m_eCurvatureType == IwCurvatureType.G3FromSurface ? 3 : m_eCurvatureType == IwCurvatureType.G2FromSurface ? 2 : 1;
            int lOrder = lDerivs + 2;
            int lStations = Math.Max(2, m_lNumSamples);
            IwExtent1d vInterval = pBaseCurve.NaturalInterval;
            var vectors = new List<IwVector3d>(lStations * lOrder);
            Span<IwVector3d> aBuffer = stackalloc IwVector3d[16];
            Span<IwVector3d> aCurve = stackalloc IwVector3d[2];
            double gu = crUVDirection.x;
            double gv = crUVDirection.y;
            for (int i = 0; i < lStations; i++)
            {
                double t = vInterval.Evaluate((double)i / (lStations - 1));
                pBaseCurve.Evaluate(t, 1, true, aCurve);
                IwVector2d uv;
                if (pOptUVCurve != null)
                {
                    pOptUVCurve.EvaluatePoint(t, out IwVector3d vUV);
                    uv = new IwVector2d(vUV.x, vUV.y);
                }
                else
                {
                    uv = pSurface.DropPoint(aCurve[0], dTolerance) ?? pSurface.DropPoint(aCurve[0]) ?? pSurface.NaturalUVDomain.Mid;
                }
                aBuffer.Clear();
                var aDerivs = new Span2d<IwVector3d>(aBuffer, 4, 4);
                pSurface.Evaluate(uv, lDerivs, lDerivs, true, true, true, aDerivs);
                IwVector3d vNormal = aDerivs[1, 0].CrossProduct(aDerivs[0, 1]);
                vNormal = vNormal.IsZeroVector() ? IwVector3d.Zero : vNormal.Unit();
                IwVector3d vTangent = aCurve[1];
                var cross = new IwVector3d[lDerivs + 1];
                for (int k = 1; k <= lDerivs; k++)
                {
                    double dBinomial = 1.0;
                    IwVector3d d = IwVector3d.Zero;
                    for (int j = 0; j <= k; j++)
                    {
                        d = d + aDerivs[k - j, j] * (dBinomial * Math.Pow(gu, k - j) * Math.Pow(gv, j));
                        dBinomial = dBinomial * (k - j) / (j + 1);
                    }
                    cross[k] = d;
                }
                if (m_bFlipTangent)
                {
                    cross[1] = -cross[1];
                }
                if (m_bFlipCurvature && lDerivs >= 2)
                {
                    cross[2] = -cross[2];
                }
                if (m_vMorphs.Count > 0)
                {
                    double dLength = 1.0, dAround = 0.0, dAlong = 0.0, dRadius = 0.0, dAcceleration = 0.0;
                    EvaluateMorphs(t, ref dLength, ref dAround, ref dAlong, ref dRadius, ref dAcceleration);
                    IwVector3d d1 = cross[1];
                    if (!d1.IsZeroVector())
                    {
                        d1 = d1.Unit() * dLength;
                    }
                    if (dAround != 0.0 && !vTangent.IsZeroVector())
                    {
                        d1 = Rotate(d1, vTangent.Unit(), IwMath.DegreesToRadians(dAround));
                    }
                    if (dAlong != 0.0 && !vNormal.IsZeroVector())
                    {
                        d1 = Rotate(d1, vNormal, IwMath.DegreesToRadians(dAlong));
                    }
                    cross[1] = d1;
                }
                vectors.Add(vNormal);
                vectors.Add(vTangent);
                for (int k = 1; k <= lDerivs; k++)
                {
                    vectors.Add(cross[k]);
                }
            }
            CreateSurfaceFromDerivVectors(dTolerance, pBaseCurve, lOrder, vectors, out rpSurface);
        }

        /// <summary>The vector turned by the angle about the unit axis (Rodrigues).</summary>
        private static IwVector3d Rotate(IwVector3d v, IwVector3d k, double dAngle)
        {
            double c = Math.Cos(dAngle);
            double s = Math.Sin(dAngle);
            return v * c + k.CrossProduct(v) * s + k * (k.Dot(v) * (1.0 - c));
        }
    }
}
