using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    /// <summary>
    /// Circular fillet surfaces from a centre curve and two rails, rail-sweep corner blends,
    /// Coons evaluation, the profile stepping variants and the section handling of the blend.
    /// Sections and rails are evaluated at normalized parameters; the blend's boundaries meet as
    /// B(0) = L(0), B(1) = R(0), T(0) = L(1), T(1) = R(1) (bottom/top profiles, left/right rails).
    /// </summary>
    public partial class IwBlendSurface
    {
        #region Circular fillets

        /// <summary>
        /// The rational surface of circular arcs from rail 1 to rail 2 about the centre curve (all
        /// three sharing one parameter): u runs along the rails over rail 1's interval, v over the
        /// arcs from rail 1 (v minimum) to rail 2. At stations along u the arcs are exact rational
        /// quadratics (two pieces for wide or complemented arcs, cubic approximations when
        /// bApproximateArcs); between stations their homogeneous control points follow cubic
        /// Hermite curves, and stations are added where the surface strays from the true arc by
        /// more than the tolerance (the approximation tolerance, or the given percent of the
        /// radius when smaller). bComplement takes the long way round, bMirror turns about the
        /// centre mirrored through the chord. The rails are matched either way (lRailUsage and
        /// bNeedG1Continuity are met by the arcs' ends lying on the rails and meeting the offset
        /// directions at right angles); optNewRailCrvs receives the surface's two rail boundaries.
        /// </summary>
        public static void CreateCircularFilletFromCurves(IwBSplineCurve rCenterLine, IwBSplineCurve rRail1Curve, IwBSplineCurve rRail2Curve,
            double dApproximationTol, int lRailUsage, bool bNeedG1Continuity, bool bApproximateArcs, bool bComplement, bool bMirror,
            double dTolPercentRadius, out IwBSplineSurface rpFilletSurface, List<IwBSplineCurve> optNewRailCrvs = null)
        {
            rpFilletSurface = null;
            IwExtent1d vInterval = rRail1Curve.NaturalInterval;
            var stations = new List<double>();
            var knots = new List<double>();
            rRail1Curve.GetKnots(knots);
            foreach (double k in knots)
            {
                if (vInterval.ContainsValue(k, 1.0e-12) && (stations.Count == 0 || k - stations[stations.Count - 1] > 1.0e-12 * (1.0 + Math.Abs(k))))
                {
                    stations.Add(k);
                }
            }
            if (stations.Count < 2)
            {
                stations.Clear();
                stations.Add(vInterval.Min);
                stations.Add(vInterval.Max);
            }

            // One arc shape for all stations: the widest angle decides the number of pieces.
            double dMaxAngle = 0.0;
            double dMinRadius = double.MaxValue;
            for (int k = 0; k <= 8; k++)
            {
                ArcStation(rCenterLine, rRail1Curve, rRail2Curve, vInterval.Evaluate(k / 8.0), bMirror, out _, out _, out _, out double dAngle, out double dRadius);
                dMaxAngle = Math.Max(dMaxAngle, bComplement ? 2.0 * Math.PI - dAngle : dAngle);
                dMinRadius = Math.Min(dMinRadius, dRadius);
            }
            int lPieces = bComplement || dMaxAngle > IwMath.DegreesToRadians(150.0) ? 2 : 1;
            if (dMaxAngle > IwMath.DegreesToRadians(300.0))
            {
                lPieces = 3;
            }
            double dTol = dApproximationTol;
            if (dTolPercentRadius > 0.0 && dMinRadius < double.MaxValue)
            {
                dTol = Math.Min(dTol, 0.01 * dTolPercentRadius * dMinRadius);
            }
            dTol = Math.Max(dTol, 1.0e-10);

            for (int lPass = 0; lPass < 12; lPass++)
            {
                var rows = new List<IwVector3d[]>(stations.Count);
                var weights = new List<double[]>(stations.Count);
                foreach (double t in stations)
                {
                    ArcControlPoints(rCenterLine, rRail1Curve, rRail2Curve, t, bComplement, bMirror, bApproximateArcs, lPieces,
                        out IwVector3d[] cps, out double[] ws);
                    rows.Add(cps);
                    weights.Add(ws);
                }
                rpFilletSurface = HermiteSkin(stations, rows, weights, bApproximateArcs ? 3 : 2, lPieces);

                // Check the middle of each span against the true arc there.
                var added = new List<double>();
                for (int k = 1; k < stations.Count; k++)
                {
                    double tMid = 0.5 * (stations[k - 1] + stations[k]);
                    ArcStation(rCenterLine, rRail1Curve, rRail2Curve, tMid, bMirror, out IwVector3d c, out IwVector3d p1, out IwVector3d p2, out double dAngle, out double dRadius);
                    double dWorst = 0.0;
                    for (int q = 1; q < 4; q++)
                    {
                        rpFilletSurface.EvaluatePoint(new IwVector2d(tMid, q / 4.0), out IwVector3d s);
                        double dOff = Math.Abs(s.DistanceBetween(c) - dRadius);
                        dWorst = Math.Max(dWorst, dOff);
                    }
                    if (dWorst > dTol && stations[k] - stations[k - 1] > 1.0e-9 * (1.0 + vInterval.Length))
                    {
                        added.Add(tMid);
                    }
                }
                if (added.Count == 0 || stations.Count > 2000)
                {
                    break;
                }
                stations.AddRange(added);
                stations.Sort();
            }

            if (optNewRailCrvs != null && rpFilletSurface != null)
            {
                IwExtent2d vDomain = rpFilletSurface.NaturalUVDomain;
                foreach (double v in new[] { vDomain.Min.y, vDomain.Max.y })
                {
                    rpFilletSurface.CreateIsoParametricCurve(IwSrfParamType.VDirection, v, 1.0e-10, out IwCurve pRail);
                    optNewRailCrvs.Add(pRail as IwBSplineCurve ?? pRail.GetNURBS(false));
                }
            }
        }

        /// <summary>
        /// The arc at t: its centre (mirrored through the chord when asked), the rail points, the
        /// short angle between them and the radius (of rail 1's point).
        /// </summary>
        private static void ArcStation(IwBSplineCurve pCenter, IwBSplineCurve pRail1, IwBSplineCurve pRail2, double t, bool bMirror,
            out IwVector3d c, out IwVector3d p1, out IwVector3d p2, out double dAngle, out double dRadius)
        {
            pCenter.EvaluatePoint(t, out c);
            pRail1.EvaluatePoint(t, out p1);
            pRail2.EvaluatePoint(t, out p2);
            if (bMirror)
            {
                c = p1 + p2 - c;
            }
            dRadius = p1.DistanceBetween(c);
            IwVector3d a = p1 - c;
            IwVector3d b = p2 - c;
            dAngle = a.IsZeroVector() || b.IsZeroVector() ? 0.0 : a.AngleBetweenInRadians(b);
        }

        /// <summary>
        /// The control points and weights across the fillet at t: lPieces rational quadratic
        /// arc pieces (2 lPieces + 1 points) from rail 1 to rail 2, or cubic Bezier pieces
        /// (3 lPieces + 1 points, weights 1) when the arcs are approximated.
        /// </summary>
        private static void ArcControlPoints(IwBSplineCurve pCenter, IwBSplineCurve pRail1, IwBSplineCurve pRail2, double t,
            bool bComplement, bool bMirror, bool bApproximate, int lPieces, out IwVector3d[] rCps, out double[] rWeights)
        {
            ArcStation(pCenter, pRail1, pRail2, t, bMirror, out IwVector3d c, out IwVector3d p1, out IwVector3d p2, out double dAngle, out _);
            IwVector3d a = p1 - c;
            IwVector3d b = p2 - c;
            double r1 = a.Length();
            double r2 = b.Length();
            IwVector3d vNormal = a.CrossProduct(b);
            if (vNormal.Length() < 1.0e-14 * Math.Max(1.0, r1 * r2))
            {
                // Degenerate section (the rails meet the centre or each other): a straight section.
                a.MakeUnitOrthoVectors(null, out _, out vNormal, out _);
            }
            vNormal = vNormal.Unit();
            double dSweep = bComplement ? dAngle - 2.0 * Math.PI : dAngle;
            int lPerPiece = bApproximate ? 3 : 2;
            rCps = new IwVector3d[lPerPiece * lPieces + 1];
            rWeights = new double[rCps.Length];
            IwVector3d vX = r1 > 0.0 ? a * (1.0 / r1) : IwVector3d.UnitX;
            IwVector3d vY = vNormal.CrossProduct(vX);
            for (int i = 0; i < lPieces; i++)
            {
                double f0 = (double)i / lPieces;
                double f1 = (double)(i + 1) / lPieces;
                double th0 = dSweep * f0;
                double th1 = dSweep * f1;
                // The radius changes linearly from rail 1's to rail 2's over the sweep.
                double rr0 = r1 + (r2 - r1) * f0;
                double rr1 = r1 + (r2 - r1) * f1;
                IwVector3d q0 = c + (vX * Math.Cos(th0) + vY * Math.Sin(th0)) * rr0;
                IwVector3d q1 = c + (vX * Math.Cos(th1) + vY * Math.Sin(th1)) * rr1;
                if (i == lPieces - 1)
                {
                    q1 = p2;
                }
                if (i == 0)
                {
                    q0 = p1;
                }
                IwVector3d d0 = (vY * Math.Cos(th0) - vX * Math.Sin(th0)) * Math.Sign(dSweep == 0.0 ? 1.0 : dSweep);
                IwVector3d d1 = (vY * Math.Cos(th1) - vX * Math.Sin(th1)) * Math.Sign(dSweep == 0.0 ? 1.0 : dSweep);
                double dHalf = 0.5 * Math.Abs(th1 - th0);
                int o = i * lPerPiece;
                rCps[o] = q0;
                rWeights[o] = 1.0;
                if (bApproximate)
                {
                    double k = 4.0 / 3.0 * Math.Tan(0.5 * dHalf);
                    rCps[o + 1] = q0 + d0 * (k * rr0);
                    rCps[o + 2] = q1 - d1 * (k * rr1);
                    rWeights[o + 1] = 1.0;
                    rWeights[o + 2] = 1.0;
                }
                else
                {
                    // The tangents' meeting point, weighted cos(half angle).
                    double dTan = Math.Tan(dHalf);
                    rCps[o + 1] = 0.5 * ((q0 + d0 * (rr0 * dTan)) + (q1 - d1 * (rr1 * dTan)));
                    rWeights[o + 1] = Math.Cos(dHalf);
                }
                rCps[o + lPerPiece] = q1;
                rWeights[o + lPerPiece] = 1.0;
            }
        }

        /// <summary>
        /// The rational surface whose rows (in v) are given at the stations (in u): the
        /// homogeneous control points of each row index follow a C1 cubic Hermite curve through
        /// the stations (slopes from the neighbouring stations), as Bezier pieces in u; v is made
        /// of lPieces Bezier pieces of degree lVDegree over [0, 1].
        /// </summary>
        internal static IwBSplineSurface HermiteSkin(List<double> stations, List<IwVector3d[]> rows, List<double[]> weights, int lVDegree, int lPieces)
        {
            int n = stations.Count;
            int lRow = rows[0].Length;
            int lU = 3 * (n - 1) + 1;
            var cps = new IwVector3d[lU, lRow];
            var ws = new double[lU, lRow];
            for (int j = 0; j < lRow; j++)
            {
                var h = new IwVector3d[n];
                var w = new double[n];
                for (int k = 0; k < n; k++)
                {
                    w[k] = weights[k][j];
                    h[k] = rows[k][j] * w[k];
                }
                for (int k = 0; k < n - 1; k++)
                {
                    double dt = stations[k + 1] - stations[k];
                    SlopeAt(stations, h, w, k, out IwVector3d dh0, out double dw0);
                    SlopeAt(stations, h, w, k + 1, out IwVector3d dh1, out double dw1);
                    var hs = new[] { h[k], h[k] + dh0 * (dt / 3.0), h[k + 1] - dh1 * (dt / 3.0), h[k + 1] };
                    var wss = new[] { w[k], w[k] + dw0 * (dt / 3.0), w[k + 1] - dw1 * (dt / 3.0), w[k + 1] };
                    for (int q = 0; q < 4; q++)
                    {
                        double wq = Math.Max(wss[q], 1.0e-12);
                        cps[3 * k + q, j] = hs[q] * (1.0 / wq);
                        ws[3 * k + q, j] = wq;
                    }
                }
            }
            var uMults = new List<int>();
            for (int k = 0; k < n; k++)
            {
                uMults.Add(k == 0 || k == n - 1 ? 4 : 3);
            }
            var vKnots = new List<double>();
            var vMults = new List<int>();
            for (int i = 0; i <= lPieces; i++)
            {
                vKnots.Add((double)i / lPieces);
                vMults.Add(i == 0 || i == lPieces ? lVDegree + 1 : lVDegree);
            }
            IwBSplineSurface.CreateCanonical(3, lVDegree, cps, uMults, vMults, stations, vKnots, IwKnotType.UnspecifiedKnots, ws, null,
                out IwBSplineSurface pSurface, false);
            return pSurface;
        }

        /// <summary>
        /// The slope of the homogeneous row at station k: the weighted mean of the neighbouring
        /// chords (one-sided at the ends).
        /// </summary>
        private static void SlopeAt(List<double> t, IwVector3d[] h, double[] w, int k, out IwVector3d dh, out double dw)
        {
            int n = t.Count;
            if (n < 2)
            {
                dh = IwVector3d.Zero;
                dw = 0.0;
                return;
            }
            if (k == 0 || k == n - 1)
            {
                int a = k == 0 ? 0 : n - 2;
                double d = t[a + 1] - t[a];
                dh = (h[a + 1] - h[a]) * (1.0 / d);
                dw = (w[a + 1] - w[a]) / d;
                return;
            }
            double d0 = t[k] - t[k - 1];
            double d1 = t[k + 1] - t[k];
            IwVector3d s0 = (h[k] - h[k - 1]) * (1.0 / d0);
            IwVector3d s1 = (h[k + 1] - h[k]) * (1.0 / d1);
            dh = (s0 * d1 + s1 * d0) * (1.0 / (d0 + d1));
            dw = ((w[k] - w[k - 1]) / d0 * d1 + (w[k + 1] - w[k]) / d1 * d0) / (d0 + d1);
        }

        #endregion

        #region Rail sweeps and stepping

        /// <summary>
        /// The corner blend swept along the left and right rails: at each rail step the section
        /// is the bottom profile's shape morphed into the top profile's (each shape taken in the
        /// frame of its chord and bulge), placed on the chord between the rails' points and
        /// scaled by its length; the sections (interpolated with the given degree, 3 when out of
        /// range) are skinned. bSyncronizeRails takes the rails' points at equal fractions of
        /// their arc length instead of their parameters; dScale swells the interior sections'
        /// bulge (1 keeps the morph). u runs along the rails, v across from the left rail.
        /// </summary>
        public void CreateRailSweepCornerBlend(bool bSyncronizeRails, int lBlendDegree, double dScale, out IwBSplineSurface rpBlendSurface)
        {
            SweepProfilesAlongRails(true, false, bSyncronizeRails, lBlendDegree, dScale);
            SkinProfiles(out rpBlendSurface);
        }

        /// <summary>
        /// Profiles of a tangent-oriented sweep: the bottom profile's shape carried along the
        /// rails on their chords (turned with the bottom section's surface normal when
        /// bAdjustNormal), without morphing to the top.
        /// </summary>
        public void CreateOrientedSweepProfileCurves(bool bAdjustNormal)
        {
            SweepProfilesAlongRails(false, bAdjustNormal, false, 3, 1.0);
        }

        /// <summary>
        /// Profiles at iso steps of the left rail's surface: stations where the rail's UV curve
        /// crosses equally spaced values of the surface parameter across it (the rail's own
        /// steps when it has no UV curve), then the profiles there (BuildProfilesAtStations).
        /// </summary>
        public void CreateIsoSteppingProfileCurves()
        {
            int lSteps = Math.Max(2, m_lNumberRailSteps);
            var stations = new List<double>();
            IwCurve pUV = m_pLeftRail.GetUVAsCurve();
            if (pUV == null)
            {
                for (int k = 0; k <= lSteps; k++)
                {
                    stations.Add((double)k / lSteps);
                }
            }
            else
            {
                // Sample the rail's UV coordinate along it and invert it at equal steps.
                const int lSamples = 200;
                var ts = new List<double>(lSamples + 1);
                var vs = new List<double>(lSamples + 1);
                for (int k = 0; k <= lSamples; k++)
                {
                    double t = (double)k / lSamples;
                    m_pLeftRail.EvaluateUV(t, 0, out IwVector3d uv, new List<IwVector3d>());
                    ts.Add(t);
                    vs.Add(m_pLeftRail.m_eSurfParam == IwSrfParamType.UDirection ? uv.y : uv.x);
                }
                double v0 = vs[0];
                double v1 = vs[lSamples];
                stations.Add(0.0);
                for (int k = 1; k < lSteps; k++)
                {
                    double vk = v0 + (v1 - v0) * k / lSteps;
                    for (int s = 1; s <= lSamples; s++)
                    {
                        if ((vs[s - 1] - vk) * (vs[s] - vk) <= 0.0 && vs[s] != vs[s - 1])
                        {
                            double f = (vk - vs[s - 1]) / (vs[s] - vs[s - 1]);
                            double t = ts[s - 1] + f * (ts[s] - ts[s - 1]);
                            if (t > stations[stations.Count - 1])
                            {
                                stations.Add(t);
                            }
                            break;
                        }
                    }
                }
                stations.Add(1.0);
            }
            BuildProfilesAtStations(stations);
        }

        /// <summary>
        /// Profiles at the knots of the left and right rails (normalized, merged), then the
        /// profiles there (BuildProfilesAtStations).
        /// </summary>
        public void CreateKnotsSteppingProfileCurves()
        {
            var stations = new List<double> { 0.0, 1.0 };
            foreach (IwBlendSection pRail in new[] { m_pLeftRail, m_pRightRail })
            {
                IwBSplineCurve pCurve = pRail.Curve3D;
                if (pCurve == null)
                {
                    continue;
                }
                var knots = new List<double>();
                pCurve.GetKnots(knots);
                IwExtent1d vInterval = pCurve.NaturalInterval;
                foreach (double k in knots)
                {
                    double s = vInterval.GetNormalizedParameter(k);
                    if (pRail.m_eOrientation == IwOrientationType.OppositeOrientation)
                    {
                        s = 1.0 - s;
                    }
                    if (s > 1.0e-9 && s < 1.0 - 1.0e-9)
                    {
                        stations.Add(s);
                    }
                }
            }
            stations.Sort();
            for (int k = stations.Count - 1; k > 0; k--)
            {
                if (stations[k] - stations[k - 1] < 1.0e-9)
                {
                    stations.RemoveAt(k);
                }
            }
            BuildProfilesAtStations(stations);
        }

        /// <summary>
        /// Profiles at the given rail stations (normalized): the first and last are the bottom
        /// and top profiles fitted to the tolerance, the others interpolate the rails' points
        /// with their cross constraints (tangents, and higher derivatives of G2/G3 rails). The
        /// cross curves are the rails through the stations' points with the rails' tangents.
        /// </summary>
        private void BuildProfilesAtStations(List<double> stations)
        {
            m_vProfiles.Clear();
            m_vCrossCurves.Clear();
            ApproximateBoundaryCurves(m_pBottomProfile, m_pTopProfile, Math.Max(1, m_lNumberProfileSteps), out IwBSplineCurve pBottom,
                out IwBSplineCurve pTop);
            m_vProfiles.Add(pBottom);
            for (int k = 1; k < stations.Count - 1; k++)
            {
                var points = new List<IwVector3d>();
                var tangents = new List<IwVector3d>();
                var derivs = new List<IwVector3d>();
                m_pLeftRail.ComputeCrossConstraints(stations[k], m_bUseCrossCurveDerivs, points, tangents, derivs, m_pRightRail, false);
                m_pRightRail.ComputeCrossConstraints(stations[k], m_bUseCrossCurveDerivs, points, tangents, derivs, m_pLeftRail, true);
                int lDegree = derivs.Count == 2 ? 5 : derivs.Count == 4 ? 7 : 3;
                if (derivs.Count == 4)
                {
                    (derivs[1], derivs[2]) = (derivs[2], derivs[1]);
                }
                IwBSplineCurve.CreateInterpolatingCurve(IwCurveParameterizationType.Uniform, 3, lDegree, points, tangents,
                    lDegree > 3 ? derivs : null, out IwBSplineCurve pProfile);
                m_vProfiles.Add(pProfile);
            }
            m_vProfiles.Add(pTop);

            foreach (IwBlendSection pRail in new[] { m_pLeftRail, m_pRightRail })
            {
                var railPoints = new List<IwVector3d>(stations.Count);
                foreach (double s in stations)
                {
                    pRail.Evaluate(s, 0, out IwVector3d p, null, null);
                    railPoints.Add(p);
                }
                var ends = new List<IwVector3d>();
                pRail.Evaluate(0.0, 1, out _, ends, null);
                IwVector3d vStartTangent = ends[0];
                pRail.Evaluate(1.0, 1, out _, ends, null);
                IwBSplineCurve.CreateInterpolatingCurve(IwCurveParameterizationType.Uniform, 3, 3, railPoints, stations,
                    new List<IwVector3d> { vStartTangent, ends[0] }, null, out IwBSplineCurve pCross);
                m_vCrossCurves.Add(pCross);
            }
        }

        /// <summary>
        /// Fills the profiles of a sweep along the rails (see CreateRailSweepCornerBlend) and the
        /// rails as cross curves.
        /// </summary>
        private void SweepProfilesAlongRails(bool bMorphToTop, bool bAdjustNormal, bool bSyncronizeRails, int lDegree, double dScale)
        {
            m_vProfiles.Clear();
            m_vCrossCurves.Clear();
            int lSteps = Math.Max(2, m_lNumberRailSteps);
            int lSamples = Math.Max(4, 2 * Math.Max(2, m_lNumberProfileSteps));
            if (lDegree < 2 || lDegree > 7)
            {
                lDegree = 3;
            }
            // More samples and steps until the sections and rails are met within a tenth of the
            // tolerance by their interpolations.
            double dFitTol = m_d3DTolerance / 10.0;
            bool bTopShape = bMorphToTop && !m_pTopProfile.Curve3D.IsDegenerate();
            while (lSamples < 256 && (!SamplesFit(m_pBottomProfile, lSamples, lDegree, dFitTol) ||
                                      (bTopShape && !SamplesFit(m_pTopProfile, lSamples, lDegree, dFitTol))))
            {
                lSamples *= 2;
            }
            while (lSteps < 256 && (!SamplesFit(m_pLeftRail, lSteps, 3, dFitTol) || !SamplesFit(m_pRightRail, lSteps, 3, dFitTol)))
            {
                lSteps *= 2;
            }
            ProfileShape(m_pBottomProfile, lSamples, out List<IwVector3d> bottomShape, out IwVector3d vBottomNormal);
            List<IwVector3d> topShape = bottomShape;
            IwVector3d vTopNormal = vBottomNormal;
            if (bTopShape)
            {
                ProfileShape(m_pTopProfile, lSamples, out topShape, out vTopNormal);
            }

            // One parameterization for every profile (the mean of the two shapes' normalized chord
            // lengths), so the profiles share their knots and skin without knot merging.
            var profileParameters = new List<double>(lSamples + 1) { 0.0 };
            double dBottomLength = 0.0, dTopLength = 0.0;
            for (int q = 1; q <= lSamples; q++)
            {
                dBottomLength += bottomShape[q].DistanceBetween(bottomShape[q - 1]);
                dTopLength += topShape[q].DistanceBetween(topShape[q - 1]);
            }
            double dBottomSoFar = 0.0, dTopSoFar = 0.0;
            for (int q = 1; q <= lSamples; q++)
            {
                dBottomSoFar += bottomShape[q].DistanceBetween(bottomShape[q - 1]);
                dTopSoFar += topShape[q].DistanceBetween(topShape[q - 1]);
                double dBottom = dBottomLength > 0.0 ? dBottomSoFar / dBottomLength : (double)q / lSamples;
                double dTop = dTopLength > 0.0 ? dTopSoFar / dTopLength : (double)q / lSamples;
                profileParameters.Add(0.5 * (dBottom + dTop));
            }

            var leftStations = RailStations(m_pLeftRail, lSteps, bSyncronizeRails);
            var rightStations = RailStations(m_pRightRail, lSteps, bSyncronizeRails);
            var leftPoints = new List<IwVector3d>();
            var rightPoints = new List<IwVector3d>();
            for (int k = 0; k <= lSteps; k++)
            {
                double s = (double)k / lSteps;
                m_pLeftRail.Evaluate(leftStations[k], 0, out IwVector3d pL, null, null);
                m_pRightRail.Evaluate(rightStations[k], 0, out IwVector3d pR, null, null);
                leftPoints.Add(pL);
                rightPoints.Add(pR);
                IwVector3d vChord = pR - pL;
                double dChord = vChord.Length();
                IwVector3d vX = dChord > 0.0 ? vChord * (1.0 / dChord) : IwVector3d.UnitX;
                // Morphing, the section's plane turns from the bottom section's to the top's.
                IwVector3d vNormal = bMorphToTop ? vBottomNormal * (1.0 - s) + vTopNormal * s : vBottomNormal;
                if (vNormal.Length() < 1.0e-6)
                {
                    vNormal = vBottomNormal;
                }
                if (bAdjustNormal && m_pBottomProfile.Surface != null)
                {
                    var cross = new List<IwVector3d>();
                    m_pLeftRail.CrossDerivatives(leftStations[k], cross);
                    if (cross.Count > 0)
                    {
                        vNormal = vX.CrossProduct(cross[0]);
                    }
                }
                IwVector3d vY = vNormal.CrossProduct(vX);
                if (vY.IsZeroVector())
                {
                    vX.MakeUnitOrthoVectors(null, out _, out vY, out _);
                }
                vY = vY.Unit();
                IwVector3d vZ = vX.CrossProduct(vY);
                double dSwell = 1.0 + (dScale - 1.0) * 4.0 * s * (1.0 - s);
                double dMorph = bMorphToTop ? s : 0.0;
                var points = new List<IwVector3d>(lSamples + 1);
                for (int q = 0; q <= lSamples; q++)
                {
                    IwVector3d shape = bottomShape[q] * (1.0 - dMorph) + topShape[q] * dMorph;
                    points.Add(pL + vX * (shape.x * dChord) + vY * (shape.y * dChord * dSwell) + vZ * (shape.z * dChord * dSwell));
                }
                points[0] = pL;
                points[lSamples] = pR;
                IwBSplineCurve.InterpolatePoints(points, profileParameters, lDegree, null, null, false, IwCurveParameterizationType.ChordLength,
                    out IwBSplineCurve pProfile);
                IwAssert.NotNull(pProfile);
                m_vProfiles.Add(pProfile);
            }
            IwBSplineCurve.InterpolatePoints(leftPoints, null, 3, null, null, false, IwCurveParameterizationType.ChordLength, out IwBSplineCurve pLeft);
            IwBSplineCurve.InterpolatePoints(rightPoints, null, 3, null, null, false, IwCurveParameterizationType.ChordLength, out IwBSplineCurve pRight);
            m_vCrossCurves.Add(pLeft);
            m_vCrossCurves.Add(pRight);
        }

        /// <summary>
        /// Whether the curve of degree lDegree through the section's points at lSamples equal
        /// parameter steps (chord-length parameters) passes within the tolerance of the section's
        /// points halfway between them. A section shrunk to a point always fits.
        /// </summary>
        private static bool SamplesFit(IwBlendSection pSection, int lSamples, int lDegree, double dTolerance)
        {
            if (pSection.Curve3D == null || pSection.Curve3D.IsDegenerate())
            {
                return true;
            }
            var points = new List<IwVector3d>(lSamples + 1);
            for (int q = 0; q <= lSamples; q++)
            {
                pSection.Evaluate((double)q / lSamples, 0, out IwVector3d p, null, null);
                points.Add(p);
            }
            IwBSplineCurve.InterpolatePoints(points, null, lDegree, null, null, false, IwCurveParameterizationType.ChordLength,
                out IwBSplineCurve pCurve);
            if (pCurve == null)
            {
                return false;
            }
            for (int q = 0; q < lSamples; q++)
            {
                pSection.Evaluate((q + 0.5) / lSamples, 0, out IwVector3d p, null, null);
                pCurve.DropPoint(p, 10.0 * dTolerance, out bool bFound, out _, out double dDistance);
                if (!bFound || dDistance > dTolerance)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The section's shape in the frame of its chord: samples (0..lSamples) as (along the
        /// chord, across in the bulge direction, out of the section's plane), all divided by the
        /// chord length; the plane's normal is returned.
        /// </summary>
        private static void ProfileShape(IwBlendSection pSection, int lSamples, out List<IwVector3d> rShape, out IwVector3d rNormal)
        {
            rShape = new List<IwVector3d>(lSamples + 1);
            var points = new List<IwVector3d>(lSamples + 1);
            for (int q = 0; q <= lSamples; q++)
            {
                pSection.Evaluate((double)q / lSamples, 0, out IwVector3d p, null, null);
                points.Add(p);
            }
            IwVector3d p0 = points[0];
            IwVector3d vChord = points[lSamples] - p0;
            double dChord = vChord.Length();
            IwVector3d vX = dChord > 0.0 ? vChord * (1.0 / dChord) : IwVector3d.UnitX;
            IwVector3d vBulge = IwVector3d.Zero;
            foreach (IwVector3d p in points)
            {
                IwVector3d d = p - p0;
                d = d - vX * d.Dot(vX);
                if (d.Length() > vBulge.Length())
                {
                    vBulge = d;
                }
            }
            IwVector3d vY;
            if (vBulge.Length() < 1.0e-12 * Math.Max(1.0, dChord))
            {
                vX.MakeUnitOrthoVectors(null, out _, out vY, out _);
            }
            else
            {
                vY = vBulge.Unit();
            }
            rNormal = vX.CrossProduct(vY);
            double dScale = dChord > 0.0 ? 1.0 / dChord : 1.0;
            foreach (IwVector3d p in points)
            {
                IwVector3d d = p - p0;
                rShape.Add(new IwVector3d(d.Dot(vX) * dScale, d.Dot(vY) * dScale, d.Dot(rNormal) * dScale));
            }
        }

        /// <summary>
        /// The rail's normalized parameters at the steps: equal parameter steps, or equal arc
        /// length steps (sampled) when synchronizing.
        /// </summary>
        private static List<double> RailStations(IwBlendSection pRail, int lSteps, bool bByArcLength)
        {
            var stations = new List<double>(lSteps + 1);
            if (!bByArcLength)
            {
                for (int k = 0; k <= lSteps; k++)
                {
                    stations.Add((double)k / lSteps);
                }
                return stations;
            }
            const int lSamples = 256;
            var lengths = new double[lSamples + 1];
            pRail.Evaluate(0.0, 0, out IwVector3d prev, null, null);
            for (int q = 1; q <= lSamples; q++)
            {
                pRail.Evaluate((double)q / lSamples, 0, out IwVector3d p, null, null);
                lengths[q] = lengths[q - 1] + p.DistanceBetween(prev);
                prev = p;
            }
            double dTotal = lengths[lSamples];
            int s = 1;
            for (int k = 0; k <= lSteps; k++)
            {
                double dWanted = dTotal * k / lSteps;
                while (s < lSamples && lengths[s] < dWanted)
                {
                    s++;
                }
                double dSpan = lengths[s] - lengths[s - 1];
                double f = dSpan > 0.0 ? (dWanted - lengths[s - 1]) / dSpan : 0.0;
                stations.Add(Math.Min(1.0, Math.Max(0.0, (s - 1 + f) / lSamples)));
            }
            return stations;
        }

        /// <summary>
        /// Skins the profiles into the surface, with u along the rails (the profiles run in v).
        /// </summary>
        private void SkinProfiles(out IwBSplineSurface rpSurface)
        {
            IwBSplineCurve.SyncronizeKnotsOfCurves(m_vProfiles, 1e-08, 0.0);
            var spare = new IwBSplineSurface[2];
            IwBSplineSurface.CreateSkinnedSurface(m_vProfiles, true, IwSrfParamType.VDirection, 0.0, null, null, false, null, spare,
                out rpSurface, null);
            if (rpSurface == null)
            {
                return;
            }
            // The left rail must be the v-minimum boundary: swap when the profiles came out in u.
            IwExtent2d vDomain = rpSurface.NaturalUVDomain;
            m_vProfiles[0].EvaluatePoint(m_vProfiles[0].NaturalInterval.Evaluate(0.5), out IwVector3d vBottomMid);
            rpSurface.EvaluatePoint(new IwVector2d(vDomain.Min.x, vDomain.Mid.y), out IwVector3d vAtUMin);
            rpSurface.EvaluatePoint(new IwVector2d(vDomain.Mid.x, vDomain.Min.y), out IwVector3d vAtVMin);
            if (vAtVMin.DistanceBetween(vBottomMid) < vAtUMin.DistanceBetween(vBottomMid))
            {
                rpSurface.SwapUV();
            }
        }

        /// <summary>
        /// Snaps the control points of the blend's first and last u rows (the bottom and top
        /// profiles' rows) that lie within the tolerance of their profile onto it, so that knot
        /// insertion's round-off does not open the boundaries before their continuity is matched.
        /// </summary>
        public void my_fix_control_points_alignment(IwBSplineSurface pSurface, double dTolerance)
        {
            IwNurbsSurface pNurb = pSurface.NurbPointer;
            int nU = pNurb.NumUCtrlPts;
            int nV = pNurb.NumVCtrlPts;
            IwBSplineCurve[] aProfiles = { m_pBottomProfile.Curve3D, m_pTopProfile.Curve3D };
            int[] aRows = { 0, nU - 1 };
            for (int r = 0; r < 2; r++)
            {
                IwBSplineCurve pProfile = aProfiles[r];
                if (pProfile == null)
                {
                    continue;
                }
                for (int j = 0; j < nV; j++)
                {
                    IwVector3d p = pNurb.m_controlPoints[aRows[r], j];
                    pProfile.DropPoint(pProfile.NaturalInterval, p, null, dTolerance, null, out bool bFound, out double t, out double dDistance);
                    if (bFound && dDistance <= dTolerance)
                    {
                        pProfile.EvaluatePoint(t, out IwVector3d q);
                        pNurb.m_controlPoints[aRows[r], j] = q;
                    }
                }
            }
        }

        #endregion

        #region Coons, orientation, step-off

        /// <summary>
        /// The Coons patch of the four boundaries at (u, v) in [0, 1]² (u along the profiles,
        /// v along the rails): the ruled blends of both boundary pairs less the bilinear corner
        /// patch, with linear blending functions, or the smoother cubic ones (3t² - 2t³) when
        /// bCubicBlending.
        /// </summary>
        public void EvaluateCoons(IwVector2d crUV, bool bCubicBlending, out IwVector3d rPoint)
        {
            double u = crUV.x;
            double v = crUV.y;
            double fu = bCubicBlending ? u * u * (3.0 - 2.0 * u) : u;
            double fv = bCubicBlending ? v * v * (3.0 - 2.0 * v) : v;
            m_pBottomProfile.Evaluate(u, 0, out IwVector3d b, null, null);
            m_pTopProfile.Evaluate(u, 0, out IwVector3d t, null, null);
            m_pLeftRail.Evaluate(v, 0, out IwVector3d l, null, null);
            m_pRightRail.Evaluate(v, 0, out IwVector3d r, null, null);
            m_pBottomProfile.Evaluate(0.0, 0, out IwVector3d b0, null, null);
            m_pBottomProfile.Evaluate(1.0, 0, out IwVector3d b1, null, null);
            m_pTopProfile.Evaluate(0.0, 0, out IwVector3d t0, null, null);
            m_pTopProfile.Evaluate(1.0, 0, out IwVector3d t1, null, null);
            IwVector3d ruledV = b * (1.0 - fv) + t * fv;
            IwVector3d ruledU = l * (1.0 - fu) + r * fu;
            IwVector3d bilinear = b0 * ((1.0 - fu) * (1.0 - fv)) + b1 * (fu * (1.0 - fv)) + t0 * ((1.0 - fu) * fv) + t1 * (fu * fv);
            rPoint = ruledV + ruledU - bilinear;
        }

        /// <summary>
        /// Orients the sections alike: each section is reversed when its ends lie nearer the
        /// previous section's opposite ends; with bOrientTangents the sections' cross tangents
        /// are also turned to point to the next section (the last to point away from the one
        /// before).
        /// </summary>
        public void AutoOrientCurves(List<IwBlendSection> crBlendSections, bool bOrientTangents)
        {
            for (int i = 1; i < crBlendSections.Count; i++)
            {
                OrientLike(crBlendSections[i - 1], crBlendSections[i]);
            }
            if (!bOrientTangents)
            {
                return;
            }
            for (int i = 0; i < crBlendSections.Count; i++)
            {
                IwBlendSection pSection = crBlendSections[i];
                var cross = new List<IwVector3d>();
                pSection.CrossDerivatives(0.5, cross);
                if (cross.Count == 0)
                {
                    continue;
                }
                pSection.Evaluate(0.5, 0, out IwVector3d p, null, null);
                IwBlendSection pOther = i + 1 < crBlendSections.Count ? crBlendSections[i + 1] : i > 0 ? crBlendSections[i - 1] : null;
                if (pOther == null)
                {
                    continue;
                }
                pOther.Evaluate(0.5, 0, out IwVector3d q, null, null);
                IwVector3d vWanted = i + 1 < crBlendSections.Count ? q - p : p - q;
                if (cross[0].Dot(vWanted) < 0.0)
                {
                    pSection.m_bFlipSurfaceTangentDirection = !pSection.m_bFlipSurfaceTangentDirection;
                }
            }
        }

        /// <summary>
        /// Reverses the second section when its start lies nearer the first's end (and its end
        /// nearer the first's start) than the other way round.
        /// </summary>
        private static void OrientLike(IwBlendSection pFirst, IwBlendSection pSecond)
        {
            pFirst.Evaluate(0.0, 0, out IwVector3d a0, null, null);
            pFirst.Evaluate(1.0, 0, out IwVector3d a1, null, null);
            pSecond.Evaluate(0.0, 0, out IwVector3d b0, null, null);
            pSecond.Evaluate(1.0, 0, out IwVector3d b1, null, null);
            if (a0.DistanceBetween(b1) + a1.DistanceBetween(b0) < a0.DistanceBetween(b0) + a1.DistanceBetween(b1))
            {
                pSecond.m_eOrientation = pSecond.m_eOrientation == IwOrientationType.OppositeOrientation
                    ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation;
            }
        }

        /// <summary>
        /// Aligns the second section with the first (reverses it when it runs against it). With
        /// guide curves, the direction is decided by which guide the sections' starts lie on:
        /// the second section's start must be on the guide nearest the first's start. Without
        /// bKeepFirst (the first pair) the first section is taken as it is as well.
        /// </summary>
        public void AlignTwoSections(IwBlendSection pSection1, bool bKeepFirst, IwBlendSection pSection2, List<IwCurve> crGuideCurves)
        {
            if (crGuideCurves == null || crGuideCurves.Count < 2)
            {
                OrientLike(pSection1, pSection2);
                return;
            }
            pSection1.Evaluate(0.0, 0, out IwVector3d a0, null, null);
            pSection2.Evaluate(0.0, 0, out IwVector3d b0, null, null);
            pSection2.Evaluate(1.0, 0, out IwVector3d b1, null, null);
            IwCurve pGuide = NearestCurve(crGuideCurves, a0);
            if (DistanceToCurve(pGuide, b1) < DistanceToCurve(pGuide, b0))
            {
                pSection2.m_eOrientation = pSection2.m_eOrientation == IwOrientationType.OppositeOrientation
                    ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation;
            }
        }

        private IwCurve NearestCurve(List<IwCurve> curves, IwVector3d crPoint)
        {
            IwCurve pBest = curves[0];
            double dBest = double.MaxValue;
            foreach (IwCurve pCurve in curves)
            {
                double d = DistanceToCurve(pCurve, crPoint);
                if (d < dBest)
                {
                    dBest = d;
                    pBest = pCurve;
                }
            }
            return pBest;
        }

        private double DistanceToCurve(IwCurve pCurve, IwVector3d crPoint)
        {
            pCurve.DropPoint(pCurve.NaturalInterval, crPoint, null, double.MaxValue, null, out bool bFound, out _, out double dDistance);
            return bFound ? dDistance : double.MaxValue;
        }

        /// <summary>
        /// Steps off the given side of the surface into it by the distance: the iso parameter
        /// across that side where the surface lies the distance away (measured at the side's
        /// middle along the iso curve across it) becomes the surface's new side (the surface is
        /// trimmed there), and the section is the new side's iso line on the surface, with the
        /// surface as tangent field (running along u or v as the side does; reversed for the
        /// second surface of a pair).
        /// </summary>
        public static void my_stepoff_n_trim_surface(IwBSplineSurface pSurface, IwSideType eSide, bool bFirstSurface, double dStepOffDist,
            double dTolerance, out IwBlendSection rpSection)
        {
            IwExtent2d vDomain = pSurface.NaturalUVDomain;
            bool bUSide = eSide == IwSideType.UMinSide || eSide == IwSideType.UMaxSide;
            bool bAtMin = eSide == IwSideType.UMinSide || eSide == IwSideType.VMinSide;
            IwExtent1d vAcross = bUSide ? vDomain.GetXInterval() : vDomain.GetYInterval();
            double dMid = bUSide ? vDomain.Mid.y : vDomain.Mid.x;
            double dFrom = bAtMin ? vAcross.Min : vAcross.Max;
            IwVector3d PointAt(double a) => pSurface.EvaluatePoint(bUSide ? new IwVector2d(a, dMid) : new IwVector2d(dMid, a));
            IwVector3d vStart = PointAt(dFrom);

            // March across until the distance is reached, then refine by bisection.
            double dLo = dFrom;
            double dHi = bAtMin ? vAcross.Max : vAcross.Min;
            for (int i = 0; i < 60; i++)
            {
                double dMidParam = 0.5 * (dLo + dHi);
                if (PointAt(dMidParam).DistanceBetween(vStart) < dStepOffDist)
                {
                    dLo = dMidParam;
                }
                else
                {
                    dHi = dMidParam;
                }
                if (Math.Abs(dHi - dLo) < 1.0e-12 * (1.0 + Math.Abs(dLo)))
                {
                    break;
                }
            }
            double dNew = 0.5 * (dLo + dHi);
            IwExtent2d vTrimmed = bUSide
                ? (bAtMin ? new IwExtent2d(new IwVector2d(dNew, vDomain.Min.y), vDomain.Max) : new IwExtent2d(vDomain.Min, new IwVector2d(dNew, vDomain.Max.y)))
                : (bAtMin ? new IwExtent2d(new IwVector2d(vDomain.Min.x, dNew), vDomain.Max) : new IwExtent2d(vDomain.Min, new IwVector2d(vDomain.Max.x, dNew)));
            pSurface.TrimWithDomain(vTrimmed);

            IwVector3d uvA = bUSide ? new IwVector3d(dNew, vTrimmed.Min.y, 0.0) : new IwVector3d(vTrimmed.Min.x, dNew, 0.0);
            IwVector3d uvB = bUSide ? new IwVector3d(dNew, vTrimmed.Max.y, 0.0) : new IwVector3d(vTrimmed.Max.x, dNew, 0.0);
            IwCurve pUV = IwCurve.CreateLineSegment(2, true, uvA, uvB);
            pSurface.LiftCurve(vTrimmed, pUV, pUV.NaturalInterval, dTolerance, out _, out IwCurve p3D, false);
            rpSection = new IwBlendSection(pUV, pSurface, p3D as IwBSplineCurve ?? p3D?.GetNURBS(false),
                bUSide ? IwSrfParamType.VDirection : IwSrfParamType.UDirection, IwCrossBoundaryType.GeometricContinuity1, false);
            if (!bFirstSurface)
            {
                rpSection.m_eOrientation = IwOrientationType.OppositeOrientation;
            }
            // The cross tangent must leave the surface over the new side, away from its inside.
            var cross = new List<IwVector3d>();
            rpSection.CrossDerivatives(0.5, cross);
            IwVector3d vInside = PointAt(0.5 * (dNew + (bAtMin ? vAcross.Max : vAcross.Min))) - PointAt(dNew);
            if (cross.Count > 0 && cross[0].Dot(vInside) > 0.0)
            {
                rpSection.m_bFlipSurfaceTangentDirection = true;
            }
        }

        #endregion
    }
}
