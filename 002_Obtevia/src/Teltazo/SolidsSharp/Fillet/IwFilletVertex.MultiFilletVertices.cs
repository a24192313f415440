using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia;

namespace Teltazo.SolidsSharp.Fillet;

/// <summary>
/// The corner vertex computations that meet two or more fillets: rails crossing on a common
/// face, fillet surfaces crossing, three fillets meeting, and the cross section at a corner.
/// A vertex whose fillet surfaces are not computed yet is left unprocessed (the corners are
/// computed again once the fillets exist); one whose solve fails gets SolverNotConverge.
/// </summary>
public partial class IwFilletVertex
{
    /// <summary>
    /// The point where the rails of the vertex's two fillets cross on the common face (the
    /// point class face): both solvers' equations solved together with the face point shared
    /// (IwFilletSolver.RailRailIntersect), started from the filleted vertex's foot on the face.
    /// Both rail ends get their intersection point; the vertex lies on the face.
    /// </summary>
    public void CalcRailIntRail()
    {
        var geoms = new List<IwFilletGeom>();
        GetFilletGeoms(geoms);
        IwFace pFace = PointClassObject as IwFace;
        if (geoms.Count < 2 || pFace == null || m_cpCorner == null)
        {
            IwAssert.Fails();
            return;
        }
        IwFilletGeom pGeom0 = geoms[0];
        IwFilletGeom pGeom1 = geoms[1];
        IwFilletSolver pSolver0 = pGeom0.FilletSolver;
        IwFilletSolver pSolver1 = pGeom1.FilletSolver;
        int lRail0 = pSolver0.FindIndexOfRailOnFace(pFace);
        int lRail1 = pSolver1.FindIndexOfRailOnFace(pFace);
        if (lRail0 > 1 || lRail1 > 1)
        {
            StatusOfVertex = IwFilStatus.SolverNotConverge;
            return;
        }

        IwSurface pSurface = pFace.Surface;
        IwVector2d vGuess = my_closest_uv(pSurface, m_cpCorner.FilletedVertex.Point, pSolver0.ApproximationTol);
        IwFilletVertexuse pVU0 = GetVUAtRailEnd(pGeom0, null);
        IwFilletVertexuse pVU1 = GetVUAtRailEnd(pGeom1, pVU0);
        pSolver0.RailRailIntersect(vGuess, lRail0, pSolver1, lRail1, out bool bFound, pVU0.IntersectionPoint, pVU1.IntersectionPoint);
        if (!bFound)
        {
            StatusOfVertex = IwFilStatus.SolverNotConverge;
            return;
        }
        IwVector2d vUV = pVU0.IntersectionPoint.m_vUVCurvePV[lRail0, 0];
        pSurface.EvaluatePoint(vUV, out IwVector3d vPoint);
        Point = vPoint;
        SetOriginalUV(vUV);
        StatusOfVertex = IwFilStatus.Processed;
    }

    /// <summary>
    /// The point where the fillet surfaces of the vertex's two fillets cross, nearest the
    /// vertex's present point (or the filleted vertex): the two surfaces are intersected in the
    /// plane through that point normal to their intersection direction there. The vertexuses
    /// get the point's UV on their own fillet surface.
    /// </summary>
    public void CalcFilletIntFillet()
    {
        var geoms = new List<IwFilletGeom>();
        GetFilletGeoms(geoms);
        var surfaces = DistinctFilletSurfaces(geoms);
        if (surfaces.Count < 2)
        {
            return;
        }
        IwVector3d vGuess = Point.IsZeroVector() && m_cpCorner != null ? m_cpCorner.FilletedVertex.Point : Point;
        double dTol = geoms[0].FilletSolver.ApproximationTol;
        IwSurface pS0 = surfaces[0];
        IwSurface pS1 = surfaces[1];
        IwVector2d uv0 = my_closest_uv(pS0, vGuess, dTol);
        IwVector2d uv1 = my_closest_uv(pS1, vGuess, dTol);
        pS0.EvaluateNormal(uv0, true, true, out IwVector3d vPoint0, out IwVector3d vNormal0);
        pS1.EvaluateNormal(uv1, true, true, out _, out IwVector3d vNormal1);
        IwVector3d vDirection = vNormal0.CrossProduct(vNormal1);
        IwSolution solution = default;
        bool bFound = false;
        if (vDirection.Length() > 1.0e-10)
        {
            pS0.LocalSurfaceIntersect(pS0.NaturalUVDomain, pS1, pS1.NaturalUVDomain, 0.1 * dTol, uv0, uv1,
                (vPoint0 + vGuess) * 0.5, vDirection.Unit(), true, out bFound, ref solution);
        }
        if (!bFound || solution.m_vStart.m_dSolutionValue > dTol)
        {
            StatusOfVertex = IwFilStatus.SolverNotConverge;
            return;
        }
        uv0 = new IwVector2d(solution.m_vStart[0], solution.m_vStart[1]);
        uv1 = new IwVector2d(solution.m_vStart[2], solution.m_vStart[3]);
        pS0.EvaluatePoint(uv0, out IwVector3d vPoint);
        pS1.EvaluatePoint(uv1, out IwVector3d vOther);
        Point = (vPoint + vOther) * 0.5;
        SetUVsOnFilletSurfaces(pS0, uv0, pS1, uv1);
        StatusOfVertex = IwFilStatus.Processed;
    }

