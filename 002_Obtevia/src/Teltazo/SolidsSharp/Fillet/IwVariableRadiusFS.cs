/*
 * Fillet solver whose offset distance varies along the edge, taken from a law curve evaluated over
 * m_vLawInterval with orientation m_bLawOrientation. ReCalcFilletGeom gathers the intersection
 * points already computed at processed vertices of both rails and orders them by parameter on a
 * reference curve. It then widens both base surface domains and hands the points to a fillet
 * intersector that marches the offset surfaces. SetExtensionFlags may shrink the surface extension
 * factor where the law drops steeply, and attaches an extended copy of the edge curve to the law.
 * SetupOffsetValues turns a point's law parameter into a radius and applies it to both offsets.
 */
using System;
using System.Collections.Generic;

using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{

    public partial class IwVariableRadiusFS : IwCurveBasedFS
    {
        // member variables
        public IwLawCurve               m_rLaw;
        public bool                     m_bLawOrientation;
        /// <summary>
        /// Parameter range of the law; SetExtensionFlags expands it by the extension factor to
        /// probe the radius beyond each end.
        /// </summary>
        public IwExtent1d               m_vLawInterval;


        // operations
        public void ReCalcFilletGeom(bool bIsAnalyticFillet, IwVector3d? pOptMarchDir, IwCurve pOptRefCurve)
        {
            m_bExtendBefore = false;
            m_bExtendAfter = false;

            // Only the first fillet geometry is processed.
            IwFilletGeom rFilletGeom = m_vFilletGeoms[0];
            IwCurve pRefCurve = null;
            bool bBasisEdgeCurve = true;

            pRefCurve = pOptRefCurve;
            IwAssert.NotNull(pRefCurve);
            IwExtent1d rRefCurveInterval = pRefCurve.NaturalInterval;

            bool bCheckEnd = false;
            IwOffsetSurface pOffsetSurface1 = m_pSurfaces[0];
            IwOffsetSurface pOffsetSurface2 = m_pSurfaces[1];
            double dApproximationTol = this.m_dApproximationTol;

            double dAngleTol = AngleTolerance;
            double dParamDis = rRefCurveInterval.Length;
            // aTsectPnts and adRefParams stay parallel: entry i of each is the same vertex point
            // and its reference-curve parameter, kept in ascending order.
            List<IwTsectPnt> aTsectPnts = new List<IwTsectPnt>(64);
            List<double> adRefParams = new List<double>();

            // Let's go after the interior vertex solutions first since we'll already have
            //  analytic surfaces and a given param curve for the intersetion curve.
            for (int iter = 0; iter <2; iter++)
            {
                if (bBasisEdgeCurve == false)
                {
                    IwEdgeuse pEdgeuse = this.GetEdgeuse(iter);
                    IwAssert.NotNull(pEdgeuse);
                    pRefCurve = pEdgeuse.UVTrimCurve;
                    IwAssert.NotNull(pRefCurve);
                }

                // Get the rail edges
                List<IwFilletEdge> aRailEdges = new List<IwFilletEdge>();
                // One rail is handled per pass, rail 0 and then rail 1.
                aRailEdges.Add(rFilletGeom.GetRail(iter));

                int numItems = aRailEdges.Count;
                for (int ie = 0; ie < numItems; ie++)
                {
                    IwFilletEdge pRailEdge = aRailEdges[ie];
                    IwAssert.NotNull(pRailEdge);

                    List<IwEdgeuse> aEdgeuses = new List<IwEdgeuse>();
                    pRailEdge.GetEdgeuses(aEdgeuses);
                    // A rail edge must have exactly two edgeuses, because the loop below reads
                    // both.
                    if (aEdgeuses.Count != 2)
                    {
                        IwAssert.Fails();
                    }

                    for (int ieu = 0; ieu < 2; ieu++)
                    {
                        IwEdgeuse pEdgeuse = aEdgeuses[ieu];

                        IwFilletVertexuse pVuse = pEdgeuse.Vertexuse as IwFilletVertexuse;
                        IwFilletVertex pVertex = pVuse.Vertex as IwFilletVertex;
                        // Only processed vertices count; mate vertices and vertices of the
                        // rail-crossing-extended-edgeuse type are left out.
                        if (pVertex.StatusOfVertex != IwFilStatus.Unprocessed
                            && pVertex.TypeOfVertex != IwFilletVertexType.IW_FV_MATE
                            && pVertex.TypeOfVertex != IwFilletVertexType.IW_FV_RAIL_X_EXTENDED_EDGEUSE)
                        {
                            IwTsectPnt pTempTsectPnt = pVuse.IntersectionPoint;
                            IwVector3d vRefPoint = new IwVector3d();

                            if (!bBasisEdgeCurve)
                            {
                                vRefPoint = new IwVector3d(pTempTsectPnt.m_vUVCurvePV[iter, 0]);

                                // An exact match with this value on either UV coordinate skips the
                                // vertex, so nothing is added for it.
                                if (vRefPoint.x == -1.7976931348623158e+307)
                                {
                                    continue;
                                }

                                if (vRefPoint.y == -1.7976931348623158e+307)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                // The reference point is the first entry of the point's 3D curve
                                // data.
                                vRefPoint = pTempTsectPnt.m_v3DCurvePV[0];
                            }

                            using var _ = Obtevia.ObjectPool.CheckoutList<IwSolution>(8, out var rSolutions);

                            // The closest parameter on the reference curve to the vertex point
                            // becomes the sort key.
                            pRefCurve.GlobalPointSolve(rRefCurveInterval, IwSolverOperationType.Minimize,
                                                    vRefPoint, dApproximationTol, null, null,
                                                    IwSolutionRequestedType.Single, rSolutions);
                            if (rSolutions.Count != 1)
                            {
                                IwAssert.Fails();
                            }

                            double t = rSolutions[0].m_vStart[0];

                            //  This code is always going to be flawed with closed curve edges becasue
                            //   we have no context about which closure is preferable.  This is where
                            //   examining the closed closed nature of the curve by examining the vertex
                            //   for closed edgeuses and attempting a drop from that vertex may be better.
                            if (bBasisEdgeCurve && rRefCurveInterval.IsValueOnBoundary(t, 1.0e-10) && bCheckEnd == true && pEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
                            {
                                t = rRefCurveInterval.Max;
                            }

                            // add the parameter into the list
                            int iref = adRefParams.Count;

                            bool bNewParam = true;
                            for (int iparm = 0; iparm < adRefParams.Count; iparm++)
                            {
                                if (Math.Abs(t - adRefParams[iparm]) < 1.0e-5 * dParamDis)
                                {
                                    bNewParam = false;
                                    break;
                                }
                                else if (t < adRefParams[iparm])
                                {
                                    iref = iparm;
                                    break;
                                }
                            }

                            if (bNewParam)
                            {
                                adRefParams.Insert(iref, t);
                                aTsectPnts.Insert(iref, pTempTsectPnt);
                            }
                        }
                    }
                }

            }        
            IwSurface pSurf1 = pOffsetSurface1.BaseSurface;
            IwAssert.NotNull(pSurf1);
            IwSurface pSurf2 = pOffsetSurface2.BaseSurface;
            IwAssert.NotNull(pSurf2);

            // add a truncation strip to the surface uv box
            IwExtent2d surfDom1 = pSurf1.NaturalUVDomain;
            IwExtent2d surfDom2 = pSurf2.NaturalUVDomain;

            // Both UV domains are widened through SetupOffsetExtension using
            // m_dSurfaceExtensionFactor, which SetExtensionFlags can lower.
            SetupOffsetExtension(pSurf1, ref surfDom1, m_dSurfaceExtensionFactor);
            SetupOffsetExtension(pSurf2, ref surfDom2, m_dSurfaceExtensionFactor);

            // start intersecting the surfaces with the variable radial solver
            IwFilletIntersection cIntersector = new IwFilletIntersection(pOffsetSurface1, surfDom1, pOffsetSurface2, surfDom2,
                                                                          this, rFilletGeom);

            // create the space curve from the nominal radius point and mate point
            IwBSplineCurve pSpaceCurve;


            IwBSplineCurve[] apParametricCurves = new IwBSplineCurve[2];

            // The intersector marches from the sorted points and fills the space curve and one
            // parametric curve per surface; the last two outputs are discarded.
            cIntersector.DoPointIntersection(aTsectPnts, m_bExtendBefore, m_bExtendAfter, pOptMarchDir, dApproximationTol, dAngleTol,
                                   out pSpaceCurve, out apParametricCurves[0], out apParametricCurves[1],
                                   out var _, out double _ );

            int nRefParams = adRefParams.Count;
            // After marching, every point from the second onward must carry a non-negative curve
            // parameter, or the assert fails.
            for (int iparm = 1; iparm < nRefParams; iparm++)
            {
                if (aTsectPnts[iparm].m_dCurveParameter < 0.0)
                {
                    IwAssert.Fails();
                }
            }
        }

        /// <summary>
        /// The radius is element 0 of the law evaluation. The span has room for three values, and
        /// SetExtensionFlags also reads element 1 as the first derivative.
        /// </summary>
        public double GetFilletRadius(double dParam)
        {
            Span<double> adTemp = stackalloc double[3];
            m_rLaw.Evaluate(dParam, m_vLawInterval, m_bLawOrientation, adTemp);
            return adTemp[0];
        }

        // query
        public override bool CanMakeAnalyticFlag
        {
            get { return false; }
        }

        public override int GetJacobianSize()
        {
            //A u,v for both surfaces and a radius parameter for the law
            return 5;
        }

        public override void GetName(string pcMyName)
        {
            pcMyName = "IwVariableRadiusFS";
        }

        public override IwFilletSolverType SolverType
        {
            get { return IwFilletSolverType.VariableRadius; }
        }

        /// <summary>
        /// After the base logic runs, each end flagged for extension is checked. The law is
        /// evaluated at that end of its interval and at the same end of the interval expanded by
        /// the factor times its length.
        /// </summary>
        public override void SetExtensionFlags()
        {
            base.SetExtensionFlags();

            // establish the offset extension based on the radii
            double dExtensionParameterDistance = m_dSurfaceExtensionFactor * m_vLawInterval.Length;
            // For a law interval of length 2 and a factor of 0.25, the expansion distance is 0.5.
            IwExtent1d vExtendedInterval = m_vLawInterval.GetExpanded(dExtensionParameterDistance);

            // Now check for extensions of the offsets
            if (m_bExtendBefore)
            {
                // evaluate the tan_len at the start
                Span<double> adTemp = stackalloc double[3];
                m_rLaw.Evaluate(m_vLawInterval.Min, m_vLawInterval, m_bLawOrientation, adTemp);
                    
                double dTanLenS = adTemp[0];
                double dFirstDeriv = adTemp[1];

                m_rLaw.Evaluate(vExtendedInterval.Min, m_vLawInterval, m_bLawOrientation, adTemp);
                double dTanLenE = adTemp[0];

                // check for radial shape changes that cannot be garunteed by simple surface extension
                // e.g. very contorted bonds
                if (dTanLenE < 0.1 * dTanLenS)
                {
                    // The factor is lowered to |0.9 * radius / derivative| when that value is
                    // smaller. For example, a radius of 2, a derivative of -4 and a factor of 0.5
                    // give 0.45, which replaces the factor. A zero derivative gives infinity and
                    // leaves the factor unchanged.
                    double dNewFactor = Math.Abs(0.9 * dTanLenS / dFirstDeriv);
                    if (dNewFactor < m_dSurfaceExtensionFactor)
                    {
                        m_dSurfaceExtensionFactor = dNewFactor;
                    }
                }
            }

            if (m_bExtendAfter)
            {
                // evaluate the tan_len at the end
                Span<double> adTemp = stackalloc double[3];
                m_rLaw.Evaluate(m_vLawInterval.Max, m_vLawInterval, m_bLawOrientation, adTemp);

                // The same test is made at the end of the law interval, against the expanded
                // interval's Max.
                double dTanLenS = adTemp[0];
                double dFirstDeriv = adTemp[1];

                m_rLaw.Evaluate(vExtendedInterval.Max, m_vLawInterval, m_bLawOrientation, adTemp);
                double dTanLenE = adTemp[0];

                // check for radial shape changes that cannot be garunteed by simple surface extension
                // e.g. very contorted bonds
                if (dTanLenE < 0.1 * dTanLenS)
                {
                    double dNewFactor = Math.Abs(0.9 * dTanLenS / dFirstDeriv);
                    if (dNewFactor < m_dSurfaceExtensionFactor)
                    {
                        m_dSurfaceExtensionFactor = dNewFactor;
                    }
                }
            }

            // extend a full curve lower continuity line since the line solvers
            IwCurve pRefCurve = this.m_pOriginal;
            // An extended copy of the edge curve is built only for a B-spline of degree above 1
            // that is not a line within 1e-8, and only if the law has no extended curve yet.
            if (pRefCurve is IwBSplineCurve)
            {
                double dIsLineTol = 1.0e-8;
                IwVector3d vFittedCenter = new IwVector3d();
                IwVector3d vFittedDir = new IwVector3d();
                if (this.m_rLaw.GetExtendedEdgeCurve() == null &&
                    m_pOriginal.Degree > 1 &&
                    pRefCurve.IsApproxLine(5, dIsLineTol, out vFittedCenter, out vFittedDir) == false)
                {

                    IwExtent1d vNaturalInterval = this.m_pOriginal.NaturalInterval;
                    // The curve is first extended just below its start, and then that result is
                    // extended just past its end. The fully extended curve is preferred, and the
                    // start-only one is the fallback.
                    IwCurve pExtendedCurve = pRefCurve.CreateExtendedCurve(vNaturalInterval.Min - 1.0e-10, IwContinuityType.MathContinuityInfinity, false);
                    if (pExtendedCurve != null)
                    {
                        //Replace pRefCurve would be wasteful
                        pRefCurve = pExtendedCurve;
                    }

                    IwCurve pFullyExtendedCurve = pRefCurve.CreateExtendedCurve(vNaturalInterval.Max + 1.0e-10, IwContinuityType.MathContinuityInfinity, false);
                    if (pFullyExtendedCurve != null)
                    {
                        //The extended edge curve gets deleted by the law
                        this.m_rLaw.SetExtendedEdgeCurve(pFullyExtendedCurve);
                    }
                    else if (pExtendedCurve != null)
                    {
                        this.m_rLaw.SetExtendedEdgeCurve(pExtendedCurve);
                    }
                }
            }
        }

        /// <summary>
        /// The point's first user double is a law parameter, not a distance. The law value at that
        /// parameter is returned and applied to both offsets with each side's sign.
        /// </summary>
        public override void SetupOffsetValues(IwTsectPnt rTsectPnt, out double pdOffsetDist)
        {
            Span<double> tempRadi = stackalloc double[3];
            m_rLaw.Evaluate(rTsectPnt.m_adUserDoubles[0], m_vLawInterval, m_bLawOrientation, tempRadi);
            pdOffsetDist = tempRadi[0];
            m_pSurfaces[0].SetOffsetDistance(tempRadi[0] * m_dOrientations[0]);
            m_pSurfaces[1].SetOffsetDistance(tempRadi[0] * m_dOrientations[1]);
        }

    }  // IwVariableRadiusFS
} // Teltazo.SolidsSharp.Fillet
