/*
 * Two fillet-corner builders fill the corner pseudo-brep's vertex and edge lists (m_vVertices,
 * m_vEdges) and then, for the mixed corner, turn them into patch geometry. IwFilletOpenCorner
 * handles a single fillet at a vertex. It attaches that fillet's first swept geometry to the two
 * neighbouring side edgeuses and closes it with one fillet-end edge.
 * IwFillet3x2MixedConvexityCorner handles a vertex with three edgeuses, two of them filleted, and
 * has an analytic layout and a spline layout. Its CreateCornerPatch reads edges and vertices back
 * by the list positions that MakeCornerTopology stored them in, so the topology has to be built
 * first and in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Obtevia.Utils;
using OblaVio.Creation;
using OblaVio.CurveAnalysis;

namespace Teltazo.SolidsSharp.Fillet
{
  /// <summary>
  /// Only m_pSolverEUs[0] is used, so the corner is built from one fillet solver and its first
  /// swept geometry.
  /// </summary>
  public class IwFilletOpenCorner : IwFilletNx1Corner
  {
    public IwFilletOpenCorner(IwVertex cpVertex, List<IwEdgeuse> pSolverEUs, List<IwEdgeuse> pAllEUs, IwFilletExecutive pExec, double d3DApproximationTol, double dTangencyTolRadians ) : base ( cpVertex, pSolverEUs, pAllEUs, pExec, d3DApproximationTol, dTangencyTolRadians ) {}

    public override IwFilletCornerType CornerType { get { return IwFilletCornerType.IW_FCR_OPEN; } }
    public override void GetName(string pcMyName) { pcMyName = ("IwFilletOpenCorner"); }

    public override void MakeCornerTopology()
    {
      var pOrigEdges = new List<IwEdge>();
      m_cpVertex.GetEdges(pOrigEdges);

      // These are the two edgeuses that join the corner
      var pEu = m_pSolverEUs[0];
      // The order of this array fixes the order of m_vVertices below, and with it the direction of
      // the end edge made from m_vVertices[0] to m_vVertices[1].
      IwEdgeuse[] pRailSideEUs = { pEu.CWEdgeuse, pEu.Radial.CCWEdgeuse };

      var pFillSolv = m_pExecutive.GetFilletSolverOfEdgeuse(pEu);
      IwAssert.NotNull(pFillSolv);
      IwFilletGeom pFirstSweptGeom = pFillSolv.FirstFilletGeom;

      // Connect pipe to rail
      IwFilletEdge pFilletEdge;
      // For each side edgeuse, a vertex classified on that edgeuse is created. The rail of the
      // swept geometry whose index the solver reports for that edgeuse is ended at it. The rail
      // edgeuse returned here is not kept.
      for (int i = 0; i < 2; ++i)
      {
        IwFilletVertex vert = new IwFilletVertex(m_pPseudoBrep, this);
        vert.SetPointClass(IwPointClassType.Edgeuse, pRailSideEUs[i]);
        vert.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE;
        m_vVertices.Add(vert);

        int n = pFillSolv.FindIndexOfRailXSideEdgeuse(pRailSideEUs[i]);
        IwFilletEdgeuse pFilletEdgeUse;
        pFirstSweptGeom.MakeRailEdgeuse(m_pPseudoBrep, n, vert, out pFilletEdgeUse);
      }

      pFilletEdge = null;
      // Vertices 0 and 1 are assumed to be the two just added, which holds only if m_vVertices was
      // empty when this method began.
      IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, m_vVertices[0], m_vVertices[1], out pFilletEdge, this);
      // The edge is typed as a fillet end, and the first swept geometry is attached to its primary
      // edgeuse, so the end carries the same fillet geometry as the rails.
      pFilletEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_FILLET_END);
      ((IwFilletEdgeuse)pFilletEdge.PrimaryEdgeuse).FilletGeom = pFirstSweptGeom;
      m_vEdges.Add(pFilletEdge);
    }
  }

  /// <summary>
  /// Three-edgeuse corner where two edgeuses carry fillets and the third is a side edgeuse with no
  /// fillet of its own.
  /// </summary>
  public class IwFillet3x2MixedConvexityCorner : IwFilletCorner
  {
    public IwFillet3x2MixedConvexityCorner(IwVertex cpVertex, List<IwEdgeuse> pSolverEUs, List<IwEdgeuse> pAllEUs, IwFilletExecutive pExec, double d3DApproximationTol, double dTangencyTolRadians) : base ( cpVertex, pSolverEUs, pAllEUs, pExec, d3DApproximationTol, dTangencyTolRadians){}

    public override void CreateCornerPatch()
    {
      // The analytic path depends on the analytic MakeCornerTopology order: edges 0 and 3 are the
      // two cross sections, and edges 1 and 2 are the precomputed edges from the concave vertex.
      // Whether it succeeds or is caught, the method returns here, so the spline path below never
      // runs for it.
      if (FilletExecutive.UsePureAnalytics) {
        try {
          var circ1 = m_vEdges[0].Curve as IwCircle;
          var circ2 = m_vEdges[3].Curve as IwCircle;
          if (circ2 == null || circ1 == null) {
            IwAssert.Throw(IwThrowExceptions.ComputationError);
          }
          // The torus takes its axis from the first arc's centre and normal and sweeps the second
          // arc through the first arc's angular span. For example, a first arc from 0 to 90
          // degrees gives a 90 degree sweep.
          var srf = SurfaceCreation.CreateTorusFromArcAndAxis(circ1.Position.Origin, circ1.Position.ZAxis, circ2.Position, circ2.Radius,
                                                        circ2.StartAngleInDegrees, circ2.EndAngleInDegrees, circ1.EndAngleInDegrees - circ1.StartAngleInDegrees);
          m_vSurfaces.Add(srf);
          Span<bool> cvBreakFlags = stackalloc bool[] { true, true };
          IwCurve[] cvIntersections = new IwCurve[2];
          // Vertices 1 and 3 are the two mate vertices classified on faces, so the cast to IwFace
          // holds. Only the first curve found against each face is kept.
          for (int i = 0; i < 2; ++i) {
            var psf2 = (m_vVertices[i * 2 + 1].PointClassObject as IwFace).Surface;

            List<IwCurve> apOutputSolution = new List<IwCurve>();
            srf.GlobalSurfaceIntersect(srf.NaturalUVDomain, psf2, psf2.NaturalUVDomain, cvBreakFlags, GetApproximationTol(), default, apOutputSolution);
            if (!apOutputSolution.Any()) {
              IwAssert.Throw(IwThrowExceptions.ComputationError);
            }
            cvIntersections[i] = apOutputSolution[0];
          }
          List<IwSolution> solutions = new List<IwSolution>();
          // The first intersection between the two curves, evaluated on curve 0, becomes the
          // position of vertex 1.
          cvIntersections[0].GlobalCurveIntersect(cvIntersections[0].NaturalInterval, cvIntersections[1], cvIntersections[1].NaturalInterval, GetApproximationTol(), solutions);
          if (!solutions.Any()) {
            IwAssert.Throw(IwThrowExceptions.ComputationError);
          }
          var int1 = cvIntersections[0];
          var sol1 = solutions[0];
          var intPoint = int1.EvaluatePoint(sol1.m_vStart[0]);
          m_vVertices[1].Point = intPoint;
          
          // Each curve is reversed when the end picked by GetEndPoint lies farther than the
          // tolerance from the shared point. Each curve then replaces the degenerate curve of edge
          // 1 or 2.
          for (int i = 0; i < 2; ++i) {
            var cvInt = cvIntersections[i];
            OblaVio.CurveAnalysis.CurveAnalysis.TrimByPoint(cvInt, intPoint, GetApproximationTol(), out var tmpCurv);
            var startPoint = OblaVio.CurveAnalysis.CurveAnalysis.GetEndPoint(cvIntersections[i], i == 1);
            if (startPoint.DistanceBetween(intPoint) > GetApproximationTol()) {
              cvIntersections[i].ReverseParameterization();
            }
            m_vEdges[i + 1].Curve = cvIntersections[i];
          }
          // The face brep is built only after edges 1 and 2 hold their intersection curves.
          MakeFaceBrep();

          // This is the face that mate vertex 1 was classified on. It serves as the original face
          // of both middle edges and as the source surface of the new face.
          var srfFace = m_vVertices[1].PointClassObject as IwFace;

          // now make the middle branch
          var newCornerV = new IwFilletVertex(m_pPseudoBrep, this);
          // The middle branch reaches the original vertex with two straight segments: from the end
          // of the first intersection curve to the vertex point, then back to that curve's start.
          newCornerV.SetPointClass(IwPointClassType.Vertex, m_cpVertex);
          newCornerV.TypeOfVertex = IwFilletVertexType.IW_FV_ON_VERTEX;
          m_vVertices.Add(newCornerV);

          IwLine.CreateLineSegment(3, cvIntersections[0].EndPoint, m_cpVertex.Point, out var edgeLine1);
          IwLine.CreateLineSegment(3, m_cpVertex.Point, cvIntersections[0].StartPoint, out var edgeLine2);

          // The first branch edge runs from vertex 2 (the concave vertex) to the new vertex on the
          // original corner.
          IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, m_vVertices[2], newCornerV, out var filletEdge, this);
          filletEdge.Curve = edgeLine1;
          filletEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_TOPO_EDGE_ON_SIDE_FACE);
          filletEdge.SetOriginalFace(srfFace);
          // This picks the edgeuse at the vertex that is neither solver edgeuse, i.e. the side
          // edgeuse, and its edge becomes the original edge of the first branch edge.
          var otherOrigEdgeuse = m_pAllEUs.FirstOrDefault(eu => eu != m_pSolverEUs[0]  &&  eu != m_pSolverEUs[1]);
          filletEdge.SetOriginalEdge(otherOrigEdgeuse.Edge);

          // Both branch edges are registered with the executive as topological edges and appended,
          // so m_vEdges ends with six entries on this path.
          m_pExecutive.AddTopoEdges(filletEdge);
          m_vEdges.Add(filletEdge);

          IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, newCornerV, m_vVertices[1], out filletEdge, this);
          filletEdge.Curve = edgeLine2;
          filletEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_TOPO_EDGE_ON_SIDE_FACE);
          filletEdge.SetOriginalFace(srfFace);
          m_pExecutive.AddTopoEdges(filletEdge);
          m_vEdges.Add(filletEdge);

          var brep = m_pExecutive.m_pFilletBrep;
          var curves = new List<IwCurve> { cvIntersections[0], edgeLine1, edgeLine2 };
          var orientations = Enumerable.Repeat(IwOrientationType.SameOrientation, 5).ToList();
          var vector3Ds = new List<IwVector3d>();
          var srfCopy = srfFace.Surface.Copy();
          // A face is made in the fillet brep on a copy of srfFace's surface, bounded by one loop
          // of three curves: the first intersection curve and the two segments.
          brep.MakeFaceWithCurves(brep.InfiniteRegion, new List<int>(new int[]{ 3}), curves, null, orientations, vector3Ds, srfCopy, srfCopy.NaturalUVDomain,
                                  IwOrientationType.SameOrientation, out var pRegion, out var pShell, out var pFace);

        }
        catch {
          // Any exception raised in the analytic branch is reported as a corner geometry failure
          // instead of propagating to the caller.
          m_pExecutive.FilletCornerErr(this, IwFilletErrorType.CornerGeometryComputationFailure);
        }
        return;
      }

      // The spline path expects the four edges of the non-analytic topology: two cross sections,
      // one on an extended edge, and one on the original edge.
      if (m_vEdges.Count != 4) {
        IwAssert.Fails();
      }
      IwFilletEdge pEdge = null;                                                                                                                  // Edge that touches face at corner point
      IwFilletEdge pShortEdge = null;                                                                                                             // Short edge just after corner point, extends towards 'inside'
      int nEdge = 0;
      // If a type occurs more than once, the last edge of that type wins the scan.
      for (int i = 0; i < 4; ++i) {
        var pFilEdge = m_vEdges[i];
        switch (pFilEdge.FilletEdgeType) {
          case IwFilletEdgeType.IW_FE_ON_EDGE:
            nEdge = i;
            pEdge = pFilEdge;
            break;
          case IwFilletEdgeType.IW_FE_ON_EXTEND_EDGE:
            pShortEdge = pFilEdge;
            break;
          default:
            break;
        }
      }
      IwAssert.NotNull(pEdge);
      IwAssert.NotNull(pShortEdge);

      // In the spline topology, the on-edge starts at the on-vertex corner and ends at pFilVert1.
      // The short edge starts at pFilVert3, so it must not start at the corner.
      IwFilletVertex pCornerVert = (IwFilletVertex)pEdge.Vertex;
      IwVertex pOtherVert = pEdge.GetOtherVertex(pCornerVert);
      if (pCornerVert.TypeOfVertex != IwFilletVertexType.IW_FV_ON_VERTEX || pShortEdge.Vertex == pCornerVert)
        IwAssert.Fails();

      // Get the arc from the concave corner
      IwBSplineCurve pBsplineCurve = pShortEdge.Curve as IwBSplineCurve;
      // A line on the short edge is converted to a degree-3 B-spline segment and written back with
      // its natural interval. Any other non-spline curve leaves the variable null and fails the
      // following assert.
      if (pBsplineCurve == null) {
        var curve = pShortEdge.Curve;
        if (curve is IwLine) {
          curve = curve as IwLine;
          pBsplineCurve = IwBSplineCurve.CreateLineSegment(3, curve.StartPoint, curve.EndPoint);
          IwAssert.NotNull(pBsplineCurve);
          pShortEdge.Curve = pBsplineCurve;
          pShortEdge.Interval = pBsplineCurve.NaturalInterval;
        }
      }
      IwAssert.NotNull(pBsplineCurve);

      IwCurve pCopiedCurve = null;
      // A trimmed copy of the on-edge curve is reversed when its primary edgeuse is opposite, so
      // that it follows the edge's direction before being joined onto the short edge's B-spline.
      pEdge.Curve.Copy(out pCopiedCurve);
      var interval = pEdge.Interval;
      pCopiedCurve.Trim(ref interval);

      if (pEdge.PrimaryEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
        pCopiedCurve.ReverseParameterization(interval, ref interval);

      pBsplineCurve.JoinWith(1, (IwBSplineCurve)pCopiedCurve, 0, true);

      // Now remove the concave edge and its concave corner point
      m_vEdges.RemoveAt(nEdge);
      m_vVertices.Remove(pCornerVert);
      pEdge.Dispose();

      // Now, move the vertexuses from the concave vertex to this vertex
      List<IwVertexuse> vertexuses = new List<IwVertexuse>();
      // Every vertexuse of the corner vertex is moved to the on-edge's other vertex, so edges that
      // ended at the corner now end there.
      pCornerVert.GetVertexuses(vertexuses);
      for (int v = 0; v < vertexuses.Count; ++v) {
        IwFilletVertexuse pFilVU = (IwFilletVertexuse)vertexuses[v];
        IwFilletEdge pFilEdge = (IwFilletEdge)pFilVU.Edgeuse.Edge;
        pCornerVert.VertexuseList.Remove(pFilVU);
        pOtherVert.VertexuseList.PostInsert(pFilVU);
      }
      pCornerVert.Dispose();
      // The curve of the short edge has changed, so the mate edgeuse's UV trim curve is unlinked
      // and its UV curve cleared before the base class builds the patch from the remaining three
      // edges.
      IwFilletEdgeuse mateEdgeuse = (IwFilletEdgeuse)pShortEdge.PrimaryEdgeuse.Mate;
      IwCurve endTrimCurv = mateEdgeuse.UVTrimCurve;
      if (endTrimCurv != null)
        endTrimCurv.Unlink();
      mateEdgeuse.CurveUV = null;
      base.CreateCornerPatch();
    }

    public override IwFilletCornerType CornerType { get { return IwFilletCornerType.IW_FCR_3_x_2_MIXED; } }
    public override void GetName(string pcMyName) { pcMyName = ("IwFillet3x2MixedConvexityCorner"); }

    /// <summary>
    /// The vertex must carry exactly three edgeuses: the two solver edgeuses and one side edgeuse.
    /// </summary>
    public override void MakeCornerTopology()
    {
      if (m_pAllEUs.Count != 3)
        IwAssert.Fails();

      IwEdgeuse pEU0 = m_pSolverEUs[0];
      IwEdgeuse pEU1 = m_pSolverEUs[1];

      IwEdgeuse pSdEU = null;
      for (int i = 0; i < 3; ++i)
      {
        if (m_pAllEUs[i] != pEU0 && m_pAllEUs[i] != pEU1)
        {
          pSdEU = m_pAllEUs[i];
          break;
        }
      }
      IwAssert.NotNull(pSdEU);

      // After this swap, pEU0 feeds solver 1 and geometry 1, and pEU1 feeds solver 2 and geometry
      // 2.
      if (IwFilletCorner.my_check_concavity(m_cpVertex, pEU1, pSdEU, null))
      {
        Std.Swap(ref pEU1, ref pEU0);
      }

      IwFilletExecutive exc = this.FilletExecutive;
      var pFilletSolv1 = exc.GetFilletSolverOfEdgeuse(pEU0);
      var pFilletSolv2 = exc.GetFilletSolverOfEdgeuse(pEU1);
      IwFilletGeom pFilletGeom1 = pFilletSolv1.FirstFilletGeom;
      IwFilletGeom pFilletGeom2 = pFilletSolv2.FirstFilletGeom;

      // The analytic layout has a merge vertex, where both rails meet on a face found from the two
      // solver edgeuses, and a concave vertex on the side edgeuse with an unknown type.
      if (FilletExecutive.UsePureAnalytics) {
        IwFace pAdjacentFace = IwFilletCorner.my_get_face_by_two_edgeuses( pEU0, pEU1, pSdEU);
        IwFilletVertex pFilVertsMerge = new IwFilletVertex(m_pPseudoBrep, this);
        pFilVertsMerge.SetPointClass(IwPointClassType.Face, pAdjacentFace);
        pFilVertsMerge.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_RAIL;

        IwFilletVertex pFilVertConcave = new IwFilletVertex(m_pPseudoBrep, this);
        pFilVertConcave.SetPointClass(IwPointClassType.Edgeuse, pSdEU);
        pFilVertConcave.TypeOfVertex = IwFilletVertexType.IW_FV_UNKNOWN;

        IwEdgeuse[] eus = { pEU0, pEU1 };
        IwFilletSolver[] fillsolvers = { pFilletSolv1, pFilletSolv2 };
        IwFilletGeom[] fillgeoms= { pFilletGeom1, pFilletGeom2};
        IwFilletVertex[] filverts = new IwFilletVertex[2];
        IwFilletEdge[] filedges = new IwFilletEdge[4];
        // For each fillet, the rail on the shared face ends at the merge vertex, and the rail on
        // its other face ends at a mate vertex. The mate is linked to the merge vertex through
        // mate slot i on the merge vertex and slot 0 on itself. For i = 1 the cross section is
        // reversed, so the loop runs merge, mate 0, concave, mate 1, merge.
        for (int i = 0; i < 2; i++) {
          fillgeoms[i].MakeRailEdgeuse(m_pPseudoBrep, fillsolvers[i].FindIndexOfRailOnFace(pAdjacentFace), pFilVertsMerge, out _);
          IwFace adjacent = my_get_face_by_two_edgeuses(eus[i], pSdEU, eus[1 - i]);
          filverts[i] = new IwFilletVertex(m_pPseudoBrep, this);
          filverts[i].SetPointClass(IwPointClassType.Face, adjacent);
          filverts[i].TypeOfVertex = IwFilletVertexType.IW_FV_MATE;
          filverts[i].SetMate(0, pFilVertsMerge);
          pFilVertsMerge.SetMate(i, filverts[i]);
          fillgeoms[i].MakeRailEdgeuse(m_pPseudoBrep, fillsolvers[i].FindIndexOfRailOnFace(adjacent), filverts[i], out _);
          IwFilletVertex first = pFilVertsMerge;
          IwFilletVertex last = filverts[i];
          if (i == 1)
            Std.Swap(ref first, ref last);
          IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, first, last, out var newEdge, this);
          newEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
          (newEdge.PrimaryEdgeuse as IwFilletEdgeuse).FilletGeom = fillgeoms[i];
          filedges[i] = newEdge;
          IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pFilVertConcave, filverts[i], out newEdge, this);
          newEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_PRECOMPUTED);
          // The precomputed edges start with a degenerate curve at the origin. The analytic
          // CreateCornerPatch later assigns intersection curves to them.
          IwBSplineCurve.CreateDegenerateCurve(3, IwVector3d.Zero, out var curv);
          newEdge.Curve = curv;
          newEdge.SetOriginalFace(adjacent);
          filedges[i+2] = newEdge;
        }
        // The resulting positions are vertices merge 0, mate-0 1, concave 2, mate-1 3, and edges
        // cross-0 0, precomputed-0 1, precomputed-1 2, cross-1 3. CreateCornerPatch reads them by
        // these indices.
        m_vVertices.Add(pFilVertsMerge);
        m_vVertices.Add(filverts[0]);
        m_vVertices.Add(pFilVertConcave);
        m_vVertices.Add(filverts[1]);
        m_vEdges.Add(filedges[0]); m_vEdges.Add(filedges[2]); m_vEdges.Add(filedges[3]); m_vEdges.Add(filedges[1]);
        return;
      }

      // The spline layout builds a loop of four edges: pFilVert1 to pFilVert2 (cross section of
      // fillet 2), pFilVert2 to pFilVert3 (cross section of fillet 1), pFilVert3 to the on-vertex
      // (on the extended side edge), and the on-vertex back to pFilVert1 (on the side edge).
      IwFilletVertex pFilVert1 = new IwFilletVertex(m_pPseudoBrep, this);
      IwEdgeuse pEdgeUBetNorms = my_find_side_edgeuse(pEU1, pSdEU);
      int o = pFilletSolv2.FindIndexOfRailXSideEdgeuse(pEdgeUBetNorms);
      IwFilletEdgeuse pEu;
      pFilletGeom2.MakeRailEdgeuse( m_pPseudoBrep, o, pFilVert1, out pEu);
      pFilVert1.SetPointClass(IwPointClassType.Edgeuse, pEdgeUBetNorms);
      pFilVert1.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE;
      m_vVertices.Add(pFilVert1);

      IwFace pTestOppFace = my_get_face_by_two_edgeuses(pEU0, pEU1, pSdEU);
      IwFilletVertex pFilVert2 = new IwFilletVertex(m_pPseudoBrep, this);
      pFilVert2.SetPointClass(IwPointClassType.Face, pTestOppFace);
      pFilVert2.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_RAIL;
      m_vVertices.Add(pFilVert2);

      // Both fillets' rails on the opposite face end at pFilVert2, which makes it the
      // rail-crossing-rail vertex.
      o = pFilletSolv2.FindIndexOfRailOnFace(pTestOppFace);
      pFilletGeom2.MakeRailEdgeuse( m_pPseudoBrep, o, pFilVert2, out pEu);

      int n = pFilletSolv1.FindIndexOfRailOnFace(pTestOppFace);
      pFilletGeom1.MakeRailEdgeuse( m_pPseudoBrep, n, pFilVert2, out pEu);

      IwFilletEdge pFilEdge = null;
      IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pFilVert1, pFilVert2, out pFilEdge, this);
      pFilEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
      ((IwFilletEdgeuse)pFilEdge.PrimaryEdgeuse).FilletGeom = pFilletGeom2;
      m_vEdges.Add(pFilEdge);

      // Unlike pFilVert1, this vertex is typed as crossing an extended edgeuse, because fillet 1's
      // rail meets the side edgeuse's extension.
      IwFilletVertex pFilVert3 = new IwFilletVertex(m_pPseudoBrep, this);
      pFilVert3.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EXTENDED_EDGEUSE;
      IwEdgeuse pEdgeUBetRail = my_find_side_edgeuse(pEU0, pSdEU);
      int m = pFilletSolv1.FindIndexOfRailXSideEdgeuse(pEdgeUBetRail);
      pFilletGeom1.MakeRailEdgeuse( m_pPseudoBrep, m, pFilVert3, out pEu);
      pFilVert3.SetPointClass(IwPointClassType.Edgeuse, pEdgeUBetRail);
      m_vVertices.Add(pFilVert3);

      IwFilletEdge pFilletEdge = null;
      IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pFilVert2, pFilVert3, out pFilletEdge, this);
      pFilletEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);
      ((IwFilletEdgeuse)pFilletEdge.PrimaryEdgeuse).FilletGeom = pFilletGeom1;
      m_vEdges.Add(pFilletEdge);

      IwFilletVertex pFilVertOnVertex = new IwFilletVertex(m_pPseudoBrep, this);
      pFilVertOnVertex.SetPointClass(IwPointClassType.Vertex, m_cpVertex);
      pFilVertOnVertex.TypeOfVertex = IwFilletVertexType.IW_FV_ON_VERTEX;
      m_vVertices.Add(pFilVertOnVertex);

      IwFace pFace = my_get_face_by_two_edgeuses(pSdEU, pEU0);
      IwFilletEdge pFilEdgeExtToSide = null;
      IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pFilVert3, pFilVertOnVertex, out pFilEdgeExtToSide, this);
      pFilEdgeExtToSide.SetFilletEdgeType(IwFilletEdgeType.IW_FE_ON_EXTEND_EDGE);
      pFilEdgeExtToSide.SetOriginalEdge(pSdEU.Edge);
      pFilEdgeExtToSide.SetOriginalFace(pFace);

      m_vEdges.Add(pFilEdgeExtToSide);

      IwFilletEdge pEdgeSideToFillet = null;
      IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pFilVertOnVertex, pFilVert1, out pEdgeSideToFillet, this);
      pEdgeSideToFillet.SetFilletEdgeType(IwFilletEdgeType.IW_FE_ON_EDGE);
      pEdgeSideToFillet.SetOriginalEdge(pSdEU.Edge);
      pEdgeSideToFillet.SetOriginalFace(pFace);
      m_vEdges.Add(pEdgeSideToFillet);

      // The face between the side edgeuse and pEU1 is extended, via its spline representation with
      // G1 continuity, by the distance computed from fillet 1 at this vertex. The copy with
      // analytics is registered as that face's extended original surface.
      double dExt = my_find_surface_extension_dist_at_corner(pEU0, pFilletSolv1, m_cpVertex);
      IwFace pExtFace = my_get_face_by_two_edgeuses(pSdEU, pEU1);
      IwBSplineSurface pExtSurf = pExtFace.Surface.GetSplineRepresentation();
      IwAssert.NotNull(pExtSurf);
      var pSurfExtended = pExtSurf.CreateExtendedSurface(dExt, IwContinuityType.GeometricContinuity1);
      pSurfExtended.CopyAndAddAnalytics(out var pCopiedSurf);
      AddExtendedOriginalSurface(pExtFace, pCopiedSurf);
    }
  }
}
