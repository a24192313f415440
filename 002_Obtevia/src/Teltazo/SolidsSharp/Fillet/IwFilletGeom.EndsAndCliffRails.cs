using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet {
public partial class IwFilletGeom {

    /// <summary>The status the analytic fillet computations return when they made the fillet.</summary>
    private const IwStatus PL_RET_SUCCESS = IwStatus.Success;

    /// <summary>
    /// Closes one end of the fillet (lEndIndex 0 at the rails' start, 1 at their end) with an
    /// end edge between the two rails' end vertices, which the face boundary then follows
    /// (it joins the side edgeuses). With IW_BT_INT_SIDEFACE and a side face the rails' ends
    /// are first moved to where the rails cross the side face and the end is the fillet
    /// surface's intersection with that face (a FILLET_X_SIDE_FACE edge); otherwise (minimal,
    /// maximal and natural ends, whose rail points are already set) it is the cross section
    /// between the two rail ends on the fillet surface (a FILLET_END edge). An end edge made
    /// before for the same vertices is computed again instead of doubled.
    /// </summary>
    public void CreateEndCurve(int lEndIndex, IwBoundaryTrimmingType eTrimType, IwFace? pOptSideFace = null)
    {
        IwAssert.NotNull(FilletSurface);
        if (eTrimType == IwBoundaryTrimmingType.IW_BT_INT_SIDEFACE && pOptSideFace != null) {
            for (int i = 0; i < 2; i++) {
                MoveRailEndToFace(i, lEndIndex, pOptSideFace);
            }
        }
        IwFilletVertex pV0 = GetRailVertex(0, lEndIndex)!;
        IwFilletVertex pV1 = GetRailVertex(1, lEndIndex)!;

        IwFilletEdge? pEndEdge = null;
        foreach (IwFilletEdgeuse pSideEU in m_vSideEUs) {
            IwEdge pEdge = pSideEU.Edge!;
            IwVertex pA = pEdge.Vertex;
            IwVertex pB = pEdge.GetOtherVertex(pA);
            if ((pA == pV0 && pB == pV1 || pA == pV1 && pB == pV0) && pEdge is IwFilletEdge pFilletEdge
                && (pFilletEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_FILLET_END
                    || pFilletEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE)) {
                pEndEdge = pFilletEdge;
                break;
            }
        }
        if (pEndEdge == null) {
            IwFilletBrep pPseudoBrep = m_pFilletSolver!.FilletExecutive!.PseudoBrep!;
            IwFilletEdge.MakeFilletEdge(pPseudoBrep, pV0, pV1, out pEndEdge, null);
            ((IwFilletEdgeuse)pEndEdge.PrimaryEdgeuse!).FilletGeom = this;
            m_vEdges.Add(pEndEdge);
        }
        pEndEdge.Curve?.Unlink();
        if (eTrimType == IwBoundaryTrimmingType.IW_BT_INT_SIDEFACE && pOptSideFace != null) {
            pEndEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE);
            pEndEdge.SetOriginalFace(pOptSideFace);
            pEndEdge.CalcFilletIntSideFace(null);
        } else {
            pEndEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_FILLET_END);
            pEndEdge.CalcFilletEnd(null);
        }
    }

    /// <summary>
    /// Moves the rail's end vertex to the rail's crossing with the face's surface nearest the
    /// present end (the rail point class becomes the face).
    /// </summary>
    private void MoveRailEndToFace(int lRailIndex, int lEndIndex, IwFace pFace)
    {
        IwFilletEdge pRail = GetRail(lRailIndex)!;
        IwCurve pCurve = pRail.Curve!;
        IwExtent1d vInterval = pRail.Interval;
        IwFilletVertex pVertex = GetRailVertex(lRailIndex, lEndIndex)!;
        double dTol = m_pFilletSolver!.ApproximationTol;
        using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> solutions)) {
            pFace.Surface.GlobalCurveIntersect(pFace.Surface.NaturalUVDomain, pCurve, vInterval, dTol, solutions);
            if (solutions.Count == 0) {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }
            double dBest = double.MaxValue;
            double t = solutions[0].m_vStart[0];
            foreach (IwSolution solution in solutions) {
                pCurve.EvaluatePoint(solution.m_vStart[0], out IwVector3d p);
                double d = p.DistanceBetween(pVertex.Point);
                if (d < dBest) {
                    dBest = d;
                    t = solution.m_vStart[0];
                }
            }
            IwPointClass pointClass = default;
            pointClass.PointClass = IwPointClassType.Face;
            pointClass.ObjectUsed = pFace;
            pointClass.CrvParameter = t;
            SetUpRailPoint(lRailIndex, lEndIndex, t, pointClass);
        }
    }

    /// <summary>
    /// Trims the rail pieces of a cliff rollover (each rail with its split-off pieces) to their
    /// vertices: each piece's curve and both UV curves are cut to the parameters of its two
    /// vertices; a piece that lost its UV curve in the split gets the fillet surface's boundary
    /// line (its UV on the fillet) or its curve dropped on its face (its mate's UV) again.
    /// </summary>
    public void TrimCliffRails()
    {
        IwSurface pSurface = FilletSurface!;
        IwAssert.NotNull(pSurface);
        IwExtent2d vDomain = pSurface.NaturalUVDomain;
        double dTol = m_pFilletSolver!.ApproximationTol;
        for (int i = 0; i < 2; i++) {
            var pieces = new List<IwFilletEdge> { m_vRails[i] };
            pieces.AddRange(i == 0 ? m_vOtherRails1 : m_vOtherRails2);
            foreach (IwFilletEdge pPiece in pieces) {
                IwCurve pCurve = pPiece.Curve!;
                IwExtent1d vInterval = pCurve.NaturalInterval;
                var pPrimary = (IwFilletEdgeuse)pPiece.PrimaryEdgeuse!;
                var pMate = (IwFilletEdgeuse)pPrimary.Mate!;
                if (pPrimary.UVTrimCurvePointer == null) {
                    pCurve.EvaluatePoint(vInterval.Evaluate(0.5), out IwVector3d vMid);
                    double dV = DistanceToBoundary(pSurface, vDomain.Min.y, vMid) <= DistanceToBoundary(pSurface, vDomain.Max.y, vMid)
                        ? vDomain.Min.y : vDomain.Max.y;
                    IwCurve pLine = IwCurve.CreateLineSegment(2, true, new IwVector3d(vDomain.Min.x, dV, 0.0),
                        new IwVector3d(vDomain.Max.x, dV, 0.0));
                    pLine.EditParameterization(vInterval);
                    pPrimary.CurveUV = pLine;
                }
                if (pMate.UVTrimCurvePointer == null && pPiece.OriginalFace != null) {
                    IwSurface pFaceSurface = pPiece.OriginalFace.Surface;
                    var dropped = new List<IwCurve>();
                    pFaceSurface.DropCurve(pFaceSurface.NaturalUVDomain, pCurve, vInterval, dTol, out _, out _, dropped);
                    if (dropped.Count > 0) {
                        pMate.CurveUV = dropped[0];
                    }
                }
                var pStart = (IwFilletVertex)pPiece.Vertex;
                var pEnd = (IwFilletVertex)pPiece.GetOtherVertex(pStart);
                double t0 = ParameterOfPoint(pCurve, vInterval, pStart, vInterval.Min, dTol);
                double t1 = ParameterOfPoint(pCurve, vInterval, pEnd, vInterval.Max, dTol);
                if (Math.Abs(t1 - t0) < 1.0e-12) {
                    continue;
                }
                var vTrim = new IwExtent1d(Math.Min(t0, t1), Math.Max(t0, t1));
                IwExtent1d vCurveTrim = vTrim;
                pCurve.Trim(ref vCurveTrim);
                IwExtent1d vPrimaryTrim = vTrim;
                pPrimary.UVTrimCurvePointer!.Trim(ref vPrimaryTrim);
                IwExtent1d vMateTrim = vTrim;
                pMate.UVTrimCurvePointer?.Trim(ref vMateTrim);
                pPiece.Interval = vTrim;
            }
        }
    }

    /// <summary>
    /// The curve parameter of a processed vertex's point (the closest point), or the default.
    /// </summary>
    private static double ParameterOfPoint(IwCurve pCurve, IwExtent1d crInterval, IwFilletVertex pVertex, double dDefault, double dTol)
    {
        if (!pVertex.IsProcessed()) {
            return dDefault;
        }
        using (ObjectPool.CheckoutList<IwSolution>(2, out List<IwSolution> solutions)) {
            pCurve.GlobalPointSolve(crInterval, IwSolverOperationType.Minimize, pVertex.Point, dTol, null, null,
                IwSolutionRequestedType.Single, solutions);
            return solutions.Count > 0 ? solutions[0].m_vStart[0] : dDefault;
        }
    }

    /// <summary>
    /// Distance from the point to the surface's v-boundary at v, sampled at its ends and middle.
    /// </summary>
    private static double DistanceToBoundary(IwSurface pSurface, double v, IwVector3d crPoint)
    {
        IwExtent2d vDomain = pSurface.NaturalUVDomain;
        double dBest = double.MaxValue;
        for (int k = 0; k <= 2; k++) {
            pSurface.EvaluatePoint(new IwVector2d(vDomain.Min.x + 0.5 * k * (vDomain.Max.x - vDomain.Min.x), v), out IwVector3d p);
            dBest = Math.Min(dBest, p.DistanceBetween(crPoint));
        }
        return dBest;
    }
}
}
