/*
 * Finds where two surfaces meet by subdividing their patch trees in pairs, then traces
 * intersection curves from the seed points that this search collects. In Intersect mode
 * SolveBranch splits node pairs until they are ready for LocalSolve, which records the UV
 * midpoints of overlapping patch pairs as seeds in m_pSolutions. FindInteriorCurves runs that
 * search through SolveIt, refines each seed with LocalSurfaceIntersect and traces a curve both
 * ways from it. In IntersectionTest mode LocalSolve instead folds every overlapping pair into one
 * summary solution. m_dClosestValue, m_sUVS and m_apNodes carry the closest pair from LocalSolve
 * back to SolveBranch, which resets the value before each call. MakeDupin builds curvature conics
 * at a point, and the static helpers merge direction vectors and choose which tree to split.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.Utils;
using OblaVio;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.BrepOperations
{

    public partial class IwAdvSurfaceIntersection : IwSurfaceIntersector
    {

        /// <summary>
        /// Smallest midpoint distance found by LocalSolve since SolveBranch last reset it to its
        /// sentinel; SolveBranch adds a seed only when the value has dropped below that sentinel.
        /// </summary>
        private double m_dClosestValue;
        /// <summary>
        /// Tree node indices of the pair that set m_dClosestValue, with surface 1 at [0] and
        /// surface 2 at [1].
        /// </summary>
        private IwInt3d m_apNodes;

        /// <summary>
        /// UV midpoints on surface 1 ([0]) and surface 2 ([1]) of that closest pair; SolveBranch
        /// copies them into the seed it adds.
        /// </summary>
        private IwVector2d[] m_sUVS = new IwVector2d[2];

        public IwAdvSurfaceIntersection(IwSurface crSurface1, IwExtent2d crUVDomain1, IwSurface crSurface2, IwExtent2d crUVDomain2) : base(crSurface1, crUVDomain1, crSurface2, crUVDomain2)
        {
        }

        /// <summary>
        /// Turns each seed from the subdivision search into a traced curve and appends the results
        /// to the five output lists through FlushCurve. r3DCurves is also an input: a seed that
        /// converges onto a curve already in it, including curves traced from earlier seeds in this
        /// loop, is skipped.
        /// </summary>
        internal override void FindInteriorCurves(List<IwCurve> r3DCurves, List<IwCurve> rSurface1UVCurves, List<IwCurve> rSurface2UVCurves, List<IwTsectCurveType> rCurveTypes, List<double> rDeviations)
        {
            // The pooled list goes back to the pool when the method exits; SolveIt fills it with
            // 4-variable seeds whose m_vStart holds (u1, v1, u2, v2) and whose m_apNodes name the
            // tree nodes that produced them.
            using var iterationsPerPointHint = ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> m_pPointTypeSolutions);

            SolveIt(IwSolverOperationType.Intersect, IwSolutionRequestedType.All, m_d3DApproximationTol, 1.7976931348623158e+307, null, m_pPointTypeSolutions);

            // Two-slot scratch for the refined UV points on surface 1 and surface 2, reused for
            // every seed.
            Span<IwVector2d> tsectCurvePnts = stackalloc IwVector2d[2];

            // Scratch list handed to ComputePointValues for each seed; it goes back to the pool at
            // method exit.
            using var iterationsPerPoint = ObjectPool.CheckoutList<IwTsectPnt>(4, out List<IwTsectPnt> searchNormalPnts);
            for (int i = 0; i < m_pPointTypeSolutions.Count; i++)
            {
                IwSolution pSolution = m_pPointTypeSolutions[i];
                IwVector2d sSurf1Point = new IwVector2d(pSolution.m_vStart[0], pSolution.m_vStart[1]);
                IwVector2d sSurf2Point = new IwVector2d(pSolution.m_vStart[2], pSolution.m_vStart[3]);

                int surf1Node = pSolution.m_apNodes[0];
                int surf2Node = pSolution.m_apNodes[1];

                // Node indices are mapped back to the patches that own them, so refinement is
                // limited to those patches' UV domains rather than the whole surfaces.
                IwSurfaceCacheRef sp1 = m_apTrees[0].OwningTree as IwSurfaceCacheRef;
                IwSurfaceCacheRef sp2 = m_apTrees[1].OwningTree as IwSurfaceCacheRef;
                IwPatchRef spPatch1 = sp1.GetNodePatch(surf1Node);
                IwPatchRef spPatch2 = sp2.GetNodePatch(surf2Node);

                _ = spPatch1.GetSurface(sp1);
                IwExtent2d sUVDomain1 = spPatch1.GetUVDomain(surf1Node, sp1);
                _ = spPatch2.GetSurface(sp2);
                IwExtent2d sUVDomain2 = spPatch2.GetUVDomain(surf2Node, sp2);

                IwSolution sIterationsPerPoint = new IwSolution();
                // Refines the seed pair into a point on both surfaces, searching only inside the
                // two node domains; bFound reports whether a point was found, and
                // sIterationsPerPoint receives it in the same (u1, v1, u2, v2) layout.
                m_cpSurface[0]!.LocalSurfaceIntersect(sUVDomain1, m_cpSurface[1]!, sUVDomain2, m_d3DApproximationTol,
                    sSurf1Point, sSurf2Point, null, null,
                    false, out bool bFound, ref sIterationsPerPoint);
                if (bFound)
                {
                    tsectCurvePnts[0] = new IwVector2d(sIterationsPerPoint.m_vStart[0], sIterationsPerPoint.m_vStart[1]);
                    // The point is tested in 3D against the curves traced so far, so several seeds
                    // along one curve produce that curve once.
                    m_cpSurface[0].EvaluatePoint(tsectCurvePnts[0], out IwVector3d sPnt);
                    bool bPntIsOnCurve = IsPointOnCurve(sPnt, r3DCurves);
                    if (!bPntIsOnCurve)
                    {
                        // The UV parameters on both surfaces are needed to set up the start point
                        // for tracing.
                        tsectCurvePnts[1] = new IwVector2d(sIterationsPerPoint.m_vStart[2], sIterationsPerPoint.m_vStart[3]);
                        IwTsectPnt pStartPnt = new IwTsectPnt();
                        // Tracing starts only when this call returns false.
                        bool bStatus = ComputePointValues(tsectCurvePnts, pStartPnt, null, null, searchNormalPnts);
                        if (!bStatus)
                        {
                            // m_pStartPoint is set for the duration of the trace and cleared again
                            // after FlushCurve.
                            m_pStartPoint = pStartPnt;


                            // Traces forward first; a closed curve returns to its start and needs
                            // no second pass.
                            m_dCurveTraceDirection = 1.0;
                            TraceCurve(pStartPnt, r3DCurves);
                            if (!m_bCurveIsClosed)
                            {
                                // An open curve is traced again in the -1 direction from the same
                                // start point, with the curve reversed around the call and the
                                // direction put back to +1, so the next seed starts from the same
                                // state.
                                ReverseCurveDirection();
                                m_dCurveTraceDirection = -1.0;
                                TraceCurve(pStartPnt, r3DCurves);
                                m_dCurveTraceDirection = 1.0;
                                ReverseCurveDirection();
                            }
                            // Moves the traced curve into the output lists.
                            FlushCurve(r3DCurves, rSurface1UVCurves, rSurface2UVCurves, rCurveTypes, rDeviations);
                            m_pStartPoint = null;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Handles one leaf pair of nodes and leaves rbNeedsMoreSubdivision false. A pair is
        /// dropped if either node's UV domain lies outside the working domain of its surface, or,
        /// during self-intersection, if the two UV domains overlap, all tested with a 1e-10
        /// tolerance.
        /// </summary>
        public override void LocalSolve(int tree0Node, int tree1Node, int tree2Node, out bool rbNeedsMoreSubdivision)
        {
            rbNeedsMoreSubdivision = false;
            int nNode1 = tree0Node;
            IwSurfaceCacheRef sTree0 = m_apTrees[0].OwningTree as IwSurfaceCacheRef;
            IwPatchRef spPatch1 = sTree0.GetNodePatch(nNode1);

            int nNode2 = tree1Node;
            IwSurfaceCacheRef sTree1 = m_apTrees[1].OwningTree as IwSurfaceCacheRef;
            IwPatchRef spPatch2 = sTree1.GetNodePatch(nNode2);

            IwSurface pSurface1 = spPatch1.GetSurface(sTree0);
            IwExtent2d sUVDomain1 = spPatch1.GetUVDomain(nNode1, sTree0);
            IwSurface pSurface2 = spPatch2.GetSurface(sTree1);
            IwExtent2d sUVDomain2 = spPatch2.GetUVDomain(nNode2, sTree1);

            if (sUVDomain1.AreDisjoint(m_vUVDomain[0], 1e-10) ||
                sUVDomain2.AreDisjoint(m_vUVDomain[1], 1e-10) ||
                (m_bDoingSelfIntersection && !sUVDomain1.AreDisjoint(sUVDomain2, 1e-10)))
            {
                return;
            }

            // Intersect mode: a pair whose pseudo boxes overlap, after growing the first by
            // m_d3dTolerance, becomes a seed at the two UV domain midpoints. Its value is the 3D
            // distance between the surface points at those midpoints; for example, (0,0,0) and
            // (0,0,0.3) give 0.3, and if that is below m_dClosestValue the pair also becomes the
            // closest.
            if (m_eSolverOperation == IwSolverOperationType.Intersect)
            {
                IwPseudoBox s1BBox, s2BBox;

                s1BBox = spPatch1.GetPseudoBox(nNode1, sTree0);

                IwPseudoBox pNode1BBox = s1BBox.GetAbsoluteExpanded(m_d3dTolerance);

                s2BBox = spPatch2.GetPseudoBox(nNode2, sTree1);
                if (!pNode1BBox.AreDisjoint(s2BBox, 1e-10))
                {
                    pSurface1.EvaluatePoint(sUVDomain1.Mid, out IwVector3d sEvalP1);
                    pSurface2.EvaluatePoint(sUVDomain2.Mid, out IwVector3d sEvalP2);
                    IwVector2d sSurf1UVPoint = sUVDomain1.Mid;
                    IwVector2d sSurf2UVPoint = sUVDomain2.Mid;
                    double dValue = sEvalP1.DistanceBetween(sEvalP2);

                    // Seed layout: m_vStart[0..1] is the surface 1 UV point and [2..3] the surface
                    // 2 UV point, matching what FindInteriorCurves reads back.
                    var sSolution = new IwSolution();

                    sSolution.m_apNodes[0] = tree0Node;
                    sSolution.m_apNodes[1] = tree1Node;

                    sSolution.m_lNumVariables = 0;
                    sSolution.m_eSolutionType = IwSolutionType.SingleValue;
                    sSolution.m_lNumVariables = 4;
                    sSolution.m_vStart[0] = sSurf1UVPoint.x;
                    sSolution.m_vStart[1] = sSurf1UVPoint.y;

                    sSolution.m_vStart[2] = sSurf2UVPoint.x;
                    sSolution.m_vStart[3] = sSurf2UVPoint.y;
                    sSolution.m_vStart.m_dSolutionValue = dValue;

                    m_pSolutions.Add(sSolution);

                    // Tracks the closest pair so SolveBranch can add it as an extra seed.
                    if (dValue < m_dClosestValue)
                    {
                        m_dClosestValue = dValue;


                        m_sUVS[0] = sSurf1UVPoint;
                        m_sUVS[1] = sSurf2UVPoint;



                        m_apNodes[0] = tree0Node;
                        m_apNodes[1] = tree1Node;
                    }

                }
            }
            else if (m_eSolverOperation == IwSolverOperationType.IntersectionTest)
            {
                IwPseudoBox s1BBox, s2BBox;

                s1BBox = spPatch1.GetPseudoBox(nNode1, sTree0);

                IwPseudoBox pNode1BBox = s1BBox.GetAbsoluteExpanded(m_d3dTolerance);

                s2BBox = spPatch2.GetPseudoBox(nNode2, sTree1);

                if (!pNode1BBox.AreDisjoint(s2BBox, 1e-10))
                {
                    // After the pseudo box test, the nodes' axis-aligned boxes are intersected,
                    // with the first grown by m_d3dTolerance; an empty intersection drops the
                    // pair.
                    IwExtent3d sExtent1 = m_apTrees[0].GetNodeBBox(nNode1);
                    sExtent1 = sExtent1.GetAbsoluteExpanded(m_d3dTolerance);
                    IwExtent3d sExtent2 = m_apTrees[1].GetNodeBBox(nNode2);
                    IwExtent3d? sIntExtent = sExtent1.Intersect(sExtent2);
                    if (!sIntExtent.HasValue)
                    {
                        return;
                    }

                    IwExtent3d sExtent = sIntExtent.Value;
                    // Summary layout: m_vStart[0..2] and [3..5] hold the min and max of the 3D
                    // overlap region and m_vStart[6] the number of pairs counted. m_vEnd[0..3]
                    // holds the min and max of the surface 1 UV region and m_vEnd[4..7] those of
                    // surface 2.
                    if (m_pSolutions.Count == 0)
                    {
                        IwSolution sSolution = new IwSolution();

                        sSolution.m_apNodes[0] = tree0Node;
                        sSolution.m_apNodes[1] = tree1Node;

                        sSolution.m_lNumVariables = 7;
                        sSolution.m_eSolutionType = IwSolutionType.SingleValue;
                        sSolution.m_vStart[6] = 1.0;
                        sSolution.m_vStart[0] = sExtent.Min.x;
                        sSolution.m_vStart[1] = sExtent.Min.y;
                        sSolution.m_vStart[2] = sExtent.Min.z;
                        sSolution.m_vStart[3] = sExtent.Max.x;
                        sSolution.m_vStart[4] = sExtent.Max.y;
                        sSolution.m_vStart[5] = sExtent.Max.z;
                        sSolution.m_vEnd[0] = sUVDomain1.Min.x;
                        sSolution.m_vEnd[1] = sUVDomain1.Min.y;
                        sSolution.m_vEnd[2] = sUVDomain1.Max.x;
                        sSolution.m_vEnd[3] = sUVDomain1.Max.y;
                        sSolution.m_vEnd[4] = sUVDomain2.Min.x;
                        sSolution.m_vEnd[5] = sUVDomain2.Min.y;
                        sSolution.m_vEnd[6] = sUVDomain2.Max.x;
                        sSolution.m_vEnd[7] = sUVDomain2.Max.y;
                        m_pSolutions.Add(sSolution);
                    }
                    else
                    {
                        // Merges this pair into the summary. Example: a stored box (0,0,0)-(1,1,1)
                        // with count 1 and a new overlap (2,0,0)-(3,1,1) leave (0,0,0)-(3,1,1)
                        // with count 2; the UV regions grow the same way.
                        IwSolution sSolution = m_pSolutions[0];
                        sSolution.m_vStart[6] += 1.0;


                        IwExtent3d sExtent3 = new IwExtent3d(new IwVector3d(sSolution.m_vStart[0], sSolution.m_vStart[1], sSolution.m_vStart[2]), new IwVector3d(sSolution.m_vStart[3], sSolution.m_vStart[4], sSolution.m_vStart[5]));
                        sExtent = sExtent.Union(sExtent3);
                        sSolution.m_vStart[0] = sExtent.Min.x;
                        sSolution.m_vStart[1] = sExtent.Min.y;
                        sSolution.m_vStart[2] = sExtent.Min.z;
                        sSolution.m_vStart[3] = sExtent.Max.x;
                        sSolution.m_vStart[4] = sExtent.Max.y;
                        sSolution.m_vStart[5] = sExtent.Max.z;

                        IwExtent2d extent4 = new IwExtent2d(new IwVector2d(sSolution.m_vEnd[0], sSolution.m_vEnd[1]), new IwVector2d(sSolution.m_vEnd[2], sSolution.m_vEnd[3]));
                        IwExtent2d extent5 = new IwExtent2d(new IwVector2d(sSolution.m_vEnd[4], sSolution.m_vEnd[5]), new IwVector2d(sSolution.m_vEnd[6], sSolution.m_vEnd[7]));
                        sUVDomain1 = extent4.Union(sUVDomain1);
                        sUVDomain2 = extent5.Union(sUVDomain2);
                        sSolution.m_vEnd[0] = sUVDomain1.Min.x;
                        sSolution.m_vEnd[1] = sUVDomain1.Min.y;
                        sSolution.m_vEnd[2] = sUVDomain1.Max.x;
                        sSolution.m_vEnd[3] = sUVDomain1.Max.y;
                        sSolution.m_vEnd[4] = sUVDomain2.Min.x;
                        sSolution.m_vEnd[5] = sUVDomain2.Min.y;
                        sSolution.m_vEnd[6] = sUVDomain2.Max.x;
                        sSolution.m_vEnd[7] = sUVDomain2.Max.y;
                        // Writing the entry back makes the merged values replace entry 0.
                        m_pSolutions[0] = sSolution;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the conics of the Dupin indicatrix at a surface point from its principal
        /// curvatures k1 and k2, using semi-axes 1/sqrt(|k|). Each conic goes into the above or
        /// below list by the sign of the curvature that governs it. iwsurf_EvaluateGeometric
        /// supplies the curvatures, principal vectors and normal from aSurfaceEval. Both lists are
        /// cleared first, so they end empty for a flat point.
        /// </summary>
        internal void MakeDupin(IwVector3d[,] aSurfaceEval, IwVector3d crReferenceNormal, List<IwConic> crAboveDupinCurves, List<IwConic> crBelowDupinCurves, out IwVector3d rPrinK1Vec, out IwVector3d rPrinK2Vec, out double rdPrinK1, out double rdPrinK2)
        {
            crAboveDupinCurves.Clear();
            crBelowDupinCurves.Clear();
            IwVector3d sDir;
            IwVector3d sNrm;

            sDir = new IwVector3d();
            sNrm = new IwVector3d();
            IwVector3d sPrinK1Vec1 = new IwVector3d();
            IwVector3d sPrinK2Vec2 = new IwVector3d();

            // Wraps the array's contiguous storage as a Span2d with the same row and column
            // counts.
            var varS = new Span2d<IwVector3d>(System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref aSurfaceEval[0, 0], aSurfaceEval.Length), aSurfaceEval.GetLength(0), aSurfaceEval.GetLength(1));
            IwSurface.iwsurf_EvaluateGeometric(varS, out double _, out double _, out rdPrinK1, out rdPrinK2, out sDir, out sNrm, out sPrinK1Vec1, out sPrinK2Vec2);
            rPrinK1Vec = sPrinK1Vec1;
            rPrinK2Vec = sPrinK2Vec2;

            // Curvature signs follow the computed normal; flipping them when that normal opposes
            // crReferenceNormal makes above and below refer to the reference side.
            if ((crReferenceNormal.Dot(sNrm) < 0.0))
            {
                rdPrinK1 = -rdPrinK1;
                rdPrinK2 = -rdPrinK2;
            }

            // When both curvatures are within 1e-10 of zero there are no conics, and the lists
            // stay empty.
            if ((Math.Abs(rdPrinK1) < 1e-10 && Math.Abs(rdPrinK2) < 1e-10))
            {
                return;
            }

            // A curvature under a thousandth of the other is treated as zero. Example: k1 = 0.0005
            // and k2 = 1 give 0.0005 < 0.001, so k1 becomes 0 and the line case below runs.
            if ((Math.Abs(rdPrinK1) < (Math.Abs(rdPrinK2) / 1000.0)))
            {
                rdPrinK1 = 0.0;
            }

            if ((Math.Abs(rdPrinK2) < (Math.Abs(rdPrinK1) / 1000.0)))
            {
                rdPrinK2 = 0.0;
            }

            // Line case with one zero curvature: a line conic with parameter 1/sqrt(|dK|) and a
            // copy turned a further half turn. With k1 zero, dK is k2 and the turn is 0; with k2
            // zero, dK is k1 and the turn is a quarter turn. In the example above dK = 1, the
            // parameter is 1, and both lines go into the above list.
            if ((OblaVio.MathUtilities.DoubleCompare.Zero(rdPrinK1, 1e-10) ||
                 OblaVio.MathUtilities.DoubleCompare.Zero(rdPrinK2, 1e-10)))
            {
                double dK = rdPrinK1;
                double dDirection = (Math.PI / 2.0);

                if ((OblaVio.MathUtilities.DoubleCompare.Zero(dK, 1e-10)))
                {
                    dK = rdPrinK2;
                    dDirection = 0.0;
                }

                double dSemiMajVal = (1.0 / IwMath.Sqrt(Math.Abs(dK)));

                IwConic pLine = new IwConic(IwConicType.Line, dSemiMajVal, 0.0);
                pLine.Transform2D(dDirection, new IwVector2d(0.0, 0.0));

                IwConic pOppositeLine = new IwConic(IwConicType.Line, dSemiMajVal, 0.0);
                pOppositeLine.Transform2D((Math.PI + dDirection), new IwVector2d(0.0, 0.0));

                if ((dK > 0.0))
                {
                    crAboveDupinCurves.Add(pLine);
                    crAboveDupinCurves.Add(pOppositeLine);
                }
                else
                {
                    crBelowDupinCurves.Add(pLine);
                    crBelowDupinCurves.Add(pOppositeLine);
                }
            }
            else if ((rdPrinK1 * rdPrinK2) > 0.0)
            {
                double dSemiMajVal = (1.0 / IwMath.Sqrt(Math.Abs(rdPrinK1)));
                double dSemiMinVal = (1.0 / IwMath.Sqrt(Math.Abs(rdPrinK2)));

                IwConic pEllipse = new IwConic(IwConicType.Ellipse, dSemiMajVal, dSemiMinVal);
                if ((rdPrinK1 > 0.0))
                {
                    crAboveDupinCurves.Add(pEllipse);
                }
                else
                {
                    crBelowDupinCurves.Add(pEllipse);
                }
            }
            else if ((rdPrinK1 * rdPrinK2) < 0.0)
            {
                double dSemiMajVal = (1.0 / IwMath.Sqrt(Math.Abs(rdPrinK1)));
                double dSemiMinVal = (1.0 / IwMath.Sqrt(Math.Abs(rdPrinK2)));

                IwConic pHyperPara = new IwConic(IwConicType.Hyperbola, dSemiMajVal, dSemiMinVal);
                if ((rdPrinK1 > 0.0))
                {

                    crAboveDupinCurves.Add(pHyperPara);
                }
                else
                {
                    crBelowDupinCurves.Add(pHyperPara);
                }

                pHyperPara = new IwConic(IwConicType.Hyperbola, dSemiMajVal, dSemiMinVal);
                pHyperPara.Transform2D(Math.PI, IwVector2d.Zero);
                if ((rdPrinK1 > 0.0))
                {

                    crAboveDupinCurves.Add(pHyperPara);
                }
                else
                {
                    crBelowDupinCurves.Add(pHyperPara);
                }

                pHyperPara = new IwConic(IwConicType.Hyperbola, dSemiMinVal, dSemiMajVal);
                pHyperPara.Transform2D(Math.PI / 2.0, IwVector2d.Zero);
                if ((rdPrinK2 > 0.0))
                {

                    crAboveDupinCurves.Add(pHyperPara);
                }
                else
                {
                    crBelowDupinCurves.Add(pHyperPara);
                }

                pHyperPara = new IwConic(IwConicType.Hyperbola, dSemiMinVal, dSemiMajVal);
                pHyperPara.Transform2D(Math.PI * 1.5, IwVector2d.Zero);
                if ((rdPrinK2 > 0.0))
                {

                    crAboveDupinCurves.Add(pHyperPara);
                }
                else
                {
                    crBelowDupinCurves.Add(pHyperPara);
                }
            }
        }

        /// <summary>
        /// Recursive search over node pairs in Intersect mode; branches that
        /// BranchMayContainAnswers rejects are dropped, and other modes defer to the base class.
        /// </summary>
        public override void SolveBranch(int tree0Node, int tree1Node)
        {
            if (!BranchMayContainAnswers(tree0Node, tree1Node, 0))
            {
                return;
            }

            if (m_eSolverOperation == IwSolverOperationType.Intersect)
            {
                // At a leaf pair, LocalSolve runs with m_dClosestValue reset to the sentinel. If
                // the value stays there, because of an early return or no box overlap, nothing
                // more is added; otherwise a 4-variable seed for the closest pair is appended
                // after the one LocalSolve added.
                if (AreReadyForLocalSolve(tree0Node, tree1Node, 0))
                {
                    bool bNeedsMoreSubdivision;
                    m_dClosestValue = 1.7976931348623158e+307;
                    LocalSolve(tree0Node, tree1Node, 0, out bNeedsMoreSubdivision);



                    if (m_dClosestValue < 1.7976931348623158e+307)
                    {

                        IwSolution sSolution = new IwSolution();
                        sSolution.m_eSolutionType = IwSolutionType.SingleValue;
                        sSolution.m_lNumVariables = 4;
                        sSolution.m_apNodes[0] = m_apNodes[0];
                        sSolution.m_apNodes[1] = m_apNodes[1];
                        sSolution.m_vStart[0] = m_sUVS[0].x;
                        sSolution.m_vStart[1] = m_sUVS[0].y;
                        sSolution.m_vStart[2] = m_sUVS[1].x;
                        sSolution.m_vStart[3] = m_sUVS[1].y;
                        m_pSolutions.Add(sSolution);
                    }

                    return;
                }
                else
                {
                    // Subdivide
                    IwInt3d rChild1 = new IwInt3d();
                    // Subdivide fills the two child pairs, and each is then searched in turn.
                    IwInt3d rChild2 = new IwInt3d();
                    IwInt3d sNode = new IwInt3d(tree0Node, tree1Node, 0);
                    Subdivide(sNode, ref rChild1, ref rChild2);
                    SolveBranch(rChild1);
                    SolveBranch(rChild2);
                }
            }
            else
            {
                base.SolveBranch(tree0Node, tree1Node);
            }
        }

        /// <summary>
        /// The traversal order is never swapped; the index to split comes from
        /// my_find_largest_non_leaf.
        /// </summary>
        internal override void FindBestSubdivisionNode(int tree0Node, int tree1Node, int tree2Node, out int rlBestSubdivisionIndex, out bool rbSwapTraversalOrder)
        {
            rbSwapTraversalOrder = false;
            rlBestSubdivisionIndex = my_find_largest_non_leaf(m_lNumTrees, tree0Node, tree1Node, m_apTrees);
        }

        /// <summary>
        /// Appends crSingVec after the first rlSingCount entries and increments the count, unless a
        /// stored entry has a dot product above 0.9 with it. Example: stored (1,0,0) and new
        /// (0.95,0.31,0) give 0.95, so the new vector is dropped; (0,1,0) gives 0 and is added.
        /// Opposite directions give negative products, so both are kept. The span needs room for
        /// one more entry.
        /// </summary>
        internal static void my_add_sing_dir(IwVector3d crSingVec, ref int rlSingCount, Span<IwVector3d> aSingDirections)
        {

            bool bFound = false;
            for (int i = 0; i < rlSingCount; i++)
            {
                if (aSingDirections[i].Dot(crSingVec) > 0.9)
                {
                    bFound = true;
                }
            }

            if (!bFound)
            {
                aSingDirections[rlSingCount] = crSingVec;
                rlSingCount++;
            }
        }

        /// <summary>
        /// Returns 1 when node 1 counts as childless and 0 otherwise. A node counts as childless
        /// when it has no first child (-1), or when it is a Bezier surface node whose first child
        /// is not one.
        /// </summary>
        internal static int my_find_largest_non_leaf(int lNumTrees, int tree0Node, int tree1Node, IwTreeRef<int>[] m_apTrees)
        {
            int nNode1 = tree0Node;
            int nNode2 = tree1Node;
            var eNode1Aux = m_apTrees[0].GetNodeAuxDataType(nNode1);
            var eNode2Aux = m_apTrees[1].GetNodeAuxDataType(nNode2);

            bool bNode1NoChild = false;
            bool bNode2NoChild = false;

            int nNode1Child1 = m_apTrees[0].GetChild1OfNode(nNode1);
            int nNode2Child2 = m_apTrees[1].GetChild1OfNode(nNode2);
            if (nNode1Child1 != -1)
            {
                var eNode1Child1Aux = m_apTrees[0].GetNodeAuxDataType(nNode1Child1);
                if ((eNode1Aux == IwAuxDataType.BezierSurface && eNode1Child1Aux != IwAuxDataType.BezierSurface))
                {
                    bNode1NoChild = true;
                }
            }
            else
            {
                bNode1NoChild = true;
            }

            if (nNode2Child2 != -1)
            {
                var dNode2Child2Aux = m_apTrees[1].GetNodeAuxDataType(nNode2Child2);
                if ((eNode2Aux == IwAuxDataType.BezierSurface && dNode2Child2Aux != IwAuxDataType.BezierSurface))
                {
                    bNode2NoChild = true;
                }
            }
            else
            {
                bNode2NoChild = true;
            }

            if (bNode1NoChild)
            {
                return 1;
            }
            else
            {
                return 0;
            }

        }
    }
}