    /// <summary>
    /// The point where the fillets of the vertex's edges (two or three fillet surfaces, a
    /// bevelled corner) meet: the point nearest to all of them, found by projecting the running
    /// point onto every surface and averaging, started from the mean of the edges' other
    /// vertices (or the filleted vertex). It must lie within ten times the tolerance of every
    /// surface.
    /// </summary>
    public void CalcFilletInt2Fillets()
    {
        var edges = new List<IwEdge>();
        GetEdges(edges);
        var geoms = new List<IwFilletGeom>();
        IwVector3d vSum = IwVector3d.Zero;
        int lCount = 0;
        foreach (IwEdge pEdge in edges)
        {
            var euses = new List<IwEdgeuse>();
            pEdge.GetEdgeuses(euses);
            foreach (IwEdgeuse pEU in euses)
            {
                if (pEU is IwFilletEdgeuse pFEU && pFEU.FilletGeom != null && !geoms.Contains(pFEU.FilletGeom))
                {
                    geoms.Add(pFEU.FilletGeom);
                }
            }
            if (pEdge.GetOtherVertex(this) is IwFilletVertex pOther && pOther.IsProcessed())
            {
                vSum = vSum + pOther.Point;
                lCount++;
            }
        }
        var surfaces = DistinctFilletSurfaces(geoms);
        if (surfaces.Count < 2)
        {
            return;
        }
        double dTol = geoms[0].FilletSolver.ApproximationTol;
        IwVector3d vPoint = lCount > 0 ? vSum * (1.0 / lCount) : m_cpCorner.FilletedVertex.Point;
        var uvs = new IwVector2d[surfaces.Count];
        for (int i = 0; i < surfaces.Count; i++)
        {
            uvs[i] = my_closest_uv(surfaces[i], vPoint, dTol);
        }
        double dWorst = double.MaxValue;
        for (int lIter = 0; lIter < 200; lIter++)
        {
            IwVector3d vNext = IwVector3d.Zero;
            dWorst = 0.0;
            for (int i = 0; i < surfaces.Count; i++)
            {
                IwSolution solution = default;
                surfaces[i].LocalPointSolve(surfaces[i].NaturalUVDomain, IwSolverOperationType.Minimize, vPoint, uvs[i],
                    out bool bFound, ref solution);
                if (bFound)
                {
                    uvs[i] = new IwVector2d(solution.m_vStart[0], solution.m_vStart[1]);
                }
                surfaces[i].EvaluatePoint(uvs[i], out IwVector3d vFoot);
                dWorst = Math.Max(dWorst, vFoot.DistanceBetween(vPoint));
                vNext = vNext + vFoot;
            }
            vNext = vNext * (1.0 / surfaces.Count);
            double dMove = vNext.DistanceBetween(vPoint);
            vPoint = vNext;
            if (dMove < 1.0e-3 * dTol)
            {
                break;
            }
        }
        if (dWorst > 10.0 * dTol)
        {
            StatusOfVertex = IwFilStatus.SolverNotConverge;
            return;
        }
        Point = vPoint;
        StatusOfVertex = IwFilStatus.Processed;
    }

