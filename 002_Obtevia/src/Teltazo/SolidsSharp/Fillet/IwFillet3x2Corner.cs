/*
 * Reshapes the fillet topology at a vertex where two fillet solvers meet a third edge, the corner
 * kind that CornerType reports as IW_FCR_3_x_2. MakeCornerTopology builds the first vertices and
 * edges from the solver and non-solver edgeuses: either a blended triangle of cross-section edges,
 * or one edge where the two fillets cross. AdjustTopology later reads the IW_FV_RAIL_X_EDGEUSE
 * vertices built there and splits any whose two rail ends land too far apart on the topological
 * edge, handing the three-edge case to AdjustConcaveCornerTopology. CreateCornerPatch splits
 * m_vEdges so the base patch builder sees only the first three edges, then appends the rest back.
 * All of them share the inherited m_vVertices, m_vEdges, m_vSurfaces, m_dSetBackDist and the
 * m_bBlending, m_bBevel and m_bTopologyAdjusted flags.
 */
using Obtevia.Utils;
using System;
using System.Collections.Generic;

using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
namespace Teltazo.SolidsSharp.Fillet {


/// <summary>
/// Corner handler whose vertex and edge lists are filled by MakeCornerTopology and rewritten by
/// AdjustTopology or SqueezeEdge before CreateCornerPatch consumes them.
/// </summary>
public class IwFillet3x2Corner : IwFilletCorner
{
    public IwFillet3x2Corner(IwVertex cpVertex, List<IwEdgeuse> pSolverEUs, List<IwEdgeuse> pAllEUs, IwFilletExecutive pExec, double d3DApproximationTol, double dTangencyTolRadians)
        : base(cpVertex, pSolverEUs, pAllEUs, pExec, d3DApproximationTol, dTangencyTolRadians)
    {
    }

