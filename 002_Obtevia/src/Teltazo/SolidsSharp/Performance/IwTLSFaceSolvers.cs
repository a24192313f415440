/*
 * Face-side local solvers for the topology solver. Each takes one object pair from the tree search
 * and runs a curve–surface or surface–surface solve on the face's underlying surface. Results go
 * into the shared IwTopologySolver through AddSortedSolution. IwTLSEdgeFace filters edges by the
 * solver's topology map, loads the edge into the inherited curve fields and then hands off to
 * IwTLSCurveFace. For projected operations, silhouette curves of a face replace the surface solve
 * and are solved one at a time. m_bSwapOrder reorders the recorded objects and parameters to match
 * the caller's order, and for signed operations it flips signs.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;

namespace Teltazo.SolidsSharp.Performance
{
    /// <summary>
    /// Solves one curve against one face. The curve comes from inherited fields: m_pCurve and
    /// m_vInterval, plus m_pCurveEdge or m_pCurveFace when present. Those fields must be set before
    /// SolveIt, as BrepCurveSolve does through SetCurve and IwTLSEdgeFace does directly.
    /// </summary>
    internal class IwTLSCurveFace : IwTLSCurve
    {
        /// <summary>
        /// bSwapOrder false means pairs arrive as (curve, face); true means (face, curve).
        /// </summary>
        internal IwTLSCurveFace(IwTopologySolver rTopologySolver, bool bSwapOrder) : base(rTopologySolver, bSwapOrder)
        {
        }

        /// <summary>
        /// The face comes from pObj2, or from pObj1 when the order is swapped. The other argument
        /// is not read; the curve is taken from the fields instead.
        /// </summary>
        internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
        {
            // sObjects only records the two objects in caller order, so that they can be copied
            // into every accepted solution; slot 1 is cleared before it is filled.
            IwSolution sObjects = new();
            sObjects.m_apObjects[1] = null!;
            IwFace pFace;
            // iIndex counts the recorded objects and always ends at 2; it is later stored as
            // m_lNumObjects.
            int iIndex = 0;
            if (!m_bSwapOrder)
            {
                pFace = (IwFace)pObj2;
                // The curve is recorded by its most specific owner: the edge if set, else the face
                // the curve lies on, else the bare curve.
                if (m_pCurveEdge is not null)
                    sObjects.m_apObjects[iIndex++] = (IwAObject)m_pCurveEdge;
                else if (m_pCurveFace is not null)
                    sObjects.m_apObjects[iIndex++] = (IwAObject)m_pCurveFace;
                else
                    sObjects.m_apObjects[iIndex++] = (IwAObject)m_pCurve;
                sObjects.m_apObjects[iIndex++] = (IwAObject)pFace;
            }
            else
            {
                pFace = (IwFace)pObj1;
                sObjects.m_apObjects[iIndex++] = (IwAObject)pFace;
                if (m_pCurveEdge is not null)
                    sObjects.m_apObjects[iIndex++] = (IwAObject)m_pCurveEdge;
                else if (m_pCurveFace is not null)
                    sObjects.m_apObjects[iIndex++] = (IwAObject)m_pCurveFace;
                else
                    sObjects.m_apObjects[iIndex++] = (IwAObject)m_pCurve;
            }

            using IwFace.FaceTrimCacheScoper pScoper = new(pFace, true);

            // A brep that is still open for editing fails the assertion. The trim cache scope
            // opened above lasts until the method returns, covering every classify call below.
            if (pFace.Brep!.EditingEnabled)
                IwAssert.Fails();

            // For projected operations the surface solve is replaced by curve–curve solves against
            // the face's silhouettes.
            if (m_rTopologySolver.m_bProjectedOperation)
            {
                List<IwCurve> aSil, aSilOnSurf;
                aSil = new();
                aSilOnSurf = new();
                // Silhouettes of the face along m_cpOptVectors come back as 3D curves in aSil and
                // matching UV curves in aSilOnSurf, paired by index.
                IwTopologySolver.my_get_face_silhouettes(pFace, m_rTopologySolver.m_cpOptVectors, m_rTopologySolver.m_d3dTolerance, aSil,
                    aSilOnSurf);
                for (int iCtr = 0; iCtr < aSil.Count; iCtr++)
                {
                    // Each silhouette becomes the second curve of a curve–curve solve. That solve
                    // copies this solver's first-curve fields and swap flag and records pFace as
                    // the face the silhouette lies on.
                    IwTLSCurveCurve pTC = new(m_rTopologySolver, m_bSwapOrder);
                    pTC.m_pCurve = m_pCurve;
                    pTC.m_pCurveEdge = m_pCurveEdge;
                    pTC.m_pCurveFace = m_pCurveFace;
                    pTC.m_vInterval = m_vInterval;
                    pTC.m_pSurfaceCurve = m_pSurfaceCurve;
                    var pCurve = aSil[iCtr];
                    pTC.m_pCurve2 = pCurve;
                    pTC.m_pCurveEdge2 = null;
                    pTC.m_vInterval2 = pCurve.NaturalInterval;
                    pTC.m_pCurveFace2 = pFace;
                    pTC.m_pSurfaceCurve2 = aSilOnSurf[iCtr];
                    pTC.SolveIt(pCurve, pCurve);
                }
            }
            else
            {
                // The sentinel is overwritten by GetBestAnswerSoFar for minimize, maximize and
                // signed categories. For example, a best squared value of 0.25 under Minimize
                // gives a limit of 0.5.
                double d3dTol = 1.7976931348623158e+307;
                m_rTopologySolver.GetBestAnswerSoFar(d3dTol, out d3dTol);
                double dSign = 1.0;
                // With the face first in a signed operation, the limit and the solution values in
                // the main path below are negated. For example, a limit of 0.5 becomes -0.5.
                if (m_bSwapOrder && m_rTopologySolver.m_eOperationCategory == IwOperationCategory.OperationSigned)
                    dSign = -1.0 * dSign;
                d3dTol *= dSign;
                using CollectionPool<IwSolution, List<IwSolution>>.Checkout coSolutions = ObjectPool.CheckoutList(4, out List<IwSolution> aSolutions);
                using CollectionPool<IwSolution, List<IwSolution>>.Checkout coFinalSolutions = ObjectPool.CheckoutList(4, out List<IwSolution> aFinalSolutions);
                // Intersection asks the surface for crossings of the curve within the face's UV
                // domain. The tolerance is widened by the face's own tolerance.
                if (m_rTopologySolver.m_eSolverOperation == IwSolverOperationType.IntersectCurveSurface3D)
                    pFace.Surface.GlobalCurveIntersect(pFace.UVDomain, m_pCurve!, m_vInterval, m_rTopologySolver.m_d3dTolerance + pFace.Tolerance,
                        aSolutions, false);
                else
                {
                    // Other operations pass the direction vectors unchanged, except the swapped
                    // SignedDirectedMinimize3D case.
                    IwVector3d[] aOpt = m_rTopologySolver.m_cpOptVectors;
                    IwVector3d[] aVec = new IwVector3d[4];
                    if (m_rTopologySolver.m_eSolverOperation == IwSolverOperationType.SignedDirectedMinimize3D && m_bSwapOrder)
                    {
                        // That case fills only slot 0 of a fresh four-slot array with the reversed
                        // first direction; the other slots keep their default value.
                        aVec[0] = -m_rTopologySolver.m_cpOptVectors[0];
                        aOpt = aVec;
                    }
                    pFace.Surface.GlobalCurveSolve(pFace.UVDomain, m_pCurve!, m_vInterval, m_rTopologySolver.m_eSolverOperation, m_rTopologySolver.m_d3dTolerance + pFace.Tolerance,
                        d3dTol, aOpt, IwSolutionRequestedType.All, aSolutions);
                }
                // Each surface solution holds the curve parameter in slot 0 and the surface u, v
                // in slots 1 and 2; the reads and rotations below rely on this layout.
                for (int iCtr = 0; iCtr < aSolutions.Count; iCtr++)
                {
                    IwSolution sCurveSurfaceSol = aSolutions[iCtr];
                    if (m_rTopologySolver.m_eSolverOperation == IwSolverOperationType.IntersectCurveSurface3D)
                    {
                        // A range whose curve parameters differ is broken up. The curve span is
                        // classified against the trimmed face, and each sub-interval whose
                        // midpoint lies on the face becomes its own solution.
                        if (sCurveSurfaceSol.m_eSolutionType == IwSolutionType.RangeOfValues &&
                    !IwMath.AreSame(sCurveSurfaceSol.m_vStart[0], sCurveSurfaceSol.m_vEnd[0]))
                        {
                            //	handle the common but failbot case of solver returning interval when we want points, we break up range to get points by classifying 
                            IwExtent1d oRange = new(sCurveSurfaceSol.m_vStart[0], sCurveSurfaceSol.m_vEnd[0]);
                            IwCurveClass cc = new(m_pCurve!, oRange, null, m_rTopologySolver.m_d3dTolerance);
                            pFace.CurveOnClassify(true, cc, false);
                            for (int i = 0; i < cc.Intervals.Count; i++)
                            {
                                IwCurveInterval ccint = cc.Intervals[i];
                                // Only intervals classified as Face are kept, so parts of the span
                                // outside the trim produce nothing.
                                if (ccint.MidPointClass!.PointClass == IwPointClassType.Face)
                                {
                                    sCurveSurfaceSol.m_vStart[0] = ccint.Interval.Min;
                                    sCurveSurfaceSol.m_vEnd[0] = ccint.Interval.Max;
                                    //	need to get the uvs too.
                                    IwVector3d oStartPt, oEndPt;
                                    IwSolution pSol;
                                    oStartPt = new IwVector3d();
                                    oEndPt = new IwVector3d();
                                    m_pCurve!.EvaluatePoint(ccint.Interval.Min, out oStartPt);
                                    m_pCurve.EvaluatePoint(ccint.Interval.Max, out oEndPt);
                                    // Endpoint UVs come from projecting each 3D endpoint back onto
                                    // the surface with twice the combined tolerance. The first
                                    // result is taken, and aFinalSolutions is reused for both
                                    // ends.
                                    pFace.Surface.GlobalPointSolve(pFace.UVDomain, IwSolverOperationType.IntersectCurveSurface3D, oStartPt,
                                               2.0 * (m_rTopologySolver.m_d3dTolerance + pFace.Tolerance), null, IwSolutionRequestedType.All, aFinalSolutions);
                                    // An interval is dropped without being added whenever either
                                    // endpoint finds no surface point.
                                    if (aFinalSolutions.Count == 0)
                                        continue;	//	point was off surface, no uvs available.
                                    pSol = aFinalSolutions[0];
                                    sCurveSurfaceSol.m_vStart[1] = pSol.m_vStart[0];
                                    sCurveSurfaceSol.m_vStart[2] = pSol.m_vStart[1];
                                    pFace.Surface.GlobalPointSolve(pFace.UVDomain, IwSolverOperationType.IntersectCurveSurface3D, oEndPt,
                                               2.0 * (m_rTopologySolver.m_d3dTolerance + pFace.Tolerance), null, IwSolutionRequestedType.All, aFinalSolutions);
                                    if (aFinalSolutions.Count == 0)
                                        continue;	//	point was off surface, no uvs available.
                                    pSol = aFinalSolutions[0];
                                    sCurveSurfaceSol.m_vEnd[1] = pSol.m_vStart[0];
                                    sCurveSurfaceSol.m_vEnd[2] = pSol.m_vStart[1];
                                    // The recorded objects are copied in caller order, and a slot
                                    // holding the face's bare surface is replaced by the face
                                    // itself.
                                    sCurveSurfaceSol.m_apObjects[0] = sObjects.m_apObjects[0];
                                    sCurveSurfaceSol.m_apObjects[1] = sObjects.m_apObjects[1];
                                    if (sObjects.m_apObjects[0] == (object)pFace.Surface)
                                        sCurveSurfaceSol.m_apObjects[0] = pFace;
                                    if (sObjects.m_apObjects[1] == (object)pFace.Surface)
                                        sCurveSurfaceSol.m_apObjects[1] = pFace;
                                    sCurveSurfaceSol.m_lNumObjects = iIndex;
                                    sCurveSurfaceSol.m_lNumVariables = 3;
                                    // This is the same rotation as the main path below; it runs
                                    // before the solution is added.
                                    if (m_bSwapOrder)
                                    {
                                        double dTmp;
                                        dTmp = sCurveSurfaceSol.m_vStart[0];
                                        sCurveSurfaceSol.m_vStart[0] = sCurveSurfaceSol.m_vStart[1];
                                        sCurveSurfaceSol.m_vStart[1] = sCurveSurfaceSol.m_vStart[2];
                                        sCurveSurfaceSol.m_vStart[2] = dTmp;
                                        if (sCurveSurfaceSol.m_eSolutionType == IwSolutionType.RangeOfValues)
                                        {
                                            dTmp = sCurveSurfaceSol.m_vEnd[0];
                                            sCurveSurfaceSol.m_vEnd[0] = sCurveSurfaceSol.m_vEnd[1];
                                            sCurveSurfaceSol.m_vEnd[1] = sCurveSurfaceSol.m_vEnd[2];
                                            sCurveSurfaceSol.m_vEnd[2] = dTmp;
                                        }
                                    }
                                    // Each surviving sub-interval is inserted in order of solution
                                    // value.
                                    m_rTopologySolver.AddSortedSolution(sCurveSurfaceSol, IwSortKeyType.BySolutionValue);
                                }
                            }
                            // After splitting, the original range is never added as a whole.
                            continue;
                        }
                        // A point hit, or a range with equal ends, is classified by its start UV.
                        // Only an Outside result discards it; any other class keeps it.
                        IwVector2d uv = new(sCurveSurfaceSol.m_vStart[1],
                            sCurveSurfaceSol.m_vStart[2]);
                        IwPointClass pc = new();
                        pFace.PointClassify(uv, false, false, ref pc);
                        if (pc.PointClass == IwPointClassType.Outside)
                            continue;
                    }
                    // Objects are copied in caller order, and the face replaces its own bare
                    // surface so that callers receive topology rather than geometry.
                    sCurveSurfaceSol.m_apObjects[0] = sObjects.m_apObjects[0];
                    sCurveSurfaceSol.m_apObjects[1] = sObjects.m_apObjects[1];
                    if (sObjects.m_apObjects[0] == (object)pFace.Surface)
                        sCurveSurfaceSol.m_apObjects[0] = pFace;
                    if (sObjects.m_apObjects[1] == (object)pFace.Surface)
                        sCurveSurfaceSol.m_apObjects[1] = pFace;
                    // There are two objects and three variables: one curve parameter plus u and v
                    // on the surface.
                    sCurveSurfaceSol.m_lNumObjects = iIndex;
                    sCurveSurfaceSol.m_lNumVariables = 3;
                    // For example, [t, u, v] = [0.3, 0.1, 0.9] becomes [0.1, 0.9, 0.3], matching
                    // the face-then-curve object order. End values are rotated only for ranges.
                    if (m_bSwapOrder)
                    {
                        double dTmp;
                        dTmp = sCurveSurfaceSol.m_vStart[0];
                        sCurveSurfaceSol.m_vStart[0] = sCurveSurfaceSol.m_vStart[1];
                        sCurveSurfaceSol.m_vStart[1] = sCurveSurfaceSol.m_vStart[2];
                        sCurveSurfaceSol.m_vStart[2] = dTmp;
                        if (sCurveSurfaceSol.m_eSolutionType == IwSolutionType.RangeOfValues)
                        {
                            dTmp = sCurveSurfaceSol.m_vEnd[0];
                            sCurveSurfaceSol.m_vEnd[0] = sCurveSurfaceSol.m_vEnd[1];
                            sCurveSurfaceSol.m_vEnd[1] = sCurveSurfaceSol.m_vEnd[2];
                            sCurveSurfaceSol.m_vEnd[2] = dTmp;
                        }
                    }
                    // dSign is -1 only for swapped signed operations, so other results keep their
                    // value.
                    sCurveSurfaceSol.m_vStart.m_dSolutionValue *= dSign;
                    if (sCurveSurfaceSol.m_eSolutionType == IwSolutionType.RangeOfValues)
                        sCurveSurfaceSol.m_vEnd.m_dSolutionValue *= dSign;
                    m_rTopologySolver.AddSortedSolution(sCurveSurfaceSol, IwSortKeyType.BySolutionValue);
                }
            }
        }
    }

    /// <summary>
    /// Edge-against-face solver: the edge is turned into the curve form that IwTLSCurveFace
    /// consumes.
    /// </summary>
    internal class IwTLSEdgeFace : IwTLSCurveFace
    {
        internal IwTLSEdgeFace(IwTopologySolver rTopologySolver, bool bSwapOrder) : base(rTopologySolver, bSwapOrder)
        {
        }
        /// <summary>
        /// Asserts that both objects are present and typed for the order given by m_bSwapOrder,
        /// then picks out the edge.
        /// </summary>
        internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
        {
            IwAssert.IsTrue(pObj1 is not null && pObj2 is not null);
            IwEdge pEdge;
            if (!m_bSwapOrder)
            {
                IwAssert.IsTrue(pObj1 is IwEdge);
                IwAssert.IsTrue(pObj2 is IwFace);
                pEdge = (IwEdge)pObj1;
            }
            else
            {
                IwAssert.IsTrue(pObj1 is IwFace);
                IwAssert.IsTrue(pObj2 is IwEdge);
                pEdge = (IwEdge)pObj2;
            }
            // When the solver has a topology map, edges missing from it are skipped with no
            // solutions.
            if (!m_rTopologySolver.SolveForThisTopology(pEdge))
                return;
            // The fields must be set before the base call, which reads them. Because m_pCurveEdge
            // is set, the base records the edge, not its curve, and searches only the edge's
            // interval.
            m_pCurveEdge = pEdge;
            m_vInterval = m_pCurveEdge.Interval;
            m_pCurve = m_pCurveEdge.Curve;
            // The edge's curve takes the edge's argument slot, so the base still finds the face in
            // the position it expects.
            if (m_bSwapOrder)
                base.SolveIt(pObj1, pEdge.Curve);
            else
                base.SolveIt(pEdge.Curve, pObj2);
        }
    }

    /// <summary>
    /// Face-against-face solver, used by SolveTwoTrees for face-tree pairs.
    /// </summary>
    internal class IwTLSFaceFace : IwTopoLocalSolver
    {
        internal IwTLSFaceFace(IwTopologySolver rTopologySolver, bool bSwapOrder) : base(rTopologySolver, bSwapOrder) { }
        /// <summary>
        /// Accepts only two faces in unswapped order.
        /// </summary>
        internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
        {
            IwAssert.IsTrue(pObj1 is not null && pObj2 is not null);
            IwAssert.IsTrue(pObj1 is IwFace);
            IwAssert.IsTrue(pObj2 is IwFace);
            IwAssert.IsTrue(!m_bSwapOrder);

            IwFace pFace1, pFace2;
            pFace1 = (IwFace)pObj1;
            pFace2 = (IwFace)pObj2;

            // Both faces keep their trim caches for the whole solve, including the nested
            // curve–face solves.
            using (new IwFace.FaceTrimCacheScoper(pFace1, true))
            using (new IwFace.FaceTrimCacheScoper(pFace2, true))
            {
                if (pFace1.Brep!.EditingEnabled || pFace2.Brep!.EditingEnabled)
                    IwAssert.Fails();

                // The limit is derived the same way as in IwTLSCurveFace.
                double d3dTol = 1.7976931348623158e+307;
                m_rTopologySolver.GetBestAnswerSoFar(d3dTol, out d3dTol);
                double dSign = 1.0;
                if (m_bSwapOrder && m_rTopologySolver.m_eOperationCategory == IwOperationCategory.OperationSigned)
                    dSign = -1.0 * dSign;
                d3dTol *= dSign;
                // Projected operations take the silhouettes of the first face only. Each one is
                // solved against the second face by a curve–face solver that records the first
                // face as the curve's owner.
                if (m_rTopologySolver.m_bProjectedOperation)
                {
                    List<IwCurve> aSil;
                    List<IwCurve> aSilOnSurf;
                    aSil = new();
                    aSilOnSurf = new();
                    IwTopologySolver.my_get_face_silhouettes(pFace1, m_rTopologySolver.m_cpOptVectors, m_rTopologySolver.m_d3dTolerance, aSil,
                        aSilOnSurf);
                    for (int iCtr = 0; iCtr < aSil.Count; iCtr++)
                    {
                        var pCurve = aSil[iCtr];
                        IwTLSCurveFace pTC = new(m_rTopologySolver, m_bSwapOrder)
                        {
                            m_pCurve = pCurve,
                            m_pCurveFace = pFace1,
                            m_pCurveEdge = null,
                            m_vInterval = pCurve.NaturalInterval,
                            m_pSurfaceCurve = aSilOnSurf[iCtr]
                        };
                        // The curve–face solver reads the face from pObj2 when unswapped, so
                        // pFace2 is passed in both slots.
                        pTC.SolveIt(pFace2, pFace2);
                    }
                }
                else
                {
                    using CollectionPool<IwSolution, List<IwSolution>>.Checkout checkout = ObjectPool.CheckoutList(4, out List<IwSolution> aSolutions);
                    // One surface–surface solve runs over both UV domains. Unlike the curve–face
                    // path, it uses the solver's tolerance without face tolerances and the
                    // solver's requested solution type.
                    pFace1!.Surface.GlobalSurfaceSolve(pFace1.UVDomain, pFace2!.Surface!, pFace2.UVDomain,
                        m_rTopologySolver.m_eSolverOperation, m_rTopologySolver.m_d3dTolerance, d3dTol,
                        m_rTopologySolver.m_cpOptVectors, m_rTopologySolver.m_eSolutionRequested, aSolutions);
                    for (int iCtr = 0; iCtr < aSolutions.Count; iCtr++)
                    {
                        IwSolution sSolution = aSolutions[iCtr];
                        // Each solution has four variables: u, v on the first face, then u, v on
                        // the second face, which is the layout GetPointFromSolution reads.
                        sSolution.m_apObjects[0] = pFace1;
                        sSolution.m_apObjects[1] = pFace2;
                        sSolution.m_lNumObjects = 2;
                        sSolution.m_lNumVariables = 4;
                        sSolution.m_vStart.m_dSolutionValue *= dSign;
                        if (sSolution.m_eSolutionType == IwSolutionType.RangeOfValues)
                            sSolution.m_vEnd.m_dSolutionValue *= dSign;
                        m_rTopologySolver.AddSortedSolution(sSolution, IwSortKeyType.BySolutionValue);
                    }
                }
            }
        }
    }
}
