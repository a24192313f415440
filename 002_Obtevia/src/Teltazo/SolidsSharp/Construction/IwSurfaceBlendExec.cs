using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    /// <summary>
    /// Step-off blending of a set of surfaces that meet along their sides at an angle: the
    /// shared sides are found, each surface is trimmed back from them by the step-off distance,
    /// the gaps along the sides are bridged by blend surfaces, and where three such blends meet
    /// at a corner the gap between their ends is filled by a corner blend. The stages run in
    /// that order (CreateSideBlendsForEachSurface, CreateTrimmedSurfaces, CreateSurfaceBlends,
    /// CreateCornerBlends).
    /// </summary>
    public class IwSurfaceBlendExec
    {
        /// <summary>One input surface, its trimmed copy and the sides blended away.</summary>
        public class IwSurfaceBlend
        {
            public IwBSplineSurface m_pSurface;
            public IwBSplineSurface m_pTrimmedSurface;
            public List<IwSideType> m_vBlendSides = new List<IwSideType>();
        }

        /// <summary>
        /// A blend between two surfaces along a shared side (or, without surfaces, a corner
        /// fill), with the sections stepped off on both and the blend surfaces made.
        /// </summary>
        public class IwSurfaceBlendDef
        {
            public int m_lSurface1 = -1;
            public IwSideType m_eSide1;
            public int m_lSurface2 = -1;
            public IwSideType m_eSide2;
            public IwBlendSection m_pSection1;
            public IwBlendSection m_pSection2;
            public List<IwSurface> m_vBlendSurfaces = new List<IwSurface>();
        }

        public List<IwSurfaceBlend> m_vSurfaceBlends = new List<IwSurfaceBlend>();
        public List<IwSurfaceBlendDef> m_vBlendDefs = new List<IwSurfaceBlendDef>();
        private readonly double m_dTolerance;
        private readonly double m_dStepOffDist;
        private readonly double m_dBlendStrength;
        private readonly IwCrossBoundaryType m_eCrossBoundaryType;

        public IwSurfaceBlendExec(double dTolerance, double dStepOffDist, double dBlendStrength, IwCrossBoundaryType eCrossBoundaryType,
            List<IwSurface> crBaseSurfaces)
        {
            m_dTolerance = dTolerance;
            m_dStepOffDist = dStepOffDist;
            m_dBlendStrength = dBlendStrength;
            m_eCrossBoundaryType = eCrossBoundaryType;
            foreach (IwSurface pSurface in crBaseSurfaces)
            {
                IwBSplineSurface pSpline = pSurface as IwBSplineSurface ?? pSurface.GetSplineRepresentation();
                if (pSpline != null)
                {
                    m_vSurfaceBlends.Add(new IwSurfaceBlend { m_pSurface = pSpline });
                }
            }
        }

        /// <summary>
        /// Finds the sides two surfaces share (a side's middle lies on a side of the other
        /// within the tolerance) where they meet at an angle (their normals differ by more than
        /// two degrees at the side's middle), and records a blend for each.
        /// </summary>
        public void CreateSideBlendsForEachSurface()
        {
            for (int i = 0; i < m_vSurfaceBlends.Count; i++)
            {
                IwBSplineSurface pSurface = m_vSurfaceBlends[i].m_pSurface;
                foreach (IwSideType eSide in new[] { IwSideType.UMinSide, IwSideType.UMaxSide, IwSideType.VMinSide, IwSideType.VMaxSide })
                {
                    IwVector2d uv = SideMiddle(pSurface.NaturalUVDomain, eSide);
                    pSurface.EvaluateNormal(uv, true, true, out IwVector3d vPoint, out IwVector3d vNormal);
                    for (int j = i + 1; j < m_vSurfaceBlends.Count; j++)
                    {
                        IwBSplineSurface pOther = m_vSurfaceBlends[j].m_pSurface;
                        if (!FindSide(pOther, vPoint, out IwSideType eOtherSide, out IwVector2d vOtherUV))
                        {
                            continue;
                        }
                        pOther.EvaluateNormal(vOtherUV, true, true, out _, out IwVector3d vOtherNormal);
                        if (vNormal.IsParallelTo(vOtherNormal, 2.0))
                        {
                            continue;
                        }
                        m_vBlendDefs.Add(new IwSurfaceBlendDef { m_lSurface1 = i, m_eSide1 = eSide, m_lSurface2 = j, m_eSide2 = eOtherSide });
                        m_vSurfaceBlends[i].m_vBlendSides.Add(eSide);
                        m_vSurfaceBlends[j].m_vBlendSides.Add(eOtherSide);
                    }
                }
            }
        }

        /// <summary>
        /// Copies every surface and steps it off its blended sides by the step-off distance (the
        /// copy is trimmed there), keeping each side's section for its blend.
        /// </summary>
        public void CreateTrimmedSurfaces()
        {
            for (int i = 0; i < m_vSurfaceBlends.Count; i++)
            {
                IwSurfaceBlend pBlend = m_vSurfaceBlends[i];
                pBlend.m_pTrimmedSurface = new IwBSplineSurface(pBlend.m_pSurface);
                foreach (IwSurfaceBlendDef pDef in m_vBlendDefs)
                {
                    bool bFirst = pDef.m_lSurface1 == i;
                    if (!bFirst && pDef.m_lSurface2 != i)
                    {
                        continue;
                    }
                    IwBlendSurface.my_stepoff_n_trim_surface(pBlend.m_pTrimmedSurface, bFirst ? pDef.m_eSide1 : pDef.m_eSide2, bFirst,
                        m_dStepOffDist, m_dTolerance, out IwBlendSection pSection);
                    pSection.CrossBoundaryType = m_eCrossBoundaryType;
                    if (bFirst)
                    {
                        pDef.m_pSection1 = pSection;
                    }
                    else
                    {
                        pDef.m_pSection2 = pSection;
                    }
                }
            }
        }

        /// <summary>
        /// Bridges each recorded side blend's two sections with a fair blend surface of the blend
        /// strength (chord-length sections, swept along the sections' ends).
        /// </summary>
        public void CreateSurfaceBlends(IwBlendSurface pBlendSurface)
        {
            foreach (IwSurfaceBlendDef pDef in m_vBlendDefs)
            {
                if (pDef.m_pSection1 == null || pDef.m_pSection2 == null)
                {
                    continue;
                }
                var sections = new List<IwBlendSection> { pDef.m_pSection1, pDef.m_pSection2 };
                pBlendSurface.InterpolateCurves(sections, 1, 1, true, m_dBlendStrength, out IwBSplineSurface pSurface);
                if (pSurface != null)
                {
                    pDef.m_vBlendSurfaces.Add(pSurface);
                }
            }
        }

        /// <summary>
        /// Fills the corners where the ends of three side blends close a loop (each end meets
        /// the next within a hundred times the tolerance): a corner blend bounded by the three
        /// ends on their blend surfaces, recorded as a blend of its own.
        /// </summary>
        public void CreateCornerBlends(IwBlendSurface pBlendSurface)
        {
            var ends = new List<(IwCurve curve, IwBSplineCurve uv, IwSurface surface)>();
            foreach (IwSurfaceBlendDef pDef in m_vBlendDefs)
            {
                foreach (IwSurface pSurface in pDef.m_vBlendSurfaces)
                {
                    IwExtent2d vDomain = pSurface.NaturalUVDomain;
                    foreach (double u in new[] { vDomain.Min.x, vDomain.Max.x })
                    {
                        pSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection, u, 1.0e-10, out IwCurve pEnd);
                        IwCurve pUV = IwCurve.CreateLineSegment(2, true, new IwVector3d(u, vDomain.Min.y, 0.0), new IwVector3d(u, vDomain.Max.y, 0.0));
                        pUV.EditParameterization(pEnd.NaturalInterval);
                        ends.Add((pEnd, pUV.GetNURBS(false), pSurface));
                    }
                }
            }
            double dJoin = 100.0 * m_dTolerance;
            var used = new bool[ends.Count];
            for (int a = 0; a < ends.Count; a++)
            {
                if (used[a])
                {
                    continue;
                }
                EndPoints(ends[a].curve, out IwVector3d a0, out IwVector3d a1);
                for (int b = 0; b < ends.Count; b++)
                {
                    if (b == a || used[b] || ends[b].surface == ends[a].surface)
                    {
                        continue;
                    }
                    EndPoints(ends[b].curve, out IwVector3d b0, out IwVector3d b1);
                    bool bReverseB = b1.DistanceBetween(a1) <= dJoin;
                    if (!bReverseB && b0.DistanceBetween(a1) > dJoin)
                    {
                        continue;
                    }
                    IwVector3d bFar = bReverseB ? b0 : b1;
                    for (int c = 0; c < ends.Count; c++)
                    {
                        if (c == a || c == b || used[c] || ends[c].surface == ends[a].surface || ends[c].surface == ends[b].surface)
                        {
                            continue;
                        }
                        EndPoints(ends[c].curve, out IwVector3d c0, out IwVector3d c1);
                        bool bReverseC = c1.DistanceBetween(bFar) <= dJoin;
                        if (!bReverseC && c0.DistanceBetween(bFar) > dJoin)
                        {
                            continue;
                        }
                        IwVector3d cFar = bReverseC ? c0 : c1;
                        if (cFar.DistanceBetween(a0) > dJoin)
                        {
                            continue;
                        }
                        var loop = new[] { a, b, c };
                        var orients = new List<IwOrientationType>
                        {
                            IwOrientationType.SameOrientation,
                            bReverseB ? IwOrientationType.OppositeOrientation : IwOrientationType.SameOrientation,
                            bReverseC ? IwOrientationType.OppositeOrientation : IwOrientationType.SameOrientation,
                        };
                        var curves = new List<IwCurve>();
                        var uvs = new List<IwBSplineCurve>();
                        var surfaces = new List<IwSurface>();
                        foreach (int e in loop)
                        {
                            curves.Add(ends[e].curve);
                            uvs.Add(ends[e].uv);
                            surfaces.Add(ends[e].surface);
                            used[e] = true;
                        }
                        var pCorner = new IwSurfaceBlendDef();
                        IwBlendSurface.CreateCornerBlend(curves, orients, uvs, surfaces, m_dTolerance, IwMath.DegreesToRadians(pBlendSurface.m_dG1AngleToleranceDeg),
                            false, false, null, pCorner.m_vBlendSurfaces, new List<IwBSplineCurve>(), out _);
                        m_vBlendDefs.Add(pCorner);
                        break;
                    }
                    if (used[a])
                    {
                        break;
                    }
                }
            }
        }

        private static void EndPoints(IwCurve pCurve, out IwVector3d rStart, out IwVector3d rEnd)
        {
            IwExtent1d vInterval = pCurve.NaturalInterval;
            pCurve.EvaluatePoint(vInterval.Min, out rStart);
            pCurve.EvaluatePoint(vInterval.Max, out rEnd);
        }

        private static IwVector2d SideMiddle(IwExtent2d crDomain, IwSideType eSide)
        {
            IwVector2d vMid = crDomain.Mid;
            switch (eSide)
            {
                case IwSideType.UMinSide: return new IwVector2d(crDomain.Min.x, vMid.y);
                case IwSideType.UMaxSide: return new IwVector2d(crDomain.Max.x, vMid.y);
                case IwSideType.VMinSide: return new IwVector2d(vMid.x, crDomain.Min.y);
                default: return new IwVector2d(vMid.x, crDomain.Max.y);
            }
        }

        /// <summary>
        /// Whether the point lies (within the tolerance) on a side of the surface, and which.
        /// </summary>
        private bool FindSide(IwBSplineSurface pSurface, IwVector3d crPoint, out IwSideType reSide, out IwVector2d rUV)
        {
            reSide = IwSideType.Unknown;
            rUV = default;
            IwExtent2d vDomain = pSurface.NaturalUVDomain;
            using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> solutions))
            {
                pSurface.GlobalPointSolve(vDomain, IwSolverOperationType.Minimize, crPoint, m_dTolerance, null, IwSolutionRequestedType.Single, solutions);
                if (solutions.Count == 0 || solutions[0].m_vStart.m_dSolutionValue > m_dTolerance)
                {
                    return false;
                }
                rUV = new IwVector2d(solutions[0].m_vStart[0], solutions[0].m_vStart[1]);
            }
            double dParamTol = 0.001 * vDomain.DiagonalVector.MaxDimension;
            if (Math.Abs(rUV.x - vDomain.Min.x) < dParamTol)
            {
                reSide = IwSideType.UMinSide;
            }
            else if (Math.Abs(rUV.x - vDomain.Max.x) < dParamTol)
            {
                reSide = IwSideType.UMaxSide;
            }
            else if (Math.Abs(rUV.y - vDomain.Min.y) < dParamTol)
            {
                reSide = IwSideType.VMinSide;
            }
            else if (Math.Abs(rUV.y - vDomain.Max.y) < dParamTol)
            {
                reSide = IwSideType.VMaxSide;
            }
            return reSide != IwSideType.Unknown;
        }
    }
}