    /// <summary>
    /// The vertex at the cross section of its fillet through the corner's filleted vertex (a
    /// closed or tangent-continuous filleted edge, where the fillet meets itself or its tangent
    /// neighbour): the fillet's point in the plane through the filleted vertex normal to the
    /// filleted edge there. The vertex lies on its point-class face at its rail's contact point,
    /// its mate on the other face at the other contact point; the rail ends of both get the
    /// intersection point.
    /// </summary>
    public void CalcVertOnCrossSection(IwFilletCorner pOptCorner)
    {
        IwFilletCorner pCorner = pOptCorner ?? m_cpCorner;
        var geoms = new List<IwFilletGeom>();
        GetFilletGeoms(geoms);
        IwFace pFace = PointClassObject as IwFace;
        if (geoms.Count == 0 || pCorner == null || pFace == null)
        {
            IwAssert.Fails();
            return;
        }
        IwFilletSolver pSolver = geoms[0].FilletSolver;
        int lRail = pSolver.FindIndexOfRailOnFace(pFace);
        if (lRail > 1)
        {
            StatusOfVertex = IwFilStatus.SolverNotConverge;
            return;
        }
        IwVertex pFilleted = pCorner.FilletedVertex;
        IwVector3d vOrigin = pFilleted.Point;
        IwEdge pEdge = pSolver.GetEdgeuse(0).Edge;
        double t = pEdge.StartVertex == pFilleted ? pEdge.Interval.Min : pEdge.Interval.Max;
        Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
        pEdge.Curve.Evaluate(t, 1, true, aDerivs);
        if (aDerivs[1].IsZeroVector())
        {
            StatusOfVertex = IwFilStatus.SolverNotConverge;
            return;
        }

        var aDomains = new IwExtent2d[2];
        var aGuesses = new IwVector2d[2];
        for (int i = 0; i < 2; i++)
        {
            IwSurface pBase = pSolver.GetSurface(i).BaseSurface;
            aDomains[i] = pBase.NaturalUVDomain;
            IwFilletSolver.SetupOffsetExtension(pBase, ref aDomains[i], pSolver.SurfaceExtensionFactor);
            aGuesses[i] = my_closest_uv(pBase, vOrigin, pSolver.ApproximationTol);
        }
        var pnt = new IwTsectPnt();
        pSolver.PointOnPlaneSolve(vOrigin, aDerivs[1].Unit(), aDomains[0], aDomains[1], aGuesses[0], aGuesses[1], out bool bFound, pnt);
        if (!bFound)
        {
            StatusOfVertex = IwFilStatus.SolverNotConverge;
            return;
        }
        my_take_cross_section_point(this, pSolver, lRail, pnt);
        IwFilletVertex pMate = GetMate(0);
        if (pMate != null)
        {
            my_take_cross_section_point(pMate, pSolver, 1 - lRail, pnt);
        }
    }

    /// <summary>
    /// Puts the vertex at the contact point of the given rail of the solved cross section and
    /// gives its rail ends the intersection point.
    /// </summary>
    private static void my_take_cross_section_point(IwFilletVertex pVertex, IwFilletSolver pSolver, int lRail, IwTsectPnt crPoint)
    {
        IwVector2d vUV = crPoint.m_vUVCurvePV[lRail, 0];
        pSolver.GetSurface(lRail).BaseSurface.EvaluatePoint(vUV, out IwVector3d vPoint);
        pVertex.Point = vPoint;
        pVertex.SetOriginalUV(vUV);
        var vus = new List<IwVertexuse>();
        pVertex.GetVertexuses(vus);
        foreach (IwVertexuse pVU in vus)
        {
            if (pVU is IwFilletVertexuse pFVU)
            {
                var pCopy = new IwTsectPnt(crPoint);
                pCopy.m_dCurveParameter = crPoint.m_dCurveParameter;
                pFVU.IntersectionPoint = pCopy;
            }
        }
        pVertex.StatusOfVertex = IwFilStatus.Processed;
    }

    /// <summary>
    /// The fillet surfaces of the geoms, each once, leaving out geoms without one.
    /// </summary>
    private static List<IwSurface> DistinctFilletSurfaces(List<IwFilletGeom> geoms)
    {
        var surfaces = new List<IwSurface>();
        foreach (IwFilletGeom pGeom in geoms)
        {
            if (pGeom.FilletSurface != null && !surfaces.Contains(pGeom.FilletSurface))
            {
                surfaces.Add(pGeom.FilletSurface);
            }
        }
        return surfaces;
    }

    /// <summary>
    /// Gives each vertexuse on a fillet surface the vertex's UV on that surface.
    /// </summary>
    private void SetUVsOnFilletSurfaces(IwSurface pS0, IwVector2d uv0, IwSurface pS1, IwVector2d uv1)
    {
        var vus = new List<IwVertexuse>();
        GetVertexuses(vus);
        foreach (IwVertexuse pVU in vus)
        {
            if (pVU is IwFilletVertexuse pFVU && pFVU.Edgeuse is IwFilletEdgeuse pFEU && pFEU.FilletGeom != null)
            {
                if (pFEU.FilletGeom.FilletSurface == pS0)
                {
                    pFVU.PointInUV = uv0;
                }
                else if (pFEU.FilletGeom.FilletSurface == pS1)
                {
                    pFVU.PointInUV = uv1;
                }
            }
        }
    }

    /// <summary>
    /// The UV of the point of the surface nearest the given one (a global solve over the
    /// surface's domain).
    /// </summary>
    internal static IwVector2d my_closest_uv(IwSurface pSurface, IwVector3d crPoint, double dTol)
    {
        using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> solutions))
        {
            pSurface.GlobalPointSolve(pSurface.NaturalUVDomain, IwSolverOperationType.Minimize, crPoint, dTol, null,
                IwSolutionRequestedType.Single, solutions);
            if (solutions.Count == 0)
            {
                return pSurface.NaturalUVDomain.Evaluate(0.5, 0.5);
            }
            return new IwVector2d(solutions[0].m_vStart[0], solutions[0].m_vStart[1]);
        }
    }
}