    /// <summary>
    /// Concave case: finds the first IW_FV_RAIL_X_EDGEUSE vertex carrying two fillet geoms and
    /// compares where each geom's rail ends on the topological edge. If the two points are within
    /// the edge tolerance it changes nothing; otherwise it adds a new rail vertex and, for larger
    /// gaps, a setback vertex, then rebuilds the edges between them.
    /// </summary>
    public void AdjustConcaveCornerTopology()
    {
        IwFilletVertex pRailXRail = null;
        List<IwFilletGeom> pvGeoms = new List<IwFilletGeom>();
        for (int i = 0; i < m_vVertices.Count; i++)
        {
            IwFilletVertex pVertex = m_vVertices[i];
            if (pVertex.TypeOfVertex == IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE)
            {
                pVertex.GetFilletGeoms(pvGeoms);
                if (pvGeoms.Count == 2)
                {
                    pRailXRail = pVertex;
                    break;
                }
            }
        }

        // Precondition: the loop must have found a vertex with exactly two geoms, because
        // pvGeoms[0] and pvGeoms[1] are read next.
        IwAssert.NotNull(pRailXRail);

        IwFilletGeom pGeom0 = pvGeoms[0];
        IwFilletGeom pGeom1 = pvGeoms[1];

        IwEdgeuse pTopoEU = (IwEdgeuse)pRailXRail.PointClassObject;
        // Each vertexuse is where one geom's rail ends at this vertex; its intersection parameter
        // is a parameter on the topological edge curve.
        IwFilletVertexuse pVU0 = pRailXRail.GetVUAtRailEnd(pGeom0, null);
        IwFilletVertexuse pVU1 = pRailXRail.GetVUAtRailEnd(pGeom1, pVU0);

        double dTopoParam0 = pVU0.IntersectionPoint.m_dCurveParameter;
        double dTopoParam1 = pVU1.IntersectionPoint.m_dCurveParameter;

        IwVector3d vTopoPoint0 = new IwVector3d();
        IwVector3d vTopoPoint1 = new IwVector3d();

        IwCurve pTopoCurve = pTopoEU.Edge.Curve;
        pTopoCurve.EvaluatePoint(dTopoParam0, out vTopoPoint0);
        pTopoCurve.EvaluatePoint(dTopoParam1, out vTopoPoint1);

        // Gaps are measured against the edge's own tolerance here, not m_d3DApproximationTol.
        double dTopoPointTol = pTopoEU.Edge.Tolerance;
        double dDist01 = vTopoPoint0.DistanceBetween(vTopoPoint1);

        // Rail ends that meet within tolerance need no split; the early return also leaves
        // m_bTopologyAdjusted and m_bBlending untouched.
        if (dDist01 < dTopoPointTol)
        {
            return;
        }

        IwFilletVertex pRXRVertex = new IwFilletVertex(m_pPseudoBrep, this);
        pRXRVertex.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE;
        m_vVertices.Add(pRXRVertex);

        IwFilletVertex pSetBackVertex = null;
        // With an edge tolerance of 0.001, a gap of 0.0012 gets only the new rail vertex, while a
        // gap of 0.002 also gets a setback vertex.
        if (dDist01 > 1.5 * dTopoPointTol)        // 1.5 or just bigger than 1
        {
            pSetBackVertex = new IwFilletVertex(m_pPseudoBrep, this);
            pSetBackVertex.TypeOfVertex = IwFilletVertexType.IW_FV_SETBACK;
            m_vVertices.Add(pSetBackVertex);
        }

        // The existing vertex stays at the point nearer the corner and now marks where the fillets
        // cross; it is reset to Unprocessed so it is handled again.
        pRailXRail.TypeOfVertex = IwFilletVertexType.IW_FV_FILLET_X_FILLET;
        pRailXRail.StatusOfVertex = IwFilStatus.Unprocessed;

        IwVector3d vCPVertex = m_cpVertex.Point;
        IwFilletGeom pPreservedGeom = null;
        IwFilletGeom pNonPreservedGeom = null;
        IwVertexuse pPreservedVU = null;
        IwVertexuse pNonPreservedVU = null;
        IwFace pOriginalFace = null;
        // The new vertex takes the rail end farther from the corner vertex. Its geom and vertexuse
        // are kept with it, and the other face of the topological edge is used depending on which
        // end is farther.
        if (vTopoPoint0.DistanceBetween(vCPVertex) < vTopoPoint1.DistanceBetween(vCPVertex))
        {
            pRXRVertex.Point = vTopoPoint1;
            pRXRVertex.SetOriginalTParam(dTopoParam1);
            pNonPreservedGeom = pGeom0;
            pPreservedGeom = pGeom1;
            pPreservedVU = pVU1;
            pNonPreservedVU = pVU0;
            pOriginalFace = pTopoEU.Face;
        }
        else
        {
            pRXRVertex.Point = vTopoPoint0;
            pRXRVertex.SetOriginalTParam(dTopoParam0);
            pNonPreservedGeom = pGeom1;
            pPreservedGeom = pGeom0;
            pPreservedVU = pVU0;
            pNonPreservedVU = pVU1;
            pOriginalFace = pTopoEU.Radial.Face;
        }

        pRXRVertex.StatusOfVertex = IwFilStatus.Processed;
        // Moving the preserved vertexuse reattaches that rail's end from the old vertex to the new
        // one.
        pRailXRail.VertexuseList.Remove(pPreservedVU);
        pRXRVertex.VertexuseList.PostInsert(pPreservedVU);

        if (pSetBackVertex != null)
        {
            pRailXRail.VertexuseList.Remove(pNonPreservedVU);
            pSetBackVertex.VertexuseList.PostInsert(pNonPreservedVU);

            // The setback vertex lies on the original face, not on the edge, so it is classified
            // by that face.
            pSetBackVertex.SetPointClass(IwPointClassType.Face, pOriginalFace);

            // Setback distance is the largest of half the non-preserved solver's offset, twice the
            // gap, and 100 times the approximation tolerance. For an offset of -4, a gap of 0.5
            // and a tolerance of 0.001 that is max(2, 1, 0.1) = 2.
            double dSetBackDist0 = 0.5 * pNonPreservedGeom.FilletSolver.m_pSurfaces[0].OffsetDistance;
            dSetBackDist0 = Math.Abs(dSetBackDist0);

            double dSetBackDist = dSetBackDist0;

            dSetBackDist = Math.Max(2 * dDist01, dSetBackDist);

            dSetBackDist = Math.Max(100 * m_d3DApproximationTol, dSetBackDist);

            // m_dSetBackDist only ever grows here, so the largest distance requested so far wins.
            if (m_dSetBackDist < dSetBackDist)
                m_dSetBackDist = dSetBackDist;

            // Runs after the vertexuse, face class and setback distance are set on this corner.
            pSetBackVertex.CalcCornerVertGeom();
        }

        IwFilletEdge pNewFilletEdge = null;
        // Edge from the crossing vertex to the new rail vertex, carrying the preserved geom.
        IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pRailXRail, pRXRVertex, out pNewFilletEdge, this);

        IwFilletEdgeuse pEdgeuse = (IwFilletEdgeuse)pNewFilletEdge.PrimaryEdgeuse;
        pNewFilletEdge.SetOriginalFace(pOriginalFace);

        pEdgeuse.FilletGeom = pPreservedGeom;

