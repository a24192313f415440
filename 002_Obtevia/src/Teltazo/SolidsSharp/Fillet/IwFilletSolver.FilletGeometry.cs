using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
    /// <summary>
    /// The fillet geometry of a solver: the centre curve traced on the two offset surfaces
    /// (IwFilletIntersection), the rails lifted from its UV curves onto the base surfaces, the
    /// fillet surface from the surface generator, and the rails rebuilt as the surface's
    /// v-boundaries (u runs along the rails, rail 0 and rail 1 are the two v-boundaries).
    /// </summary>
    public abstract partial class IwFilletSolver
    {
        /// <summary>
        /// Computes the geometry of every fillet geom of the solver once the corners have set up
        /// the rail vertices: blend geoms are blended between their rails and cross sections, the
        /// others traced through their rail vertices (ReCalcFilletGeom; analytic fillets are tried
        /// first when the executive asks for pure analytics), marching along the filleted edge.
        /// A traced fillet is marched on past the ends the solver extends (SetExtensionFlags), so
        /// that the side faces there cut it inside its domain.
        /// Throws when a geom ends up without a surface.
        /// </summary>
        public virtual void CalcFilletGeom()
        {
            bool bAnalytic = CanMakeAnalyticFlag && m_pExecutive != null && m_pExecutive.UsePureAnalytics;
            if (!bAnalytic)
            {
                SetExtensionFlags();
            }
            var geoms = new List<IwFilletGeom>(m_vFilletGeoms);
            foreach (IwFilletGeom pFilletGeom in geoms)
            {
                if (pFilletGeom.FilletGeomType == IwFilletGeomType.IW_FG_BLENDS)
                {
                    pFilletGeom.CalcBlendingGeom();
                }
                else
                {
                    pFilletGeom.ReCalcFilletGeom(bAnalytic, GetMarchDirection(), null);
                }
                if (pFilletGeom.FilletSurface == null)
                {
                    m_eStatus = IwFilStatus.SolverNotConverge;
                    IwAssert.Throw(IwThrowExceptions.ComputationError);
                }
            }
            m_eStatus = IwFilStatus.Processed;
        }

        /// <summary>
        /// The direction the centre curve is marched in: the filleted edge's tangent at the start
        /// of its interval (the rail vertices are ordered by the edge parameter), or null when the
        /// solver has no edge.
        /// </summary>
        public IwVector3d? GetMarchDirection()
        {
            IwEdgeuse pEdgeuse = GetEdgeuse(0);
            if (pEdgeuse?.Edge?.Curve == null)
            {
                return null;
            }
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
            pEdgeuse.Edge.Curve.Evaluate(pEdgeuse.Edge.Interval.Min, 1, true, aDerivs);
            if (aDerivs[1].IsZeroVector())
            {
                return null;
            }
            return aDerivs[1].Unit();
        }

        /// <summary>
        /// A fillet between two surfaces (no edge): the centre curve is traced through the seed
        /// (a UV point on each surface) in both directions to the (extended) domain boundaries,
        /// the geometry is built on the solver's first fillet geom with new rail edges, and with
        /// a trimming type other than IW_BT_NONE the fillet is split and trimmed where its rails
        /// leave the faces of the surfaces. A seed that does not lead to a centre curve leaves
        /// the geom without surface.
        /// </summary>
        public void CalcSurfaceFilletGeom(IwVector2d crUV1, IwVector2d crUV2, IwBoundaryTrimmingType eTrimType)
        {
            IwFilletGeom pFilletGeom = m_vFilletGeoms[0];
            IwFilletBrep pPseudoBrep = m_pExecutive.PseudoBrep;
            for (int i = 0; i < 2; i++)
            {
                if (pFilletGeom.GetRail(i) == null)
                {
                    pFilletGeom.MakeRailEdge(pPseudoBrep, i, out IwFilletEdge pRail);
                    IwFace pFace = m_pSurfaces[i].BaseSurface.OwningFace;
                    if (pFace != null)
                    {
                        pRail.SetOriginalFace(pFace);
                    }
                }
            }

            IwExtent2d[] aDomains = new IwExtent2d[2];
            for (int i = 0; i < 2; i++)
            {
                IwSurface pBase = m_pSurfaces[i].BaseSurface;
                aDomains[i] = pBase.NaturalUVDomain;
                SetupOffsetExtension(pBase, ref aDomains[i], m_dSurfaceExtensionFactor);
            }

            IwTsectPnt pSeed = new IwTsectPnt();
            pSeed.m_vUVCurvePV[0, 0] = crUV1;
            pSeed.m_vUVCurvePV[1, 0] = crUV2;
            var points = new List<IwTsectPnt> { pSeed };
            var pIntersection = new IwFilletIntersection(m_pSurfaces[0], aDomains[0], m_pSurfaces[1], aDomains[1], this, pFilletGeom);
            pIntersection.DoPointIntersection(points, true, true, null, m_dApproximationTol, m_dAngleTolerance,
                out IwBSplineCurve pCenter, out _, out _, out _, out _);
            if (pCenter == null || pFilletGeom.FilletSurface == null)
            {
                m_eStatus = IwFilStatus.SolverNotConverge;
                return;
            }

            for (int i = 0; i < 2; i++)
            {
                IwFilletEdge pRail = pFilletGeom.GetRail(i);
                IwExtent1d vInterval = pRail.Interval;
                IwVertex pStart = pRail.Vertex;
                IwVertex pEnd = pRail.GetOtherVertex(pStart);
                pRail.Curve.EvaluatePoint(vInterval.Min, out IwVector3d vStart);
                pRail.Curve.EvaluatePoint(vInterval.Max, out IwVector3d vEnd);
                bool bReversed = pRail.PrimaryEdgeuse.Orientation == IwOrientationType.OppositeOrientation;
                ((IwFilletVertex)pStart).Point = bReversed ? vEnd : vStart;
                ((IwFilletVertex)pStart).StatusOfVertex = IwFilStatus.Processed;
                ((IwFilletVertex)pEnd).Point = bReversed ? vStart : vEnd;
                ((IwFilletVertex)pEnd).StatusOfVertex = IwFilStatus.Processed;
            }
            pFilletGeom.SetStatus(IwFilStatus.Processed);

            if (eTrimType != IwBoundaryTrimmingType.IW_BT_NONE
                && pFilletGeom.GetRail(0).OriginalFace != null && pFilletGeom.GetRail(1).OriginalFace != null)
            {
                SplitAndTrimFilletSurface(0, eTrimType);
            }
            m_eStatus = IwFilStatus.Processed;
        }

        /// <summary>
        /// Builds a fillet geom from its traced centre curve and the centre curve's UV curves on
        /// the two offset surfaces (which are the UV curves of the rails on the base surfaces):
        /// the rails are the UV curves lifted onto the base surfaces, the fillet surface comes
        /// from the surface generator, and each rail edge gets the surface's v-boundary on its
        /// side as curve, the boundary line as its UV curve on the fillet and its UV curve on the
        /// base surface (at the rail's parameterisation) on the mate. Throws when a rail cannot be
        /// lifted or the generator makes no surface.
        /// </summary>
        public void MakeFilletGeometry(IwFilletGeom pFilletGeom, IwBSplineCurve pCenterLine, IwBSplineCurve pUVCurve1,
            IwBSplineCurve pUVCurve2, List<IwTsectPnt> crFilletPoints)
        {
            IwBSplineCurve[] aUVCurves = { pUVCurve1, pUVCurve2 };
            IwBSplineCurve[] aRails = new IwBSplineCurve[2];
            IwSurface[] aBases = new IwSurface[2];
            for (int i = 0; i < 2; i++)
            {
                aBases[i] = m_pSurfaces[i].BaseSurface;
                IwSurface pLiftSurface = m_pSurfaces[i].GetExtendedBaseSurface() ?? aBases[i];
                IwExtent2d vDomain = DomainAround(pLiftSurface.NaturalUVDomain, aUVCurves[i]);
                IwStatus eStatus = pLiftSurface.LiftCurve(vDomain, aUVCurves[i], aUVCurves[i].NaturalInterval,
                    0.1 * m_dApproximationTol, out _, out IwCurve pLifted, true);
                if (eStatus != IwStatus.Success || pLifted == null)
                {
                    IwAssert.Throw(IwThrowExceptions.ComputationError);
                }
                aRails[i] = pLifted as IwBSplineCurve ?? pLifted.GetNURBS(false);
            }

            m_pFSG.CreateSurface(this, pCenterLine, aRails[0], aRails[1], crFilletPoints, aBases[0], aUVCurves[0], aBases[1],
                aUVCurves[1], out IwBSplineSurface pFilletSurface);
            if (pFilletSurface == null)
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }
            pFilletGeom.FilletSurface?.Unlink();
            pFilletGeom.FilletSurface = pFilletSurface;
            pFilletGeom.SetCenterLineCurve(pCenterLine);

            aRails[0].EvaluatePoint(aRails[0].NaturalInterval.Min, out IwVector3d vRailStart);
            aRails[0].EvaluatePoint(aRails[0].NaturalInterval.Max, out IwVector3d vRailEnd);
            AssignRailsFromFilletSurface(pFilletGeom, pFilletSurface, vRailStart, vRailEnd, aBases, aUVCurves);
        }

        /// <summary>
        /// Gives the geom's rail edges the fillet surface's v-boundaries: rail 0 the boundary
        /// nearer the given rail-0 points (its ends), rail 1 the other; each rail gets the
        /// boundary iso curve (u along the rail) with its interval, the boundary line as the
        /// primary edgeuse's UV curve on the fillet, and its UV curve on its base surface (from
        /// the traced UV curve when given and parameterised alike, else by dropping) on the mate.
        /// </summary>
        public void AssignRailsFromFilletSurface(IwFilletGeom pFilletGeom, IwSurface pFilletSurface, IwVector3d vRailStart,
            IwVector3d vRailEnd, IwSurface[] aBases, IwBSplineCurve[] aOptUVCurves)
        {
            // Which v-boundary rail 0 lies on: the one nearer its start.
            IwExtent2d vSurfaceDomain = pFilletSurface.NaturalUVDomain;
            double dAtMin = Math.Min(DistanceToIso(pFilletSurface, vSurfaceDomain.Min.y, vRailStart),
                DistanceToIso(pFilletSurface, vSurfaceDomain.Min.y, vRailEnd));
            double dAtMax = Math.Min(DistanceToIso(pFilletSurface, vSurfaceDomain.Max.y, vRailStart),
                DistanceToIso(pFilletSurface, vSurfaceDomain.Max.y, vRailEnd));
            double[] aIsoV = dAtMin <= dAtMax
                ? new[] { vSurfaceDomain.Min.y, vSurfaceDomain.Max.y }
                : new[] { vSurfaceDomain.Max.y, vSurfaceDomain.Min.y };

            for (int i = 0; i < 2; i++)
            {
                IwFilletEdge pRail = pFilletGeom.GetRail(i);
                if (pRail == null)
                {
                    continue;
                }
                pFilletSurface.CreateIsoParametricCurve(IwSrfParamType.VDirection, aIsoV[i], 1.0e-10, out IwCurve pIso);
                pRail.Curve?.Unlink();
                pRail.Curve = pIso;
                pIso.OwningEdge = pRail;
                IwExtent1d vRailInterval = pIso.NaturalInterval;
                pRail.Interval = vRailInterval;

                if (pRail.PrimaryEdgeuse is not IwFilletEdgeuse pPrimary)
                {
                    continue;
                }
                IwCurve pBoundaryUV = IwCurve.CreateLineSegment(2, true,
                    new IwVector3d(vSurfaceDomain.Min.x, aIsoV[i], 0.0), new IwVector3d(vSurfaceDomain.Max.x, aIsoV[i], 0.0));
                pBoundaryUV.EditParameterization(vRailInterval);
                pPrimary.CurveUV = pBoundaryUV;

                if (pPrimary.Mate is IwFilletEdgeuse pMate)
                {
                    pMate.UVTrimCurvePointer?.Unlink();
                    pMate.CurveUV = RailUVCurveOnBase(aBases[i], pIso, vRailInterval, aOptUVCurves?[i]);
                }
            }
        }

        /// <summary>
        /// The rail's UV curve on its base surface at the rail's parameterisation: the traced UV
        /// curve when it runs over the same interval, else the rail dropped onto the surface (the
        /// traced curve reparameterised when the drop gives no single curve).
        /// </summary>
        private IwCurve RailUVCurveOnBase(IwSurface pBase, IwCurve pRail, IwExtent1d crRailInterval, IwBSplineCurve? pTracedUV)
        {
            double dTol = 1.0e-9 * (1.0 + Math.Abs(crRailInterval.Min) + Math.Abs(crRailInterval.Max));
            if (pTracedUV != null && Math.Abs(pTracedUV.NaturalInterval.Min - crRailInterval.Min) < dTol
                && Math.Abs(pTracedUV.NaturalInterval.Max - crRailInterval.Max) < dTol)
            {
                pTracedUV.Copy(out IwCurve pCopy);
                return pCopy;
            }
            var dropped = new List<IwCurve>();
            IwExtent2d vDomain = pTracedUV != null ? DomainAround(pBase.NaturalUVDomain, pTracedUV) : pBase.NaturalUVDomain;
            int lStatus = pBase.DropCurve(vDomain, pRail, crRailInterval,
                m_dApproximationTol, out _, out _, dropped);
            if (lStatus == 0 && dropped.Count == 1 || pTracedUV == null && dropped.Count > 0)
            {
                return dropped[0];
            }
            if (pTracedUV == null)
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }
            pTracedUV.Copy(out IwCurve pReparameterized);
            pReparameterized.EditParameterization(crRailInterval);
            return pReparameterized;
        }

        /// <summary>
        /// The domain grown to hold the UV curve (sampled), so a curve traced onto an extended
        /// surface is not clipped.
        /// </summary>
        private static IwExtent2d DomainAround(IwExtent2d crDomain, IwCurve pUVCurve)
        {
            IwExtent2d vDomain = crDomain;
            IwExtent1d vInterval = pUVCurve.NaturalInterval;
            const int lSamples = 32;
            for (int k = 0; k <= lSamples; k++)
            {
                pUVCurve.EvaluatePoint(vInterval.Evaluate((double)k / lSamples), out IwVector3d vUV);
                vDomain = vDomain.GetWithAddedPoint(new IwVector2d(vUV.x, vUV.y));
            }
            return vDomain;
        }

        /// <summary>
        /// Distance from the point to the surface's v-iso line at v, sampled at its two ends and
        /// its middle (enough to tell the two boundaries of a fillet apart).
        /// </summary>
        private static double DistanceToIso(IwSurface pSurface, double v, IwVector3d crPoint)
        {
            IwExtent2d vDomain = pSurface.NaturalUVDomain;
            double dBest = double.MaxValue;
            for (int k = 0; k <= 2; k++)
            {
                pSurface.EvaluatePoint(new IwVector2d(vDomain.Min.x + 0.5 * k * (vDomain.Max.x - vDomain.Min.x), v), out IwVector3d p);
                dBest = Math.Min(dBest, p.DistanceBetween(crPoint));
            }
            return dBest;
        }
    }
}
