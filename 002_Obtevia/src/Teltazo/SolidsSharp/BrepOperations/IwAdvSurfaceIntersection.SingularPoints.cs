using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public partial class IwAdvSurfaceIntersection
    {
        /// <summary>Number of directions sampled around a singular surface point.</summary>
        private const int SingularRingSamples = 72;

        /// <summary>
        /// The directions of the intersection curves through a point where the first order gives
        /// none (the surface normals are parallel, or a surface is singular there). For a tangent
        /// contact the curves follow the null directions of the difference of both surfaces'
        /// second fundamental forms in the common tangent plane (where their Dupin indicatrices
        /// meet): two directions (four branches, a singularity where two curves cross), one
        /// direction (a tangent curve, both ways), or none (an isolated touching point, or
        /// surfaces agreeing to second order). At a singular point of one surface the branches are
        /// found where the other surface, on a small ring around the point, changes side of the
        /// singular one. The point takes the first branch; the other branches are added to
        /// extraTsectPnts as copies of the point. Without a branch the point's tangent is left zero.
        /// </summary>
        internal override void ComputeSingularityPoint(Span<IwVector2d> uvValues, IwTsectPnt tsectPnt, List<IwTsectPnt> extraTsectPnts)
        {
            IwVector3d n0 = tsectPnt.m_vSurfacePV[0][2, 2];
            IwVector3d n1 = tsectPnt.m_vSurfacePV[1][2, 2];
            bool bRegular0 = !n0.IsZeroVector();
            bool bRegular1 = !n1.IsZeroVector();
            var branches = new List<(IwVector3d Tangent, IwVector2d UV0, IwVector2d UV1)>(4);
            if (bRegular0 && bRegular1)
            {
                tsectPnt.m_ePointType = TangentContactBranches(tsectPnt, branches);
            }
            else
            {
                tsectPnt.m_ePointType = IwIntersectionPointType.IW_IP_SINGULARITY;
                if (bRegular0 || bRegular1)
                {
                    SingularPointBranches(uvValues, tsectPnt, bRegular0 ? 0 : 1, branches);
                }
            }

            tsectPnt.m_v3DCurvePV[1] = IwVector3d.Zero;
            tsectPnt.m_vUVCurvePV[0, 1] = IwVector2d.Zero;
            tsectPnt.m_vUVCurvePV[1, 1] = IwVector2d.Zero;
            for (int k = 0; k < branches.Count; k++)
            {
                IwTsectPnt target = k == 0 ? tsectPnt : new IwTsectPnt(tsectPnt)
                {
                    m_dDeviation = tsectPnt.m_dDeviation,
                    m_dTangentPlaneAngleRad = tsectPnt.m_dTangentPlaneAngleRad,
                    m_dCurveParameter = tsectPnt.m_dCurveParameter,
                };
                target.m_v3DCurvePV[1] = branches[k].Tangent;
                target.m_vUVCurvePV[0, 1] = branches[k].UV0;
                target.m_vUVCurvePV[1, 1] = branches[k].UV1;
                if (k > 0)
                {
                    extraTsectPnts.Add(target);
                }
            }
        }

        /// <summary>
        /// Branch directions at a tangent contact: with e1, e2 spanning the common tangent plane
        /// and Q(d) = II0(d) - s II1(d) (s the sign of n0·n1, so both forms are measured along
        /// n0), Q(x e1 + y e2) = a x² + 2b xy + c y², whose null directions are the branches.
        /// </summary>
        private static IwIntersectionPointType TangentContactBranches(IwTsectPnt tsectPnt,
            List<(IwVector3d Tangent, IwVector2d UV0, IwVector2d UV1)> branches)
        {
            IwVector3d n = tsectPnt.m_vSurfacePV[0][2, 2];
            double s = n.Dot(tsectPnt.m_vSurfacePV[1][2, 2]) < 0.0 ? -1.0 : 1.0;
            IwVector3d su = tsectPnt.m_vSurfacePV[0][1, 0];
            IwVector3d e1 = su - n * su.Dot(n);
            if (e1.IsZeroVector())
            {
                IwVector3d sv = tsectPnt.m_vSurfacePV[0][0, 1];
                e1 = sv - n * sv.Dot(n);
            }
            e1 = e1.Unit();
            IwVector3d e2 = n.CrossProduct(e1).Unit();

            double a = SecondFormDifference(tsectPnt, e1, s);
            double c = SecondFormDifference(tsectPnt, e2, s);
            double b = 0.5 * (SecondFormDifference(tsectPnt, e1 + e2, s) - a - c);
            double dScale = Math.Max(Math.Abs(a), Math.Max(Math.Abs(b), Math.Abs(c)));
            double dCurvatureScale = 1.0 + Math.Abs(SecondForm(tsectPnt, 0, e1)) + Math.Abs(SecondForm(tsectPnt, 0, e2));
            if (dScale <= 1.0e-9 * dCurvatureScale)
            {
                // Same second order in every direction: the surfaces coincide locally.
                return IwIntersectionPointType.IW_IP_COINCIDENCE;
            }
            a /= dScale;
            b /= dScale;
            c /= dScale;
            double dDiscriminant = b * b - a * c;
            const double dEps = 1.0e-8;
            if (dDiscriminant < -dEps)
            {
                return IwIntersectionPointType.IW_IP_TANGENT_POINT;
            }
            var directions = new List<IwVector3d>(2);
            if (dDiscriminant <= dEps)
            {
                directions.Add(Math.Abs(a) >= Math.Abs(c) ? e1 * (-b / a) + e2 : e1 + e2 * (-b / c));
            }
            else
            {
                double dRoot = Math.Sqrt(dDiscriminant);
                if (Math.Abs(a) >= Math.Abs(c))
                {
                    directions.Add(e1 * ((-b + dRoot) / a) + e2);
                    directions.Add(e1 * ((-b - dRoot) / a) + e2);
                }
                else
                {
                    directions.Add(e1 + e2 * ((-b + dRoot) / c));
                    directions.Add(e1 + e2 * ((-b - dRoot) / c));
                }
            }
            foreach (IwVector3d vDirection in directions)
            {
                IwVector3d d = vDirection.Unit();
                branches.Add(RegularBranch(tsectPnt, d));
                branches.Add(RegularBranch(tsectPnt, -d));
            }
            return directions.Count == 1 ? IwIntersectionPointType.IW_IP_TANGENT_CURVE : IwIntersectionPointType.IW_IP_SINGULARITY;
        }

        private static (IwVector3d, IwVector2d, IwVector2d) RegularBranch(IwTsectPnt tsectPnt, IwVector3d d)
        {
            IwVector2d uv0 = default, uv1 = default;
            IwSurface.iwsurf_DropVector(tsectPnt.m_vSurfacePV[0][1, 0], tsectPnt.m_vSurfacePV[0][0, 1], d, ref uv0);
            IwSurface.iwsurf_DropVector(tsectPnt.m_vSurfacePV[1][1, 0], tsectPnt.m_vSurfacePV[1][0, 1], d, ref uv1);
            return (d, uv0, uv1);
        }

        /// <summary>II0(d) - s II1(d) for a tangent vector d.</summary>
        private static double SecondFormDifference(IwTsectPnt tsectPnt, IwVector3d d, double s)
        {
            return SecondForm(tsectPnt, 0, d) - s * SecondForm(tsectPnt, 1, d);
        }

        /// <summary>
        /// The second fundamental form of surface i (along its own unit normal) for the tangent
        /// vector d: L du² + 2M du dv + N dv² with (du, dv) the UV vector giving d.
        /// </summary>
        private static double SecondForm(IwTsectPnt tsectPnt, int i, IwVector3d d)
        {
            IwVector3d[,] pv = tsectPnt.m_vSurfacePV[i];
            IwVector3d normal = pv[2, 2];
            IwVector2d uv = default;
            IwSurface.iwsurf_DropVector(pv[1, 0], pv[0, 1], d, ref uv);
            double l = pv[2, 0].Dot(normal), m = pv[1, 1].Dot(normal), nn = pv[0, 2].Dot(normal);
            return l * uv.x * uv.x + 2.0 * m * uv.x * uv.y + nn * uv.y * uv.y;
        }

        /// <summary>
        /// Branches at a singular point of one surface: on a ring of small radius around the
        /// point on the regular surface, the side of the singular surface (signed distance along
        /// its normal at the nearest point) is sampled; each change of side, refined by bisection,
        /// is a branch, its 3D direction from the point to the ring point and its UV directions
        /// from the UV points of both ring points.
        /// </summary>
        private void SingularPointBranches(Span<IwVector2d> uvValues, IwTsectPnt tsectPnt, int lRegular,
            List<(IwVector3d Tangent, IwVector2d UV0, IwVector2d UV1)> branches)
        {
            int lSingular = 1 - lRegular;
            IwVector3d vCenter = tsectPnt.m_v3DCurvePV[0];
            IwVector3d[,] pv = tsectPnt.m_vSurfacePV[lRegular];
            IwVector3d n = pv[2, 2];
            IwVector3d e1 = (pv[1, 0] - n * pv[1, 0].Dot(n));
            if (e1.IsZeroVector())
            {
                e1 = pv[0, 1] - n * pv[0, 1].Dot(n);
            }
            e1 = e1.Unit();
            IwVector3d e2 = n.CrossProduct(e1).Unit();
            double dRadius = Math.Max(20.0 * m_d3DApproximationTol, 1.0e-9);
            IwVector2d uvRegular = uvValues[lRegular];
            IwVector2d uvSingular = uvValues[lSingular];

            double SideAt(double phi, out IwVector3d rPoint, out IwVector2d rUVRegular, out IwVector2d rUVSingular)
            {
                IwVector3d d = e1 * Math.Cos(phi) + e2 * Math.Sin(phi);
                IwVector2d duv = default;
                IwSurface.iwsurf_DropVector(pv[1, 0], pv[0, 1], d, ref duv);
                IwVector2d uvGuess = uvRegular + dRadius * duv;
                rUVRegular = m_vUVDomain[lRegular].ClampPoint2d(in uvGuess);
                rPoint = m_cpSurface[lRegular].EvaluatePoint(rUVRegular);
                IwSolution sSolution = default;
                m_cpSurface[lSingular].LocalPointSolve(m_vUVDomain[lSingular], IwSolverOperationType.Minimize, rPoint, uvSingular,
                    out bool bFound, ref sSolution);
                rUVSingular = bFound ? new IwVector2d(sSolution.m_vStart[0], sSolution.m_vStart[1]) : uvSingular;
                m_cpSurface[lSingular].EvaluateNormal(rUVSingular, true, true, out IwVector3d vFoot, out IwVector3d vNormal);
                return (rPoint - vFoot).Dot(vNormal);
            }

            double dPrevious = SideAt(0.0, out _, out _, out _);
            for (int k = 1; k <= SingularRingSamples; k++)
            {
                double phi0 = 2.0 * Math.PI * (k - 1) / SingularRingSamples;
                double phi1 = 2.0 * Math.PI * k / SingularRingSamples;
                double dCurrent = SideAt(phi1, out _, out _, out _);
                if ((dPrevious < 0.0) != (dCurrent < 0.0))
                {
                    double lo = phi0, hi = phi1, fLo = dPrevious;
                    for (int it = 0; it < 30; it++)
                    {
                        double mid = 0.5 * (lo + hi);
                        double fMid = SideAt(mid, out _, out _, out _);
                        if ((fMid < 0.0) == (fLo < 0.0))
                        {
                            lo = mid;
                            fLo = fMid;
                        }
                        else
                        {
                            hi = mid;
                        }
                    }
                    SideAt(0.5 * (lo + hi), out IwVector3d vRing, out IwVector2d uvRingRegular, out IwVector2d uvRingSingular);
                    IwVector3d vChord = vRing - vCenter;
                    double dLength = vChord.Length();
                    if (dLength > 0.0)
                    {
                        IwVector2d duvRegular = (uvRingRegular - uvRegular) * (1.0 / dLength);
                        IwVector2d duvSingular = (uvRingSingular - uvSingular) * (1.0 / dLength);
                        IwVector3d vTangent = vChord * (1.0 / dLength);
                        branches.Add(lRegular == 0 ? (vTangent, duvRegular, duvSingular) : (vTangent, duvSingular, duvRegular));
                    }
                }
                dPrevious = dCurrent;
            }
        }
    }
}