        // With a setback the edge runs across the side face; without one it lies on the original
        // topological edge and is registered as a side edgeuse of the preserved geom.
        if (pSetBackVertex != null)
        {
            pNewFilletEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE);
        }
        else
        {
            pNewFilletEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_ON_EDGE);
            pNewFilletEdge.SetOriginalEdge(pTopoEU.Edge);
            pPreservedGeom.AddSideFilletEdgeuse(pEdgeuse);
        }

        m_vEdges.Add(pNewFilletEdge);

        // create extension surface of the original face

        IwSurface pOSurface = pOriginalFace.Surface;
        // An offset surface is only flagged to allow extension. Other surfaces are converted to a
        // B-spline and extended by ten times the gap with G1 continuity, so a 0.5 gap extends by
        // 5.
        if (pOSurface is IwOffsetSurface)
            (pOSurface as IwOffsetSurface).SetAllowExtension(true);
        else
        {
            IwBSplineSurface pSpline = pOSurface.GetSplineRepresentation();
            IwAssert.NotNull(pSpline);

            IwSurface pExtendedSurface;
            pSpline.CreateExtendedSurface(10*dDist01,
                                          IwContinuityType.GeometricContinuity1)
                                          .CopyAndAddAnalytics(out pExtendedSurface);

            AddExtendedOriginalSurface(pOriginalFace,pExtendedSurface);
        }

        // Closes the loop rail vertex → setback vertex → crossing vertex. The first edge is
        // reported to the executive as a topological edge, and the second extends the
        // non-preserved rail.
        if (pSetBackVertex != null)
        {
            IwFilletEdge pNewFilletEdge1 = null;
            IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pRXRVertex, pSetBackVertex, out pNewFilletEdge1, this);

            pNewFilletEdge1.SetFilletEdgeType(IwFilletEdgeType.IW_FE_TOPO_EDGE_ON_SIDE_FACE);
            pNewFilletEdge1.SetOriginalFace(pOriginalFace);
            m_pExecutive.AddTopoEdges(pNewFilletEdge1);

            IwFilletEdge pNewFilletEdge2 = null;
            IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pSetBackVertex, pRailXRail, out pNewFilletEdge2, this);
            pNewFilletEdge2.SetFilletEdgeType(IwFilletEdgeType.IW_FE_RAIL_EXTENSION);
            pNewFilletEdge2.SetOriginalFace(pOriginalFace);
            ((IwFilletEdgeuse)pNewFilletEdge2.PrimaryEdgeuse).FilletGeom = pNonPreservedGeom;

            m_vEdges.Add(pNewFilletEdge1);
            m_vEdges.Add(pNewFilletEdge2);
        }

        // Marks the corner as not blended and its topology as adjusted, but only when a split
        // actually happened.
        m_bBlending = false;
        m_bTopologyAdjusted = true;

    }

    /// <summary>
    /// Three edges means a concave corner handled elsewhere. Otherwise each processed rail-crossing
    /// vertex is checked: blending corners may convert their geoms and stop, and bevel corners
    /// split the vertex when the rail ends are apart.
    /// </summary>
    public override void AdjustTopology()
    {
        if (m_vEdges.Count == 3)
        {
            AdjustConcaveCornerTopology();
            return;
        }

        /*****************************************************/
        //  m_vEdges.Count == 8. This is a convex corner
        /*****************************************************/
        for (int i = 0; i < m_vVertices.Count; i++)
        {
            IwFilletVertex pVertex = m_vVertices[i];
            if (pVertex.TypeOfVertex == IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE &&
                pVertex.IsProcessed())
            {
                List<IwFilletGeom> pvGeoms = new List<IwFilletGeom>();
                pVertex.GetFilletGeoms(pvGeoms);
                // Two geoms are required, since [0] and [1] are read right after.
                if (pvGeoms.Count != 2)
                {
                    IwAssert.Fails();
                    // this means more than two fillet solvers on only one side
                }

                IwFilletGeom pGeom0 = pvGeoms[0];
                IwFilletGeom pGeom1 = pvGeoms[1];

                IwEdgeuse pTopoEU = (IwEdgeuse)pVertex.PointClassObject;
                IwFilletVertexuse pVU0 = pVertex.GetVUAtRailEnd(pGeom0, null);
                IwFilletVertexuse pVU1 = pVertex.GetVUAtRailEnd(pGeom1, pVU0);

                double dTopoParam0 = pVU0.IntersectionPoint.m_dCurveParameter;
                double dTopoParam1 = pVU1.IntersectionPoint.m_dCurveParameter;

                IwCurve pTopoCurve = pTopoEU.Edge.Curve;

                IwVector3d vTopoPoint0;
                pTopoCurve.EvaluatePoint(dTopoParam0, out vTopoPoint0);

                IwVector3d vTopoPoint1;
                pTopoCurve.EvaluatePoint(dTopoParam1, out vTopoPoint1);

                double dDist01 = vTopoPoint0.DistanceBetween(vTopoPoint1);

                if (IsBlendingCorner())
                {
                    IwFilletExecutive pExec = FilletExecutive;
                    bool bWasTested;
                    // The second geom is tested only if the first was not. Once either is tested
                    // the method returns at once, skipping the remaining vertices and leaving
                    // m_bTopologyAdjusted unset.
                    pExec.TestAndConvertFilletGeom(pGeom0, out bWasTested);
                    if (!bWasTested)
                    {
                        pExec.TestAndConvertFilletGeom(pGeom1, out bWasTested);
                    }
                    if (bWasTested)
                    {
                        return;
                    }

                    // Only a warning: with a tolerance of 0.001 any gap over 0.5 is reported and
                    // left in place.
                    if (dDist01 > m_d3DApproximationTol * 500)
                    {
                        IwAssert.Warning("Big gap found. Will try to fix it later");
                    }
                }
                else
                {
                    // Non-blending corners here must be bevels; the split threshold is
                    // m_d3DApproximationTol, not the edge tolerance.
                    IwAssert.IsTrue(m_bBevel);
                    if (dDist01 >= m_d3DApproximationTol)
                    {
                        // the two rails are separate, so this pRailXRail[i] has to be split into two
                        IwVector3d vCPVertex = m_cpVertex.Point;
                        IwFilletGeom pPreservedGeom = null;
                        IwFilletGeom pNonPreservedGeom = null;
                        IwVertexuse pNonPreservedVU = null;
                        IwFace pOriginalFace = null;
                        IwVector3d vPreservedPoint = new IwVector3d();
                        // When point 0 is nearer the corner, the existing vertex moves to point 1
                        // and the new vertex sits at point 0 and takes pVU0. The mirror case swaps
                        // every role.
                        if (vTopoPoint0.DistanceBetween(vCPVertex) < vTopoPoint1.DistanceBetween(vCPVertex))
                        {
                            pVertex.Point = vTopoPoint1;
                            pVertex.SetOriginalTParam(dTopoParam1);
                            pOriginalFace = pTopoEU.Face;
                            pNonPreservedVU = pVU0;
                            pPreservedGeom = pGeom0;
                            pNonPreservedGeom = pGeom1;
                            vPreservedPoint = vTopoPoint0;
                        }
                        else
                        {
                            pVertex.Point = vTopoPoint0;
                            pVertex.SetOriginalTParam(dTopoParam0);
                            pOriginalFace = pTopoEU.Radial.Face;
                            pNonPreservedVU = pVU1;
                            pPreservedGeom = pGeom1;
                            pNonPreservedGeom = pGeom0;
                            vPreservedPoint = vTopoPoint1;
                        }

                        pVertex.StatusOfVertex = IwFilStatus.Processed;

                        IwFilletVertex pPreservedVertex = pVertex;
                        IwFilletVertex pNewVertex = new IwFilletVertex(m_pPseudoBrep, this);
                        IwAssert.NotNull(pNewVertex);
                        pNewVertex.Point = vPreservedPoint;
                        pNewVertex.SetPointClass(IwPointClassType.Face, pOriginalFace);
                        pNewVertex.TypeOfVertex = IwFilletVertexType.IW_FV_FILLET_X_FILLET;;

                        // The new vertex is inserted after pVertex at i+1 and pOldVertex is the
                        // vertex that was there. If pVertex is last, it is inserted at i instead,
                        // just before pVertex, and pOldVertex is m_vVertices[i-1]. With four
                        // vertices and i = 3, it goes in at 3 between vertices 2 and 3.
                        bool bInsertBefore = true;
                        int nOriginalVertexPosition = i;
                        nOriginalVertexPosition++;
                        IwFilletVertex pOldVertex = null;
                        if (nOriginalVertexPosition < m_vVertices.Count)
                        {
                            pOldVertex = m_vVertices[nOriginalVertexPosition];
                        }
                        else
                        {
                            nOriginalVertexPosition--;
                            bInsertBefore = false;
                            pOldVertex = m_vVertices[nOriginalVertexPosition-1];
                        }
                        m_vVertices.Insert(nOriginalVertexPosition, pNewVertex);

                        pPreservedVertex.VertexuseList.Remove(pNonPreservedVU);
                        pNewVertex.VertexuseList.PostInsert(pNonPreservedVU);

                        IwFilletEdge pNewFilletEdge = null;
                        // Edge directions follow the new list order: preserved→new→old when
                        // inserted after, old→new→preserved when inserted before.
                        if (bInsertBefore)
                        {
                            IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pPreservedVertex, pNewVertex, out pNewFilletEdge, this);
                        }
                        else
                        {
                            IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pNewVertex, pPreservedVertex, out pNewFilletEdge, this);
                        }
                        pNewFilletEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE);
                        ((IwFilletEdgeuse)pNewFilletEdge.PrimaryEdgeuse).FilletGeom = pNonPreservedGeom;
                        pNewFilletEdge.SetOriginalFace(pOriginalFace);

                        IwFilletEdge pNewFilletEdge1 = null;
                        if (bInsertBefore)
                        {
                            IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pNewVertex, pOldVertex, out pNewFilletEdge1, this);
                        }
                        else
                        {
                            IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pOldVertex, pNewVertex, out pNewFilletEdge1, this);
                        }
                        // Where the two fillets cross: the primary edgeuse carries the
                        // non-preserved geom and its mate carries the preserved geom.
                        pNewFilletEdge1.SetFilletEdgeType(IwFilletEdgeType.IW_FE_FILLET_X_FILLET);
                        IwFilletEdgeuse pEdgeuse1 = (IwFilletEdgeuse)pNewFilletEdge1.PrimaryEdgeuse;
                        pEdgeuse1.FilletGeom = pNonPreservedGeom;
                        ((IwFilletEdgeuse)pEdgeuse1.Mate).FilletGeom = pPreservedGeom;

                        // Removes the edge at index i (insert after) or i-1 (insert before). The
                        // two new edges are appended at the end of m_vEdges in list order, not
                        // placed at that index.
                        nOriginalVertexPosition--;
                        IwFilletEdge pOriginalFilletEdge = m_vEdges[nOriginalVertexPosition];
                        m_vEdges.RemoveAt(nOriginalVertexPosition);

                        if (bInsertBefore)
                        {
                            m_vEdges.Add(pNewFilletEdge);
                            m_vEdges.Add(pNewFilletEdge1);
                        }
                        else
                        {
                            m_vEdges.Add(pNewFilletEdge1);
                            m_vEdges.Add(pNewFilletEdge);
                        }

                        // In the last-position case the new vertex is at i and pVertex at i+1, so
                        // this increment and the loop's own make i equal the new count and the
                        // loop ends.
                        i++;        // a new vertex is added, so skip it
                    }
                }
            }
        }

        // Set even when no vertex needed splitting.
        m_bTopologyAdjusted = true;
    }

    /// <summary>
    /// With six edges, or four for this corner type, the first three edges go to the base patch and
    /// the rest form a second group. The base builder sees only the first three, and the second
    /// group is appended back afterwards.
    /// </summary>
    public override void CreateCornerPatch()
    {
        int nEdgeCount = m_vEdges.Count;
        List<IwFilletEdge> pvEdgesForPatch1 = new List<IwFilletEdge>(3);
        List<IwFilletEdge> pvEdgesForPatch2 = new List<IwFilletEdge>(3);
        List<IwFilletVertex> pvVertices = new List<IwFilletVertex>(2);

        IwSurface pSurfaceForRailX = null;

        if (nEdgeCount == 6 || (nEdgeCount == 4 && CornerType == IwFilletCornerType.IW_FCR_3_x_2))
        {
            for (int i = 0; i < 3; i++)
            {
                pvEdgesForPatch1.Add(m_vEdges[i]);
            }
            for (int i = 3; i < m_vEdges.Count; i++)
            {
                pvEdgesForPatch2.Add(m_vEdges[i]);
            }

            // For six edges the second group is placed in m_vEdges on its own so CreateEndPatch
            // works only on it.
            if (nEdgeCount == 6)
            {
                IwFilletEdge pRailExtension = null;
                m_vEdges.Clear();
                m_vEdges.AddRange(pvEdgesForPatch2);

                for (int i = 0; i < pvEdgesForPatch2.Count; i++)
                {
                    IwFilletEdge pEdge = pvEdgesForPatch2[i];
                    IwAssert.NotNull(pEdge);
                    if (pEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_RAIL_EXTENSION)
                    {
                        pRailExtension = pEdge;
                        break;
                    }
                }
                // A six-edge corner must contain a rail-extension edge.
                IwAssert.NotNull(pRailExtension);

                IwCurve pCurve = pRailExtension.Curve;
                IwExtent1d pExtent = pCurve.NaturalInterval;
                double dLength = pCurve.ApproximateLength(pExtent, 5);
                // A rail extension longer than the tolerance gets its own end patch. Its first
                // surface is held aside and m_vSurfaces is cleared, so the base patch's surfaces
                // come first and this one is appended after them.
                if (dLength > m_d3DApproximationTol)
                {
                    // creates two patches
                    CreateEndPatch();
                    pSurfaceForRailX = m_vSurfaces[0];
                    m_vSurfaces.Clear();
                }
                else
                {
                    List<IwVertex> pvVertices_ = new List<IwVertex>();
                    pRailExtension.GetVertices(pvVertices_);

                    // For a near-zero extension, the first edge in the group that is neither a
                    // side-face crossing nor the extension itself is dropped. At most one is
                    // removed, and it is not re-added at the end.
                    for (int i = 0; i < pvEdgesForPatch2.Count; i++)
                    {
                        IwFilletEdge pEdge = (IwFilletEdge)pvEdgesForPatch2[i];
                        if (pEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE)
                        {
                            continue;
                        }
                        if (pEdge == pRailExtension)
                        {
                            continue;
                        }
                        pvEdgesForPatch2.RemoveAt(i);
                        break;
                    }
                }
            }

            m_vEdges.Clear();
            m_vEdges.AddRange(pvEdgesForPatch1);
        }
        // When neither edge count matched, the groups stay empty and the base builder sees all
        // edges unchanged.
        base.CreateCornerPatch();
        if (pSurfaceForRailX != null)
        {
            m_vSurfaces.Add(pSurfaceForRailX);
        }
        m_vEdges.AddRange(pvEdgesForPatch2);
    }

    public override IwFilletCornerType CornerType
    {

          get { return IwFilletCornerType.IW_FCR_3_x_2; }
    }

    public override void GetName(
        string pcMyName
    )
    {
        pcMyName = "IwFillet3x2Corner";
    }

    /// <summary>
    /// Builds the initial topology. It creates one rail vertex where each non-solver edgeuse meets
    /// the side, hangs both geoms' rails on it, and then forms the other side on the corner face: a
    /// blended triangle for concave corners, a mate vertex for tangent ones, or a rail crossing
    /// that makes the corner a bevel.
    /// </summary>
    public override void MakeCornerTopology()
    {
        IwEdgeuse pSideEU0 = m_pSolverEUs[0];
        IwEdgeuse pSideEU1 = m_pSolverEUs[1];
        int nAllEUCount = m_pAllEUs.Count;

        // Only up to three edgeuses meeting at the vertex are expected.
        if (nAllEUCount > 3)
        {
            IwAssert.Fails();
        }

        // the vertex is tangent-tangent or second solver edge is a line
        double dTanTol;
        // dTanTol is filled by the tangency test and later used as a threshold for the concave
        // blend.
        bool bTangent = my_test_G1_continuity(m_cpVertex, pSideEU0.Edge, pSideEU1.Edge, m_dTangencyTolRadians, out dTanTol);

        if (bTangent)
        {
            IwCurve pSideCurve0 = pSideEU0.Edge.Curve;
            IwCurve pSideCurve1 = pSideEU1.Edge.Curve;
            IwVector3d vLinePoint = new IwVector3d();
            IwVector3d vLineDir = new IwVector3d();
            // When tangent, the edgeuses are swapped only if the second side curve is
            // approximately a line and the first is not, so pSideEU0 ends up on the line.
            if (!pSideCurve0.IsApproxLine(5, m_d3DApproximationTol, out vLinePoint, out vLineDir) &&
                pSideCurve1.IsApproxLine(5, m_d3DApproximationTol, out vLinePoint, out vLineDir))
            {
                Obtevia.Utils.Std.Swap(ref pSideEU0, ref pSideEU1);
            }
        }

        bool bIsConcave = false;
        // Concavity is checked only for non-tangent corners, so a tangent corner never takes the
        // concave blend path below.
        if (!bTangent && my_check_concavity(m_cpVertex, pSideEU0, pSideEU1, null))
        {
            bIsConcave = true;
        }

        IwFilletSolver pSolver0 = FilletExecutive.GetFilletSolverOfEdgeuse(pSideEU0);
        IwFilletSolver pSolver1 = FilletExecutive.GetFilletSolverOfEdgeuse(pSideEU1);

        IwFilletGeom pGeom0 = pSolver0.FirstFilletGeom;
        IwFilletGeom pGeom1 = pSolver1.FirstFilletGeom;

        for (int i = 0; i < nAllEUCount; i++)
        {
            IwEdgeuse pEU = m_pAllEUs[i];
            if (pEU != pSideEU0 && pEU != pSideEU1)
            {
                IwFilletVertex pRailVertex = new IwFilletVertex(m_pPseudoBrep, this);

                IwEdgeuse pSideEdgeuse = my_find_side_edgeuse(pSideEU0, pEU);
                IwAssert.NotNull(pSideEdgeuse);

                pRailVertex.SetPointClass(IwPointClassType.Edgeuse, pSideEdgeuse);
                pRailVertex.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE;
                m_vVertices.Add(pRailVertex);

                // Both geoms hang a rail on the same vertex: solver 0 finds its rail through the
                // side edgeuse, solver 1 through that edgeuse's radial.
                int nRailIndex0 = pSolver0.FindIndexOfRailXSideEdgeuse(pSideEdgeuse);
                IwFilletEdgeuse pRailEdgeuse0;
                pGeom0.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex0, pRailVertex, out pRailEdgeuse0);

                int nRailIndex1 = pSolver1.FindIndexOfRailXSideEdgeuse(pSideEdgeuse.Radial);
                IwFilletEdgeuse pRailEdgeuse1;
                pGeom1.MakeRailEdgeuse(m_pPseudoBrep, nRailIndex1, pRailVertex, out pRailEdgeuse1); 
                // accessed rail from the same surface but from different solver

            }
        }

        IwEdgeuse pTopoEdgeuse = null;
        // Scans only the first three edgeuses for the one that belongs to neither solver.
        for (int i = 0; i < 3; i++)
        {
            IwEdgeuse pEU = m_pAllEUs[i];
            if (pEU != pSideEU0 && pEU != pSideEU1)
            {
                pTopoEdgeuse = pEU;
                break;
            }
        }
        IwFace pCornerFace = my_get_face_by_two_edgeuses(pSideEU0, pSideEU1, pTopoEdgeuse);

        int nRailIndexOnFace0 = pSolver0.FindIndexOfRailOnFace(pCornerFace);
        int nRailIndexOnFace1 = pSolver1.FindIndexOfRailOnFace(pCornerFace);

        // m_vVertices[0] is taken as the rail vertex built above; the non-blend path later
        // requires exactly two vertices in the list.
        IwFilletVertex pPreservedRailVertex = m_vVertices[0];
        IwFilletVertex pVertexOnOtherSide = new IwFilletVertex(m_pPseudoBrep, this);

        pVertexOnOtherSide.SetPointClass(IwPointClassType.Face, pCornerFace);
        m_vVertices.Add(pVertexOnOtherSide);

        IwFilletEdgeuse pRailEdgeuse;

        // Concave blend: two mate vertices are placed on the corner face, one per geom, each mated
        // back to the rail vertex in mate slots 0 and 1. The edges then form the loop rail vertex
        // → pVertexOnOtherSide → pVertex → rail vertex, and the method returns early.
        if (!FilletExecutive.UsePureAnalytics && bIsConcave && !m_bBevel && dTanTol > 0.1)
        {
            m_bBlending = true;
            pVertexOnOtherSide.TypeOfVertex = IwFilletVertexType.IW_FV_MATE;
            pVertexOnOtherSide.SetMate(0, pPreservedRailVertex);
            pPreservedRailVertex.SetMate(0, pVertexOnOtherSide);

            pGeom0.MakeRailEdgeuse(m_pPseudoBrep, nRailIndexOnFace0, pVertexOnOtherSide, out pRailEdgeuse);

            IwFilletVertex pVertex = new IwFilletVertex(m_pPseudoBrep, this);
            m_vVertices.Add(pVertex);
            pVertex.SetPointClass(IwPointClassType.Face, pCornerFace);

            pVertex.TypeOfVertex = IwFilletVertexType.IW_FV_MATE;
            pVertex.SetMate(0, pPreservedRailVertex);
            pPreservedRailVertex.SetMate(1, pVertex);

            pGeom1.MakeRailEdgeuse(m_pPseudoBrep, nRailIndexOnFace1, pVertex, out pRailEdgeuse);

            IwFilletEdge pCrossSectionEdge = null;         // insert three cross section edges along desired tangent lines 
            IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pPreservedRailVertex, pVertexOnOtherSide, out pCrossSectionEdge, this);
            pCrossSectionEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);


            IwFilletEdgeuse pCrossSectionEdgeuse21 = (IwFilletEdgeuse)pCrossSectionEdge.PrimaryEdgeuse;
            IwFilletGeom pFilletGeom2 = pSolver0.FirstFilletGeom;
            pCrossSectionEdgeuse21.FilletGeom = pFilletGeom2;

            m_vEdges.Add(pCrossSectionEdge);

            IwFilletEdge pRailInterpolationEdge = null;
            IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pVertexOnOtherSide, pVertex, out pRailInterpolationEdge, this);
            pRailInterpolationEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION);
            pRailInterpolationEdge.SetOriginalFace(pCornerFace);

            m_vEdges.Add(pRailInterpolationEdge);

            IwFilletEdge pCrossSectionEdge1 = null;
            IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pVertex, pPreservedRailVertex, out pCrossSectionEdge1, this);
            pCrossSectionEdge1.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);

            IwFilletEdgeuse pCrossSectionEdgeuse = (IwFilletEdgeuse)pCrossSectionEdge1.PrimaryEdgeuse;
            IwFilletGeom pFilletGeom3 = pSolver1.FirstFilletGeom;
            pCrossSectionEdgeuse.FilletGeom = pFilletGeom3;

            m_vEdges.Add(pCrossSectionEdge1);
            return;
        }

        // Tangent corners blend through a single mate vertex; any other corner that reaches here
        // becomes a bevel with both rails ending on one rail-crossing vertex.
        if (bTangent)
        {
            m_bBlending = true;
            pVertexOnOtherSide.TypeOfVertex = IwFilletVertexType.IW_FV_MATE;
            pVertexOnOtherSide.SetMate(0, pPreservedRailVertex);
            pPreservedRailVertex.SetMate(0, pVertexOnOtherSide);
        }
        else
        {
            pVertexOnOtherSide.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_RAIL;
            m_bBevel = true;
        }
        pGeom0.MakeRailEdgeuse(m_pPseudoBrep, nRailIndexOnFace0, pVertexOnOtherSide, out pRailEdgeuse);

        pGeom1.MakeRailEdgeuse(m_pPseudoBrep, nRailIndexOnFace1, pVertexOnOtherSide, out pRailEdgeuse);
        
        if (m_vVertices.Count != 2)
        {
            IwAssert.Fails();
        }

        IwFilletEdge pNewFilletEdge = null;
        // Single edge between the two vertices: the primary edgeuse carries geom0 and the mate
        // carries geom1. It is typed as a cross section when blending, otherwise as a fillet
        // crossing.
        IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, m_vVertices[0], m_vVertices[1], out pNewFilletEdge, this);

        IwFilletEdgeuse pEdgeuse = (IwFilletEdgeuse)pNewFilletEdge.PrimaryEdgeuse;
        pEdgeuse.FilletGeom = pGeom0;
        ((IwFilletEdgeuse)pEdgeuse.Mate).FilletGeom = pGeom1;

        if (m_bBlending)
        {
            pNewFilletEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
        }
        else
        {
            pNewFilletEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_FILLET_X_FILLET);
        }

        m_vEdges.Add(pNewFilletEdge);
    }

    // squeeze just one edge, needed for concave edge edge blend
    public void SqueezeEdge(IwFilletEdge pEdgeToSqueeze)
    {
        // Exactly one end must be ToBeDeleted. After the swap pFilletVertex1 is that end; if both
        // ends are marked, the end returned by GetOtherVertex is removed.
        IwFilletVertex pFilletVertex0 = (IwFilletVertex)pEdgeToSqueeze.Vertex;
        IwFilletVertex pFilletVertex1 = (IwFilletVertex)pEdgeToSqueeze.GetOtherVertex(pFilletVertex0);

        if (pFilletVertex1.StatusOfVertex != IwFilStatus.ToBeDeleted)
        {
            Obtevia.Utils.Std.Swap(ref pFilletVertex0, ref pFilletVertex1);
        }

        if (pFilletVertex1.StatusOfVertex != IwFilStatus.ToBeDeleted)
        {
            IwAssert.Fails();
        }

        List<IwVertexuse> vVertexuses = new List<IwVertexuse>();
        pFilletVertex1.GetVertexuses(vVertexuses);
        // Iterates a copy of the vertexuses, so moving one off pFilletVertex1 does not disturb the
        // loop.
        for (int i = 0; i < vVertexuses.Count; i++)
        {
            IwFilletVertexuse pVertexuse = (IwFilletVertexuse)vVertexuses[i];
            IwFilletEdge pFilletEdge = (IwFilletEdge)pVertexuse.Edgeuse.Edge;
            if (pFilletEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_RAIL)
            {
                // four RAIL edges are kept and set adjacent to other vertex
                pFilletVertex1.VertexuseList.Remove(pVertexuse);
                pFilletVertex0.VertexuseList.PostInsert(pVertexuse);

            }
            else
            {
                // delete all other edges
                m_vEdges[m_vEdges.IndexOf(pFilletEdge)] = null;
            }
        }
        // The vertex is likewise nulled in place in m_vVertices rather than removed.
        m_vVertices[m_vVertices.IndexOf(pFilletVertex1)] = null;
    }
}
}
