/*
 * Models one polygonal face of a boundary representation made of faces, loops, edges and vertices.
 * The face owns an intrusive list of loops, and each loop owns a circular list of edges whose
 * start vertices give the face's corner points. The face itself sits in a shell's face list, which
 * is how it reaches its shell and brep. Queries such as edges, unique vertices, boxes, sphere
 * bounds and adjacency through radial edges are built on the loop and edge enumerators. Editing
 * operations relink edges between loops and split off new faces, and the triangulation methods
 * keep calling those splitters until every piece has three edges. Cached center, radius and normal
 * values are reset to sentinels and recomputed on demand; serialization writes them in a fixed
 * order that reading mirrors.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json;
using OblaVio;
using OblaVio.BrepVariants;
using OblaVio.Enumerators;
using OblaVio.MathUtilities;
using OblaVio.QColor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Teltazo.SolidsSharp.Polygon
{
  public partial class IwPolyFace : IwTopology, IIntrusiveListNode<IwPolyFace, IwPolyShell>
  {
    /// <summary>
    /// The owning IwCPolyFace, if any. Dispose detaches this face from it unless the reference
    /// points back to this same object.
    /// </summary>
    internal IwCPolyFace m_pCFace;
    /// <summary>
    /// Used as the tolerance of edges created by MakeManifoldEdgeAdvanced, as the box padding in
    /// CalculateBoundingBox and CalculatePseudoBox, and as the length threshold in SqueezeEdges.
    /// </summary>
    internal double m_dTolerance;
    /// <summary>
    /// Cached face normal. It is copied to faces split off by SplitLoopAtCoincidence and written
    /// during serialization; SetNormal overwrites it directly.
    /// </summary>
    internal IwVector3d m_vNormal;
    /// <summary>
    /// Cached center point. An x component at MaxDoubleValue marks it as not yet computed, which
    /// makes GetPoint recompute it; the constructor and MergeNotification both set that sentinel.
    /// </summary>
    internal IwVector3d m_vSphereCenter;

    /// <summary>
    /// Cached bounding-sphere radius. A value of zero or less makes ComputeSphereBound recompute
    /// both the radius and the center.
    /// </summary>
    public double m_dSphereRadius;
    /// <summary>
    /// Face on the other side in a non-manifold pairing; MakeNonManifoldEdge needs it set and links
    /// the two faces to each other.
    /// </summary>
    public IwPolyFace m_mate;

    /// <summary>
    /// The shell face list that holds this face. PolyShell reads its owner, so a face that is not
    /// in any list has no shell and no brep.
    /// </summary>
    public IntrusiveList<IwPolyFace, IwPolyShell> List { get; set; }

    public IwPolyFace NextListNode { get; set; }

    public IwPolyFace PreviousListNode { get; set; }

    /// <summary>
    /// The head of this list is treated as the outer loop (OuterLoop, PointInPolygon). After
    /// deserialization, OnInitReferences gives the first loop SameOrientation and every later loop
    /// OppositeOrientation.
    /// </summary>
    public IntrusiveList<IwPolyLoop, IwPolyFace> LoopList { get; private set; }

    /// <summary>
    /// Score given to a corner that cannot be used as an ear. TriangulatePlanar stops with an error
    /// when the best score it finds equals this value.
    /// </summary>
    private static int BAD_SCORE = 99999999;

    /// <summary>
    /// Sentinel for "not computed" and "no limit" values, about a tenth of double.MaxValue.
    /// ClosestVertex checks against its square root before squaring a distance, so squaring a limit
    /// below that root cannot overflow.
    /// </summary>
    private const double MaxDoubleValue = 1.7976931348623158e+307;

    /// <summary>
    /// Threshold shared by the zero-normal checks, the angle comparisons in GetAdjacentPolyFaces,
    /// the point-in-box tests of the coincidence checks and the tolerance warning in SetTolerance.
    /// </summary>
    private const double ZeroTolerance = 1e-10;

    /// <summary>
    /// Ranking for ear candidates in TriangulatePlanar. The lower Score wins, and ChordDist breaks
    /// ties between equal scores.
    /// </summary>
    private struct EdgeScore
    {
      public int Score { get; set; }
      public double ChordDist { get; set; }

      public EdgeScore(int score, double chordDist)
      {
        Score = score;
        ChordDist = chordDist;
      }
    }

    public int LoopsCount() => LoopList.Count;

    public IwPolyFace Mate
    {
      get => m_mate;
      set => m_mate = value;
    }

    /// <summary>
    /// Stores the normal as given, without recomputing it or checking its length.
    /// </summary>
    public void SetNormal(IwVector3d inputNormal) => m_vNormal = inputNormal;

    public IwCPolyFace CFace => m_pCFace;

    /// <summary>
    /// Used by Read for deserialization. It creates only the loop list and leaves tolerance and
    /// cached values at their defaults, because ReadFields fills them in.
    /// </summary>
    public IwPolyFace() 
    { 
      LoopList = new IntrusiveList<IwPolyLoop, IwPolyFace>(this);
    }

    /// <summary>
    /// Attaches the new face to a container in this order of preference: the given shell; otherwise
    /// a new shell in the given region; otherwise a new region and shell in the given brep. With
    /// all three null, the face belongs to no list, and PolyShell and PolyBrep return null.
    /// </summary>
    public IwPolyFace(double dTolerance, IwPolyBrep pOptPolyBrep, IwPolyRegion pOptPolyRegion = null,
      IwPolyShell pOptPolyShell = null)
      : base()
    {
      LoopList = new IntrusiveList<IwPolyLoop, IwPolyFace>(this);
      m_dTolerance = dTolerance;
      // Puts the center into the "not computed" state so that the first GetPoint call computes it.
      m_vSphereCenter.Set(MaxDoubleValue, MaxDoubleValue, MaxDoubleValue);
      if (pOptPolyShell != null)
      {
        pOptPolyShell.FaceList.PostInsert(this);
      }
      else
      {
        if (pOptPolyRegion != null)
        {
          IwPolyShell pS = new IwPolyShell(pOptPolyRegion);
          pS.FaceList.PostInsert(this);
        }
        else if (pOptPolyBrep != null)
        {
          IwPolyRegion pR = new IwPolyRegion(pOptPolyBrep);
          IwPolyShell pS = new IwPolyShell(pR);
          pS.FaceList.PostInsert(this);
        }
      }
    }

    /// <summary>
    /// The IsDisposed guard makes repeated calls do nothing. Teardown order is: leave the composite
    /// face, dispose the owned loops, unlink from the shell's face list, then run base cleanup.
    /// </summary>
    public override void Dispose()
    {
      if (!IsDisposed)
      {
        if (m_pCFace != null && !ReferenceEquals(m_pCFace,this))
        {
          m_pCFace.RemovePolyFace(this);
        }
        LoopList.DisposeContents();
        IntrusiveListExtensions.Dispose<IwPolyFace, IwPolyShell>(this);
        base.Dispose();
      }
    }

    public static List<IwPolyFace> CreateArray() => new List<IwPolyFace>();

    /// <summary>
    /// Builds a loop that holds a single edge whose start vertex is a new vertex at the given
    /// point, i.e. an isolated point inside the face. MakeManifoldEdgeAdvanced later detects such a
    /// loop with IsSingleVertexLoop and replaces the lone edge when it connects the point to other
    /// geometry.
    /// </summary>
    public void MakeSingleVertexLoop(IwVector3d crVertexPoint, double dTolerance,
      out IwPolyVertex rpNewVertex, out IwPolyEdge rpSingleVertexEdge, out IwPolyLoop rpVertexLoop)
    {
      IwPolyBrep pPolyBrep = PolyBrep;
      if (pPolyBrep == null)
        IwAssert.Fails();
      IwPolyEdge pPE = new IwPolyEdge(dTolerance);
      IwPolyVertex pPV = new IwPolyVertex(crVertexPoint, dTolerance);
      pPV.AddPolyEdge(pPE);
      IwPolyLoop pPL = new IwPolyLoop(this);
      // OppositeOrientation marks the loop as an inner loop. MakeManifoldEdgeAdvanced relies on
      // this when it decides which loop to discard after a merge.
      pPL.m_eOrientation = IwOrientationType.OppositeOrientation;
      pPL.EdgeList.PostInsert(pPE);
      // When the face has no brep, the assertion above fires and this conditional call registers
      // the vertex nowhere; the outputs are still returned.
      pPolyBrep?.VertexListHead.PostInsert(pPV);
      rpNewVertex = pPV;
      rpSingleVertexEdge = pPE;
      rpVertexLoop = pPL;
    }

    /// <summary>
    /// Adds together the boxes of each edge's start vertex, taken without vertex tolerance, and
    /// then pads the result once by the face tolerance if requested. The result is nullable, and
    /// TriangulatePlanar skips a face whose box comes back null.
    /// </summary>
    public virtual IwExtent3d? CalculateBoundingBox(bool withTolerance = true)
    {
      var bbox = new IwExtent3dBuilder();
      foreach (IwPolyEdge pE in EnumerateEdges())
      {
        IwExtent3d vE = pE.StartVertex.CalculateBoundingBox(false);
        bbox.AddExtent(vE);
      }
      return bbox.ToExtent(withTolerance ? Tolerance : 0);
    }

    /// <summary>
    /// Collects each unique vertex point once, through the marker-based vertex enumerator, and
    /// builds the pseudo box from those points with optional face-tolerance padding.
    /// </summary>
    public IwPseudoBox? CalculatePseudoBox(bool withTolerance)
    {
      List<IwVector3d> points = EnumerateVertices().Select(v => v.Point).ToList();
      return IwPolyBrep.InitAndFillPseudoBox(points, withTolerance ? Tolerance : 0);
    }

    /// <summary>
    /// Same as the overload above, but the box is filled along the given basis instead of being
    /// initialized from the points alone.
    /// </summary>
    public IwPseudoBox? CalculatePseudoBox(bool withTolerance, in IwBasis basis)
    {
      List<IwVector3d> points = EnumerateVertices().Select(v => v.Point).ToList();
      return IwPolyBrep.FillPseudoBox(points, basis, withTolerance ? Tolerance : 0);
    }

    /// <summary>
    /// Returns the cached sphere when a positive radius exists and no update is forced. Otherwise
    /// the radius is the largest center-to-vertex distance plus the largest vertex tolerance, and
    /// these two maxima can come from different vertices. For example, vertices at distances 3 and
    /// 4 with tolerances 0.02 and 0.01 give a radius of 4 + 0.02 = 4.02.
    /// </summary>
    public void ComputeSphereBound(bool bForceUpdate, out IwVector3d rSphereCenter,
      out double rdSphereRadius)
    {
      if (m_dSphereRadius > 0.0 && !bForceUpdate)
      {
        rSphereCenter = m_vSphereCenter;
        rdSphereRadius = m_dSphereRadius;
      }
      else
      {
        double maxTol = 0.0;
        // The recomputed center also replaces m_vSphereCenter, so GetPoint afterwards returns this
        // same point.
        IwVector3d faceCenter = ComputeSphereCenter();
        double maxDistSq = 0.0;

        // check for better tolerances reported back when moving the data in
        var it = EnumerateEdges().GetEnumerator();
        while (it.MoveNext())
        {
          IwPolyVertex vert = it.Current.StartVertex;
          if (vert.Tolerance > maxTol)
            maxTol = vert.Tolerance;
          IwVector3d p3d = vert.Point;
          double distSq = p3d.DistanceBetweenSquared(faceCenter);
          if (distSq > maxDistSq)
            maxDistSq = distSq;
        }

        // Both the out values and the cache are written, so the next unforced call returns without
        // walking the edges.
        rdSphereRadius = m_dSphereRadius = Math.Sqrt(maxDistSq) + maxTol;
        m_vSphereCenter = rSphereCenter = faceCenter;
      }
    }

    /// <summary>
    /// Finds the edge whose start point is nearest to the test point and strictly closer than
    /// dMaxDistance. The output stays null when no vertex qualifies.
    /// </summary>
    public void ClosestVertex(IwVector3d crTestPoint, double dMaxDistance,
      out IwPolyEdge rpEdgeOfClosestVertex)
    {
      rpEdgeOfClosestVertex = null;
      double dMinDistSquared = MaxDoubleValue;
      // Squaring happens only below the square root of the sentinel, so no overflow occurs; larger
      // limits fall back to the sentinel as the squared bound. For example, dMaxDistance 2 gives a
      // bound of 4, and a vertex at exactly distance 2 is rejected because the comparison below is
      // strict.
      if (dMaxDistance < IwMath.Sqrt(MaxDoubleValue))
        dMinDistSquared = dMaxDistance * dMaxDistance;
      List<IwPolyEdge> polyEdges = new List<IwPolyEdge>(64);
      GetEdges(polyEdges);
      double minDistSquared = MaxDoubleValue;
      IwPolyEdge pNearestEdge = null;
      for (int i = 0; i < polyEdges.Count; i++)
      {
        IwPolyEdge edge = polyEdges[i];
        double distSQ = crTestPoint.DistanceBetweenSquared(edge.StartPoint);
        if (distSQ < dMinDistSquared && distSQ < minDistSquared)
        {
          minDistSquared = distSQ;
          pNearestEdge = edge;
        }
      }
      if (pNearestEdge != null)
      {
        rpEdgeOfClosestVertex = pNearestEdge;
      }
    }

    /// <summary>
    /// Takes the start vertices of the three given edges as the triangle corners and hands them to
    /// FindVerticesInTriangle together with the spatial vertex tree. The output list is cleared
    /// first, so it only ever holds this call's result.
    /// </summary>
    public void FindInsideVertices(IwPolyEdge pV0, IwPolyEdge pV1, IwPolyEdge pV2,
      IwTree<IwPolyEdge> pVertexTree, List<IwPolyEdge> rInsideVertices,
      out IwPolyEdge rpVertexClosestToV0V1)
    {
      rInsideVertices.Clear();
      rpVertexClosestToV0V1 = null;
      IwPolyVertex pVertex0 = pV0.StartVertex;
      IwPolyVertex pVertex1 = pV1.StartVertex;
      IwPolyVertex pVertex2 = pV2.StartVertex;
      IwVector3d V0 = pVertex0.Point;
      IwVector3d V1 = pVertex1.Point;
      IwVector3d V2 = pVertex2.Point;
      FindVerticesInTriangle(V0, V1, V2, pVertexTree, null, rInsideVertices,
        out rpVertexClosestToV0V1);
    }

    /// <summary>
    /// The composite-face members below treat a plain face as a composite of one face, so
    /// GetFaceOfComposite returns this face for any index.
    /// </summary>
    public virtual IwCPolyFace CPolyFace => m_pCFace;

    public virtual int FacesCountOfComposite() => 1;

    public virtual IwPolyFace GetFaceOfComposite(int index) => this;

    /// <summary>
    /// Sorts each edge into exactly one bucket: lamina is tested first, then manifold, and
    /// everything else counts as non-manifold. The three counts therefore add up to the total
    /// number of edges in all loops.
    /// </summary>
    public void GetFaceDetail(out int rlLamina, out int rlNonManifold, out int rlManifold)
    {
      rlLamina = rlManifold = rlNonManifold = 0;
      List<IwPolyEdge> inputEdges = new List<IwPolyEdge>(16);
      GetEdges(inputEdges);
      for (int i = 0; i < inputEdges.Count; i++)
      {
        IwPolyEdge pEdge = inputEdges[i];
        if (pEdge.IsLamina())
        {
          rlLamina++;
        }
        else if (pEdge.IsManifold())
        {
          rlManifold++;
        }
        else
          rlNonManifold++;
      }
    }

    /// <summary>
    /// Null when the face is not in a shell's face list; PolyBrep below is null in that case as
    /// well.
    /// </summary>
    public IwPolyShell PolyShell => List?.Owner;

    public virtual IwPolyBrep PolyBrep => PolyShell?.PolyBrep;

    /// <summary>
    /// The first loop in the list. A face without loops has no outer loop, and
    /// GetOuterLoopEdgesCount requires one.
    /// </summary>
    public IwPolyLoop OuterLoop => LoopList.ListHead;

    public int GetOuterLoopEdgesCount() => OuterLoop.EdgeList.Count;

    public List<IwPolyLoop> GetPolyLoops()
    {
      var rPolyLoops = new List<IwPolyLoop>();
      GetPolyLoops(rPolyLoops);
      return rPolyLoops;
    }

    public void GetPolyLoops(List<IwPolyLoop> rPolyLoops)
    {
      LoopList.GetListObjects(rPolyLoops);
    }

    public IntrusiveListEnumerable<IwPolyLoop, IwPolyFace> EnumerateLoops() => LoopList.CreateEnumerable();

    /// <summary>
    /// Adds one point per edge, in loop order and loop after loop, so a vertex used by two edges
    /// appears twice. The list is cleared first.
    /// </summary>
    public void GetPoints(List<IwVector3d> ccwPointsOfFace)
    {
      ccwPointsOfFace.Clear();
      foreach (IwPolyEdge pPE in GetEdges())
      {
        ccwPointsOfFace.Add(pPE.StartPoint);
      }
    }

    /// <summary>
    /// Makes two passes over the loops: the first counts edges so the list capacity can be set
    /// once, and the second appends every loop's edges in order. The list is cleared first so
    /// callers can reuse the same buffer.
    /// </summary>
    public virtual void GetEdges(List<IwPolyEdge> rPolyEdges)
    {
      rPolyEdges.Clear();

      int edgesCount = 0;
      foreach (IwPolyLoop pLoop in EnumerateLoops())
      {
        edgesCount += pLoop.EdgeList.Count;
      }
      if (rPolyEdges.Capacity < edgesCount)
        rPolyEdges.Capacity = edgesCount;
      foreach (IwPolyLoop pLoop in EnumerateLoops())
      {
        foreach (var pEdge in pLoop.EnumerateEdges())
        {
          rPolyEdges.Add(pEdge);
        }
      }
    }

    public List<IwPolyEdge> GetEdges()
    {
      var rPolyEdges = new List<IwPolyEdge>();
      GetEdges(rPolyEdges);
      return rPolyEdges;
    }

    public IwPolyFaceEdgesEnumerable EnumerateEdges() => new IwPolyFaceEdgesEnumerable(this);

    /// <summary>
    /// Runs a depth-first flood over neighbours, using edge and vertex adjacency, and keeps faces
    /// whose center point lies within distance of this face's center, not of the face it was
    /// reached from. A face outside the distance is still marked visited, so it is never added and
    /// never expanded. For example, with distance 5, a neighbour whose center is 3 away is kept and
    /// expanded, and one 7 away is dropped for good.
    /// </summary>
    public void GetAdjacentPolyFacesWithinDistance(double distance, List<IwPolyFace> adjacentFaces,
      List<double> optAdjDistances = null)
    {
      adjacentFaces.Clear();
      optAdjDistances?.Clear();

      var visited = new HashSet<IwPolyFace>();
      var tmpFaces = new List<IwPolyFace>();
      var toProcess = new List<IwPolyFace>();
      // Seeding the visited set with this face keeps GetAdjacentPolyFaces from ever returning it.
      visited.Add(this);
      toProcess.Add(this);
      var p = GetPoint();
      while (toProcess.Count > 0)
      {
        IwPolyFace currentFace = toProcess[toProcess.Count - 1];
        toProcess.RemoveLast();
        // Passing the visited set as alreadyProcessed excludes faces that were already seen; the
        // scratch list is cleared by the call itself.
        currentFace.GetAdjacentPolyFaces(true, 0, tmpFaces, visited);
        foreach (var f in tmpFaces)
        {
          var cP = f.GetPoint();
          var pP = p.DistanceBetween(cP);
          visited.Add(f);
          // A center exactly at the limit distance is kept, because only strictly larger distances
          // are rejected.
          if (!(pP > distance))
          {
            adjacentFaces.Add(f);
            optAdjDistances?.Add(pP);
            toProcess.Add(f);
          }
        }
      }
    }

    /// <summary>
    /// Lazily yields each neighbouring face once, paired with the first radial edge through which
    /// it was found. Radials without a face, and radials on this face, are skipped.
    /// </summary>
    public IEnumerable<(IwPolyFace,IwPolyEdge)> EnumerateAdjacentFacesWithEdges()
    {
      var alreadyProcessed = new HashSet<IwPolyFace>();
      foreach (IwPolyEdge e in EnumerateEdges())
      {
        var radials = e.GetAllRadials();
        foreach(IwPolyEdge e2 in radials)
        {
          // HashSet.Add returns false for a face that was already yielded, so that same test both
          // checks for duplicates and records the face.
          if (e2.PolyFace != null && !ReferenceEquals(e2.PolyFace,this) && alreadyProcessed.Add(e2.PolyFace))
          {
            yield return new (e2.PolyFace, e2);
          }
        }
      }
    }

    /// <summary>
    /// Collects faces across each edge's radials and, when useVertexAdjacencyAlso is set, faces of
    /// every edge at each edge's start vertex. The marker prevents duplicates within one call, and
    /// faces in alreadyProcessed are skipped but never added to that set. A positive angleTolerance
    /// also filters by the angle between normals: with 30, a neighbour whose normal is 20 degrees
    /// off is kept and one 40 degrees off is not.
    /// </summary>
    public virtual void GetAdjacentPolyFaces(bool useVertexAdjacencyAlso, double angleTolerance,
      List<IwPolyFace> adjacentPolyFaces, HashSet<IwPolyFace> alreadyProcessed = null)
    {
      // The marker is released when the method returns, so the marks are local to this call.
      using var marker = GetMarker();

      void GetAdjacentPolyFacesOfRadials(IEnumerable<IwPolyEdge> radials)
      {
        IwVector3d normal = GetNormal(false);
        foreach (IwPolyEdge pRadialEdge in radials)
        {
          IwPolyFace pRadialPolyFace = pRadialEdge.PolyFace;
          if (pRadialPolyFace != null && !ReferenceEquals(pRadialPolyFace,this))
          {
            if (alreadyProcessed == null || !alreadyProcessed.Contains(pRadialPolyFace))
            {
              // A tolerance at or below ZeroTolerance switches the normal filter off, so every
              // radial face is accepted.
              if (DoubleCompare.Positive(angleTolerance, ZeroTolerance))
              {
                var radialPolyFaceNormal = pRadialPolyFace.GetNormal(false);
                if (radialPolyFaceNormal.IsZeroVector(ZeroTolerance))
                {
                  IwAssert.Fails("DegenerateFaceFound");
                }
                else
                {
                  var cosAngle = radialPolyFaceNormal.Dot(normal);
                  var angleRes = radialPolyFaceNormal.AngleBetweenInDegrees(normal);
                  // For tolerances up to 90 degrees, a neighbour must also have a positive dot
                  // product with this face's normal. Tolerances above 90 let neighbours facing
                  // away through, as long as the angle itself is below the tolerance.
                  if ((DoubleCompare.Greater(cosAngle, 0, ZeroTolerance) ||
                      DoubleCompare.Greater(angleTolerance, 90d, ZeroTolerance)) &&
                      DoubleCompare.Less(angleRes, angleTolerance, ZeroTolerance) &&
                      marker.TryMark(pRadialPolyFace))
                  {
                    adjacentPolyFaces.Add(pRadialPolyFace);
                  }
                }
              }
              else if (marker.TryMark(pRadialPolyFace))
              {
                adjacentPolyFaces.Add(pRadialPolyFace);
              }
            }
          }
        }
      }

      // The list is cleared before collection, so callers such as
      // GetAdjacentPolyFacesWithinDistance can reuse one buffer.
      adjacentPolyFaces.Clear();

      foreach (IwPolyEdge pPolyEdge in EnumerateEdges())
      {
        GetAdjacentPolyFacesOfRadials(pPolyEdge.EnumerateAllRadials());

        if (useVertexAdjacencyAlso)
        {
          IwPolyVertex pStartVertex = pPolyEdge.StartVertex;
          GetAdjacentPolyFacesOfRadials(pStartVertex.EnumeratePolyEdges());
        }
      }
    }

    public virtual int GetNumberOfPolyEdges()
    {
      int iNoOfPolyEdges = 0;
      foreach (IwPolyLoop pPolyLoop in EnumerateLoops())
      {
        iNoOfPolyEdges += pPolyLoop.EdgeList.Count;
      }
      return iNoOfPolyEdges;
    }

    /// <summary>
    /// Vertices come from the marker-based enumerator, so each vertex appears once even if several
    /// edges or loops touch it.
    /// </summary>
    public virtual void GetVertices(List<IwPolyVertex> faceVertices)
    {
      faceVertices.Clear();
      foreach (IwPolyVertex pVertex in EnumerateVertices())
      {
        faceVertices.Add(pVertex);
      }
    }

    public VerticesEnumerable EnumerateVertices() => new VerticesEnumerable(this);

    /// <summary>
    /// Counts unique vertices, which can be fewer than the number of edges when a loop passes
    /// through the same vertex twice.
    /// </summary>
    public int NumberOfVertices()
    {
      int nbOfVertices = 0;
      foreach (IwPolyVertex rPolyVertex in EnumerateVertices())
      {
        nbOfVertices++;
      }
      return nbOfVertices;
    }

    public List<IwPolyVertex> GetPolyVertices()
    {
      var rPolyVertices = new List<IwPolyVertex>();
      GetVertices(rPolyVertices);
      return rPolyVertices;
    }

    public double Tolerance => m_dTolerance;

    public virtual IwVector3d GetPoint() => GetPoint(false);

    /// <summary>
    /// The cache counts as valid while x is below the sentinel. Recomputing updates only the
    /// center, not m_dSphereRadius.
    /// </summary>
    public virtual IwVector3d GetPoint(bool bForceRecompute)
    {
      if (!bForceRecompute && m_vSphereCenter.x < MaxDoubleValue)
      {
        return m_vSphereCenter;
      }
      m_vSphereCenter = ComputeSphereCenter();
      return m_vSphereCenter;
    }

    public void GetNormal(bool bForceRecompute, bool bOptUpdateTolerances, out IwVector3d faceNormal)
    {
      GetNormal(bForceRecompute, bOptUpdateTolerances, out faceNormal, out _);
    }

    /// <summary>
    /// For each edge, flips the direction into the normal's half-space and measures its angle to
    /// the recomputed normal. The result is 90 minus the smallest such angle: edges lying in the
    /// plane give 90 − 90 = 0, and an edge tilted 10 degrees out of the plane gives 90 − 80 = 10.
    /// With no edges, the result is 90 minus double.MaxValue.
    /// </summary>
    public double ComputeFlatnessAngle()
    {
      double minAngle = double.MaxValue;
      var normal = GetNormal(true);
      foreach (var e in GetEdges())
      {
        var v = e.CCWVector;
        // Flipping keeps every angle at 90 degrees or less, so an edge pointing against the normal
        // is measured the same way as one pointing along it.
        if (v.Dot(normal) < 0)
          v = -v;
        double angle = normal.AngleBetweenInDegrees(v);
        if (angle < minAngle)
          minAngle = angle;
      }
      return 90d - minAngle;
    }

    public IwVector3d GetNormal(bool bForceRecompute)
    {
      GetNormal(bForceRecompute, false, out var rVAvgNormal);
      return rVAvgNormal;
    }

    public IwVector3d GetNormal()
    {
      GetNormal(false, false, out var rVAvgNormal);
      return rVAvgNormal;
    }

    /// <summary>
    /// Measures each start vertex's distance from the plane through the freshly computed center,
    /// along the cached normal, and reports the face as flat only when every vertex lies within its
    /// own vertex tolerance of that plane.
    /// </summary>
    public bool IsFlat()
    {
      List<IwPolyEdge> edges = new();
      // The center is forced to recompute here while the normal is not.
      var p = GetPoint(true);
      GetNormal(false, false, out IwVector3d n);
      GetEdges(edges);
      foreach (var e in edges)
      {
        var v = e.StartVertex;
        v.Point.Subtract(p, out var vv);
        if (Math.Abs(vv.Dot(n)) > v.Tolerance)
          return false;
      }

      return true;
    }

    /// <summary>
    /// This will loosely compute the intersection segments.
    /// All intersection segments will be returned, so that the caller can decide wich segments to keep or to discard.
    /// </summary>
    public void ComputeFaceFaceIntersectionSegments(IwPolyFace otherFace, double tol, 
      IwExtent3d? intersectionBBox, bool searchCoincident, 
      List<(IwVector3d pt1, IwVector3d pt2)> segments)
    {
      // The segment list is only appended to, never cleared, so results from several face pairs
      // can be gathered into one list.
      bool areCoincident;
      CoincidenceCheck(otherFace, tol, out areCoincident);
      if (!areCoincident)
      {
        // For faces that are not coincident, segments come only from the single intersection line;
        // when no line is found, nothing is added.
        if (FindIntersectionLine(otherFace, intersectionBBox, out var pt, out var vec))
        {
          ClassifyFaceFaceIntersectionLine(otherFace, tol, pt, vec, segments);
        }
      }
      else if (searchCoincident)
      {
        // For coincident faces, the carrier line of every edge of both faces is classified against
        // the other face, so segments along shared boundaries are reported.
        foreach (IwPolyEdge e in EnumerateEdges())
        {
          ClassifyFaceFaceIntersectionLine(otherFace, tol, e.StartPoint, e.CCWVector, segments);
        }
        foreach (IwPolyEdge e in otherFace.EnumerateEdges())
        {
          ClassifyFaceFaceIntersectionLine(otherFace, tol, e.StartPoint, e.CCWVector, segments);
        }
      }
      
    }

    /// <summary>
    /// WARNING!!! Do only use that function on triangles.
    /// </summary>
    public bool IsDegenerateWithGoodEdgeLength()
    {
      // For each vertex, finds an edge that does not touch it (the last one in edge order) and
      // measures the vertex's distance to that segment. On a triangle this is the opposite side,
      // so the test is whether any corner's height falls below 1e-8.
      List<IwPolyEdge> edges = new();
      List<IwPolyVertex> vertices = new();
      GetEdges(edges);
      GetVertices(vertices);
      // Fewer than three unique vertices cannot span an area, so the face counts as degenerate
      // right away.
      if (vertices.Count <= 2)
        return true; //degenerate face
      TriangleArea();
      for (int i = 0; i < vertices.Count; i++)
      {
        IwPolyEdge edge3 = null;
        for (int j = 0; j < edges.Count; j++)
        {
          HashSet<IwPolyVertex> ee1 = new()
          {
            edges[j].StartVertex,
            edges[j].EndVertex
          };
          // The set holds both ends of the edge, so the edge is chosen only when neither end is
          // the current vertex.
          if (!ee1.Contains(vertices[i]))
          {
            edge3 = edges[j];
          }
        }
        if (edge3 == null)
          return true;
        double dist = 0.0;
        double param = 0.0;
        IwGeometryUtilities.SegmentPointDistance(edge3.StartPoint, edge3.EndPoint,
          vertices[i].Point, out dist, out param);
        // A vertex lying on the opposite side gives distance 0 here, so the triangle is reported
        // as degenerate.
        if (dist < 1e-8)
          return true;
      }
      return false;
    }

    /// <summary>
    /// True only for a face with exactly one loop that has three edges; a face with holes never
    /// qualifies.
    /// </summary>
    public bool IsTriangle()
    {
      if (LoopList.Count == 1)
      {
        if (GetOuterLoopEdgesCount() == 3)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Connects the start vertices of the two edges with a new edge pair in the brep of the first
    /// edge, with loop nesting and split notifications enabled.
    /// </summary>
    public void MakeManifoldEdge(IwPolyEdge pStartVertexEdge, IwPolyEdge pEndVertexEdge,
            bool bIs2DPlanar, out IwPolyEdge rpNewEdge, out IwPolyLoop rpNewLoop, out IwPolyFace rpNewFace,
            bool skipLoopCollection = false)
    {
      MakeManifoldEdgeAdvanced(pStartVertexEdge.PolyBrep,
        pStartVertexEdge, pEndVertexEdge, bIs2DPlanar, false, false,
        out rpNewEdge, out rpNewLoop, out rpNewFace, skipLoopCollection);
    }

    /// <summary>
    /// Joins two loops of this face that meet at one vertex, without creating a new edge. For loop1
    /// … p1 → e1 … and loop2 … p2 → e2 …, the links become p1 → e2 and p2 → e1, so one cycle runs
    /// through the edges of both loops.
    /// </summary>
    public void MergeLoopsInVertex(IwPolyEdge vertexEdgeLoop1, IwPolyEdge vertexEdgeLoop2)
    {
      if (!ReferenceEquals(vertexEdgeLoop1.StartVertex, vertexEdgeLoop2.StartVertex))
      {
        IwAssert.Fails("Both input edges should have the same start vertex in MergeLoopsInVertex");
        return;
      }
      var loop1 = vertexEdgeLoop1.PolyLoop;
      var loop2 = vertexEdgeLoop2.PolyLoop;
      if (ReferenceEquals(loop1, loop2))
      {
        IwAssert.Fails("Both input edges should belong to different loops in MergeLoopsInVertex");
        return;
      }
      // The clockwise predecessors have to be read before any relinking, because relinking changes
      // what CWPolyEdge returns.
      var prev1 = vertexEdgeLoop1.CWPolyEdge; //remember prev1
      var prev2 = vertexEdgeLoop2.CWPolyEdge; //remember prev2

      prev1.NextListNode = vertexEdgeLoop2;
      vertexEdgeLoop2.PreviousListNode = prev1;

      prev2.NextListNode = vertexEdgeLoop1;
      vertexEdgeLoop1.PreviousListNode = prev2;

      // Only loop2 leaves the face; loop1 stays and becomes the owner of the combined cycle.
      LoopList.Remove(loop2);

      // Rebuilds loop1's list by walking the spliced cycle from vertexEdgeLoop1, so it picks up
      // loop2's edges.
      loop1.EdgeList.UpdateList(vertexEdgeLoop1);
      // loop2's edges now belong to loop1, so its list is reset before the loop is disposed.
      loop2.EdgeList.ResetList();
      loop2.Dispose();
    }

    /// <summary>
    /// Applies the same edge insertion to this face and to its mate, then cross-links the mates of
    /// the two faces, of the new faces, of the new edges and of their radials. Requires Mate to be
    /// set.
    /// </summary>
    public void MakeNonManifoldEdge(IwPolyEdge pStartVertexEdge, IwPolyEdge pEndVertexEdge,
      bool bIs2DPlanar, out IwPolyEdge rpNewEdge, out IwPolyLoop rpNewLoop,
      out IwPolyFace rpNewFace, bool skipLoopCollection = false)
    {
      IwPolyFace mateFace = Mate;
      if (mateFace == null)
        IwAssert.Fails();

      // The mate side runs the opposite way, so the end edge's predecessor mate becomes the mate's
      // start edge and the start edge's predecessor mate becomes its end edge.
      IwPolyEdge matePolyEdge0 = pEndVertexEdge.CWPolyEdge.Mate;
      IwPolyEdge matePolyEdge1 = pStartVertexEdge.CWPolyEdge.Mate;

      MakeManifoldEdgeAdvanced(pStartVertexEdge.PolyBrep, pStartVertexEdge, pEndVertexEdge,
        bIs2DPlanar, false, false, out rpNewEdge, out rpNewLoop, out rpNewFace, skipLoopCollection);

      mateFace.MakeManifoldEdgeAdvanced(pStartVertexEdge.PolyBrep, matePolyEdge0,
        matePolyEdge1, bIs2DPlanar, false, false, out var pMateNewEdge, out var pMateNewLoop, out var pMateNewFace, skipLoopCollection);

      // These pairings are set after both splits, so they cover the original faces, the new faces
      // and the new edges on both sides.
      mateFace.Mate = this;
      Mate = mateFace;

      pMateNewFace.Mate = rpNewFace;
      rpNewFace.Mate = pMateNewFace;

      pMateNewEdge.Mate = rpNewEdge;
      rpNewEdge.Mate = pMateNewEdge;

      if (!ReferenceEquals(rpNewEdge.PolyFace.Mate,pMateNewEdge.PolyFace))
      {
        IwAssert.Fails();
      }
      rpNewEdge.Radial.Mate = pMateNewEdge.Radial;
      pMateNewEdge.Radial.Mate = rpNewEdge.Radial;

    }

    /// <summary>
    /// Inserts two half-edges between the start vertices of the two given edges. The first runs
    /// from the start vertex to the end vertex, and the second runs back. If both edges were in one
    /// loop, that loop splits into two cycles and a new face takes one of them; if they were in
    /// different loops, the loops join into one and the other loop is discarded. Isolated
    /// single-vertex loops are replaced by the new edges.
    /// </summary>
    public void MakeManifoldEdgeAdvanced(IwPolyBrep pPolyBrep, IwPolyEdge pStartVertexEdge,
      IwPolyEdge pEndVertexEdge, bool bIs2DPlanar, bool bSkipLoopNesting,
      bool bSkipNotification, out IwPolyEdge rpNewEdge, out IwPolyLoop rpNewLoop,
      out IwPolyFace rpNewFace, bool skipLoopCollection = false)
    {
      rpNewEdge = null;
      rpNewLoop = null;
      rpNewFace = null;
      if (ReferenceEquals(pStartVertexEdge,pEndVertexEdge))
      {
        IwAssert.Fails("MakeManifoldEdgeAdvanced");
        return;
      }
      if (pPolyBrep == null)
      {
        throw new ArgumentNullException(nameof(pPolyBrep));
      }
      if (pStartVertexEdge == null)
      {
        throw new ArgumentNullException(nameof(pStartVertexEdge));
      }
      if (pEndVertexEdge == null)
      {
        throw new ArgumentNullException(nameof(pEndVertexEdge));
      }

      // Keeps an edit scope open on this face for the rest of the method.
      using var scoper = new EditScoper(this, false);

      IwPolyLoop pC0Loop = pStartVertexEdge.PolyLoop;

      if (!bSkipNotification)
      {
        using (var di = new EditScoper(pPolyBrep, false))
        {
        }
      }

      IwPolyLoop pC1Loop = pEndVertexEdge.PolyLoop;
      IwPolyVertex pV0 = pStartVertexEdge.StartVertex;
      IwPolyVertex pV1 = pEndVertexEdge.StartVertex;

      // The clockwise predecessors are the insertion points: each new edge goes right after one of
      // them, before the corresponding given edge.
      IwPolyEdge pE0CW = pStartVertexEdge.CWPolyEdge;
      IwPolyEdge pE1CW = pEndVertexEdge.CWPolyEdge;

      double dTol = Tolerance;
      // The two new half-edges use the face tolerance, not the tolerance of either vertex.
      IwPolyEdge pNewEdge0 = new IwPolyEdge(dTol);
      IwPolyEdge pNewEdge1 = new IwPolyEdge(dTol);

      // Each new half-edge is the only radial of the other, which forms a two-member radial ring.
      pNewEdge0.m_pNextRadialE = pNewEdge1;
      pNewEdge0.m_pLastRadialE = pNewEdge1;
      pNewEdge1.m_pNextRadialE = pNewEdge0;
      pNewEdge1.m_pLastRadialE = pNewEdge0;

      //Both can't be simultenaously isolated.
      bool startWasIsolated = pV0.IsSingleVertexLoop();
      bool endWasIsolated = pV1.IsSingleVertexLoop();

      // After these insertions, and the relinking below, the links read … → pE0CW → new0 →
      // pEndVertexEdge … and … → pE1CW → new1 → pStartVertexEdge …. Within a single loop this cuts
      // the cycle into two.
      pC0Loop.EdgeList.InsertAfter(pNewEdge0, pE0CW);
      pC1Loop.EdgeList.InsertAfter(pNewEdge1, pE1CW);

      // An isolated start vertex loses its single-vertex edge, and the new pair closes on itself
      // there: new1 → new0.
      if (startWasIsolated)
      {
        pV0.RemovePolyEdge(pStartVertexEdge);
        pC0Loop.EdgeList.Remove(pStartVertexEdge);
        pStartVertexEdge.Dispose();

        pNewEdge0.PreviousListNode = pNewEdge1;
        pNewEdge1.NextListNode = pNewEdge0;
      }
      else
      {
        // new1 ends at the start vertex, so it continues into the edge that leaves that vertex.
        pNewEdge1.NextListNode = pStartVertexEdge;
        pStartVertexEdge.PreviousListNode = pNewEdge1;
      }

      if (endWasIsolated)
      {
        pV1.RemovePolyEdge(pEndVertexEdge);
        pC1Loop.EdgeList.Remove(pEndVertexEdge);
        pEndVertexEdge.Dispose();

        // The new edges run there and back: v0 -> v1 -> v0, then on along the start's loop
        // (the removal above relinked the second new edge onto itself).
        pNewEdge0.NextListNode = pNewEdge1;
        pNewEdge1.PreviousListNode = pNewEdge0;
        pNewEdge1.NextListNode = pStartVertexEdge;
        pStartVertexEdge.PreviousListNode = pNewEdge1;
      }
      else
      {
        // new0 ends at the end vertex, so it continues into the edge that leaves that vertex.
        pNewEdge0.NextListNode = pEndVertexEdge;
        pEndVertexEdge.PreviousListNode = pNewEdge0;
      }

      // Registering the new edges at their start vertices keeps vertex-based traversals, such as
      // GetAdjacentPolyFaces with vertex adjacency, up to date.
      pV0.AddPolyEdge(pNewEdge0);
      pV1.AddPolyEdge(pNewEdge1);

      // With skipLoopCollection, only the edge links change: loop lists are not rebuilt, no face
      // is split off and no loops are nested, and the loop and face outputs stay null.
      if (skipLoopCollection)
      {
        rpNewEdge = pNewEdge0;
        return;
      }

      // When both given edges were in the same loop, the links now form two cycles, and
      // SplitLoopAtCoincidence gives one of them to a new face.
      if (ReferenceEquals(pC0Loop,pC1Loop))
      {
        rpNewEdge = pNewEdge0;
        SplitLoopAtCoincidence(pNewEdge0, pNewEdge1, out rpNewLoop, out rpNewFace);
      }
      else
      {
        // The discarded loop is the start loop when it is an inner (opposite) loop or when the end
        // loop's orientation is unknown; otherwise it is the end loop. This keeps a loop with
        // known, same orientation whenever possible, for example the outer loop rather than a
        // hole.
        IwPolyLoop pKeeperLoop = null;
        IwPolyLoop pRemoveLoop = null;
        if (pC0Loop.m_eOrientation == IwOrientationType.OppositeOrientation ||
          pC1Loop.m_eOrientation == IwOrientationType.UnknownOrientation)
        {
          LoopList.Remove(pC0Loop);
          pRemoveLoop = pC0Loop;
          pKeeperLoop = pC1Loop;
        }
        else if (pC1Loop.m_eOrientation == IwOrientationType.OppositeOrientation ||
          pC0Loop.m_eOrientation == IwOrientationType.UnknownOrientation)
        {
          LoopList.Remove(pC1Loop);
          pRemoveLoop = pC1Loop;
          pKeeperLoop = pC0Loop;

        }
        else
        {
          LoopList.Remove(pC1Loop);
          pRemoveLoop = pC1Loop;
          pKeeperLoop = pC0Loop;
        }

        // The kept loop's list is rebuilt from new0, so it gathers the joined cycle with the edges
        // of both loops.
        pKeeperLoop.EdgeList.UpdateList(pNewEdge0);
        rpNewEdge = pNewEdge0;
        // The discarded loop's edges now belong to the kept loop, so its list is reset before
        // disposal.
        pRemoveLoop.EdgeList.ResetList();
        pRemoveLoop.Dispose();
      }

      // Outside 2D-planar mode, a non-degenerate triangle has its normal recomputed here, and a
      // near-zero normal triggers an assertion.
      if (!bIs2DPlanar && IsTriangle() && !IsDegenerate(true))
      {
        IwVector3d vNormal = new IwVector3d();
        GetNormal(true, false, out vNormal);
        if (vNormal.LengthSquared() < ZeroTolerance * ZeroTolerance)
        {
          IwAssert.Fails();
        }
      }

      // The remaining steps run only when a new face was split off, that is, in the same-loop
      // case.
      if (rpNewFace != null)
      {
        if (!bIs2DPlanar && rpNewFace.IsTriangle() && !IsDegenerate(true))
        {
          IwVector3d vNormal = new IwVector3d();
          rpNewFace.GetNormal(true, true, out vNormal);
        }

        if (!bSkipNotification)
        {
          SplitNotification(this, rpNewFace);
        }

        // move any indepedent loops inside rpNewFace

        if (!bSkipLoopNesting)
        {
          // After the split, every loop of this face other than the one that was cut is tested
          // against the new face's outer loop and moved into it when it lies inside.
          var loopsList = new List<IwPolyLoop>();
          GetPolyLoops(loopsList);
          if (loopsList.Count != 1)
          {
            if (loopsList.Count == 0)
              IwAssert.Fails();
            // The loop that was cut stays on this face; only the other loops are candidates for
            // moving.
            loopsList.Remove(pC0Loop);
            NestLoopsInOtherFace(loopsList, rpNewFace, null);
          }
        }
      }
    }

    /// <summary>
    /// Collects the faces reachable through edge adjacency only, depth-first. This face is not in
    /// the set at the start, so it appears in the result as soon as a neighbour reports it; an
    /// isolated face returns an empty list.
    /// </summary>
    public List<IwPolyFace> GetConnectedFaces()
    {
      var pBrep = PolyBrep;
      var addedFaces = new HashSet<IwPolyFace>();
      var pConnectedFaces = new List<IwPolyFace>();
      var toProcess = new List<IwPolyFace>();
      toProcess.Add(this);
      var adjFaces = new List<IwPolyFace>();
      while (toProcess.Count > 0)
      {
        IwPolyFace pFace = toProcess[toProcess.Count - 1];
        toProcess.RemoveLast();
        pFace.GetAdjacentPolyFaces(false, 0, adjFaces);
        foreach (var pAdjFace in adjFaces)
        {
          if (!addedFaces.Contains(pAdjFace))
          {
            addedFaces.Add(pAdjFace);
            pConnectedFaces.Add(pAdjFace);
            toProcess.Add(pAdjFace);
          }
        }
      }
      return pConnectedFaces;
    }

    public void MakeVertexSplitPolyEdge(IwPolyEdge pEdgeToSplit, IwVector3d crSplitPoint, out IwPolyEdge rpNewEdge, out IwPolyVertex rpNewVertex)
    {
      PolyBrep.MakeVertexSplitPolyEdge(pEdgeToSplit, crSplitPoint,
        false, out rpNewEdge, out rpNewVertex);
    }

    /// <summary>
    /// The first loop is the outer one: the point must be inside it and outside every later loop. A
    /// point on any loop boundary counts as inside, and the edge or vertex it touches is returned.
    /// For example, a point in a hole passes the outer loop and then tests inside the hole loop, so
    /// it is reported as outside.
    /// </summary>
    public void PointInPolygon(IwVector3d crPointToTest, out bool rbInside,
      out IwPolyEdge onEdge, out IwPolyVertex onVertex, double? tol = null)
    {
      rbInside = false;
      onEdge = null;
      onVertex = null;
      double toleranceValues;
      if (tol != null)
        toleranceValues = (double)tol;
      else
        toleranceValues = Tolerance;

      // True only while the outer loop is being tested; it is set to false after the first loop,
      // so the later loops are tested as holes.
      bool outerLoopXValue = true;

      //for inner/outer polyloops
      foreach (IwPolyLoop pPolyLoop in EnumerateLoops())
      {
        // A tolerance passed in by the caller replaces the face tolerance for every loop test.
        PointInLoopTest(pPolyLoop, crPointToTest, toleranceValues, out bool bNow, out onEdge, out onVertex);

        //boundary
        if (onEdge != null || onVertex != null)
        {
          rbInside = true; 
          return;
        }
        // outer loop
        if (outerLoopXValue == true && bNow == false)
        {
          rbInside = false;
          return;
        }
        else if (outerLoopXValue == false && bNow == true)
        {
          rbInside = false;
          return;
        }

        // inner loops
        outerLoopXValue = false;
      }
      rbInside = true;
    }

    /// <summary>
    /// Reverses every loop inside an edit scope, then forces a normal recompute so the cached
    /// normal matches the flipped orientation.
    /// </summary>
    public void ReverseOrientation()
    {
      using var _ = new EditScoper(this, false);

      foreach (var pLoop in EnumerateLoops())
      {
        pLoop.ReverseOrientation();
      }
      GetNormal(true, false, out var vNnew);
    }

    /// <summary>
    /// The new loop is created for this face and starts with no edges.
    /// </summary>
    public void StartEdgeLoop(out IwPolyLoop rpNewLoop) => rpNewLoop = new IwPolyLoop(this);

    /// <summary>
    /// Expects a loop whose links already form two cycles, one through each given edge. The second
    /// cycle moves to a new face in the same shell, which starts with this face's cached normal and
    /// center; the first loop is rebuilt from the first edge.
    /// </summary>
    public void SplitLoopAtCoincidence(IwPolyEdge pEdgeOfFirstSide, IwPolyEdge pEdgeOfSecondSide,
      out IwPolyLoop rpNewLoop, out IwPolyFace rpNewFace)
    {
      IwPolyLoop pFirstLoop = pEdgeOfFirstSide.PolyLoop;

      // The new face's tolerance and shell come from this face.
      rpNewFace = new IwPolyFace(Tolerance, null, null, PolyShell);
      rpNewFace.m_vNormal = m_vNormal;
      rpNewFace.m_vSphereCenter = m_vSphereCenter;

      // The new loop is marked closed and SameOrientation, so it is the outer loop of the new
      // face.
      rpNewLoop = new IwPolyLoop(rpNewFace);
      rpNewLoop.m_bClosed = true;
      rpNewLoop.m_eOrientation = IwOrientationType.SameOrientation;

      // Walking from the second-side edge gathers exactly the cycle that this edge belongs to.
      rpNewLoop.EdgeList.UpdateList(pEdgeOfSecondSide);

      int iSecondLoopEdge = rpNewLoop.EdgeList.Count;
      int iFirstLoopEdges = pFirstLoop.EdgeList.Count;

      // Rebuilding the first loop drops the edges that now belong to the new loop.
      pFirstLoop.EdgeList.UpdateList(pEdgeOfFirstSide);

      // the loop created is very likely to have opposite orientation
      // however, if things are REALLY bad then we can do a sanity check...
      if (pFirstLoop.m_eOrientation != IwOrientationType.UnknownOrientation)
      {
        IwOrientationType eSign;
        double dArea;
        // old (good) orientation
        // this check is intended for a degnenerate or "bad" geoemtry
        // likely never to happen
        GetNormal(false, false, out var vGoodNorm);
        // Measures the new loop against this face's cached normal to see which way the new cycle
        // turns.
        rpNewLoop.ComputeLoopOrientation(vGoodNorm, out eSign, out dArea);
        // If the new cycle turns opposite to the face, the two cycles swap owners, and the new
        // face receives the cycle that runs the same way.
        if (eSign == IwOrientationType.OppositeOrientation)
        {
          rpNewLoop.EdgeList.UpdateList(pEdgeOfFirstSide);
          pFirstLoop.EdgeList.UpdateList(pEdgeOfSecondSide);
        }
      }
    }

    /// <summary>
    /// The value is stored even when it is tiny. Below 1e-10, a warning is raised unless
    /// disableTolChecking is set.
    /// </summary>
    public void SetTolerance(double dTol, bool disableTolChecking = false)
    {
      m_dTolerance = dTol;
      // People make bad tolerances sometimes
      if (!disableTolChecking && dTol < ZeroTolerance)
      {
        IwAssert.Warning("Tolerance Issue");
      }
    }

    /// <summary>
    /// Moves each loop with known orientation whose first edge starts inside the other face's outer
    /// loop, using the other face's tolerance. When a list of indices is given, it receives the
    /// positions of the moved loops in pLoops. The other face must already have an outer loop.
    /// </summary>
    public void NestLoopsInOtherFace(List<IwPolyLoop> pLoops, IwPolyFace pOtherFace, List<int> rlIndicesOfTransferredLoops)
    {
      IwPolyLoop pOuterLoop = pOtherFace.OuterLoop;
      if (rlIndicesOfTransferredLoops != null)
      {
        rlIndicesOfTransferredLoops.Clear();
      }
      for (int iLoop = 0; iLoop < pLoops.Count; iLoop++)
      {
        IwPolyLoop pLoop = pLoops[iLoop];
        // Loops with unknown orientation are never moved, and neither are loops without edges.
        if (pLoop.Orientation != IwOrientationType.UnknownOrientation)
        {
          IwPolyEdge pPE = pLoop.FirstPolyEdge;
          if (pPE != null)
          {
            PointInLoopTest(pOuterLoop, pPE.StartPoint,
              pOtherFace.Tolerance, out bool inside, out var edge, out var vert);
            if (inside)
            {
              LoopList.Remove(pLoop);
              pOtherFace.LoopList.PostInsert(pLoop);
              rlIndicesOfTransferredLoops?.Add(iLoop);
            }
          }
        }
      }
    }

    /// <summary>
    /// Triangulates a single-loop face by repeatedly cutting off one triangle from each
    /// non-triangular piece, using a stack of pieces to process. Every face split off is added to
    /// the output, including pieces that are split again later. A face with more than one loop
    /// returns Error without making any change.
    /// </summary>
    public IwStatus TriangulateOptimally(List<IwPolyFace> rNewTriangleFaces)
    {
      rNewTriangleFaces.Clear();
      List<IwPolyLoop> polyLoops = new();
      GetPolyLoops(polyLoops);
      // Holes are not supported here; only a face with exactly one loop is triangulated.
      if (polyLoops.Count > 1)
      {
        return IwStatus.Error;
      }
      List<IwPolyFace> facesToProcess = new List<IwPolyFace>();
      facesToProcess.Add(this);
      IwVector3d vNormal = new();
      var aPotentialEdges = IwPolyEdge.CreateArray();

      while (facesToProcess.Count > 0)
      {
        IwPolyFace pFace = facesToProcess[facesToProcess.Count - 1];
        facesToProcess.RemoveLast();
        if(!pFace.IsTriangle())
        {
          pFace.GetNormal(true, false, out vNormal);
          List<IwPolyEdge> Edges = new List<IwPolyEdge>();
          pFace.GetEdges(Edges);
          if (Edges.Count != 3)
          {
            // Make the single longest possible edge. Calculate the summation of
            // the ccw edge angle + cw edge angle - 180 degrees, looking for an
            // edge with the largest summation difference.

            IwPolyEdge pLongestEdge = null;
            double maxAngle = 0.0;
            // The score of an edge is the sum of its own positive CCW angle and the one of the
            // edge two steps ahead. The edge with the largest sum wins; the result is null only
            // when no sum is above zero.
            foreach (IwPolyEdge pPotentialEdge in Edges)
            {
              double angle1 = pPotentialEdge.CalculatePositiveCCWAngleDeg(vNormal);
              double angle2 = pPotentialEdge.CCWPolyEdge.CCWPolyEdge.CalculatePositiveCCWAngleDeg(vNormal);
              if ((angle1 + angle2) > maxAngle)
              {
                maxAngle = angle1 + angle2;
                pLongestEdge = pPotentialEdge;
              }
            }
            if (pLongestEdge == null)
            {
              IwAssert.Fails();
              return IwStatus.Error;
            }
            else
            {
              // Despite its name, this is the edge two steps ahead. Joining its start vertex to
              // the chosen edge's start vertex cuts off the triangle formed by the chosen edge,
              // its successor and the new edge.
              IwPolyEdge pCWEdge = pLongestEdge.CCWPolyEdge.CCWPolyEdge;
              IwPolyEdge pNewEdge = null;
              IwPolyLoop pNewLoop = null;
              IwPolyFace pNewFace = null;
              // This call goes through SplitLoopAtCoincidence, so which of the two pieces becomes
              // the new face depends on its orientation check.
              pFace.MakeManifoldEdge(pLongestEdge,pCWEdge,false,out pNewEdge, out pNewLoop,out pNewFace);
              rNewTriangleFaces.Add(pNewFace);
              pFace.GetNormal(true, false, out vNormal);
              pNewFace.GetNormal(true, false, out vNormal);
              // Both pieces go back on the stack. A piece that is already a triangle is skipped
              // when it is popped.
              facesToProcess.Add(pFace);
              facesToProcess.Add(pNewFace);
            }
          }
        }
      }
      return IwStatus.Success;
    }

    /// <summary>
    /// Works the same way as TriangulateOptimally, but the split is chosen by FindSplitLine between
    /// two edges of the piece, so the cut need not be two steps apart.
    /// </summary>
    public IwStatus TriangulateNonPlanar(List<IwPolyFace> rNewTriangleFaces)
    {
      rNewTriangleFaces.Clear();
      List<IwPolyLoop> polyLoops = new();
      GetPolyLoops(polyLoops);
      if (polyLoops.Count > 1)
      {
        return IwStatus.Error;
      }
      List<IwPolyFace> facesToProcess = new List<IwPolyFace>();
      facesToProcess.Add(this);
      IwVector3d vNormal = new();

      while (facesToProcess.Count > 0)
      {
        IwPolyFace pFace = facesToProcess[facesToProcess.Count - 1];
        facesToProcess.RemoveLast();
        if (!pFace.IsTriangle())
        {
          pFace.GetNormal(true, false, out vNormal);
          List<IwPolyEdge> Edges = new List<IwPolyEdge>();
          pFace.GetEdges(Edges);
          if (Edges.Count != 3)
          {
            // Make the single longest possible edge. Calculate the summation of
            // the ccw edge angle + cw edge angle - 180 degrees, looking for an
            // edge with the largest summation difference.

            FindSplitLine(Edges, vNormal, 0.0, false, out bool bFoundSplitLine, out int iStartEdge, out int iEndEdge);

            // When the first search finds nothing, a second search runs with the curve check
            // switched on; if that also fails, the method asserts and returns Error.
            if(!bFoundSplitLine)
            {
              bool tryWithCurveCheck = true;
              FindSplitLine(Edges, vNormal, 0.0, tryWithCurveCheck,out bFoundSplitLine, out iStartEdge, out iEndEdge);
              if (!bFoundSplitLine)
              {
                IwAssert.Fails();
                return IwStatus.Error;
              }
            }

            // The indices returned by FindSplitLine refer to the Edges list gathered for the
            // current piece.
            IwPolyEdge startEdge = Edges[iStartEdge];
            IwPolyEdge endEdge = Edges[iEndEdge];
            IwPolyEdge pNewEdge = null;
            IwPolyLoop pNewLoop = null;
            IwPolyFace pNewFace = null;
            pFace.MakeManifoldEdge(startEdge,endEdge,false,out pNewEdge, out pNewLoop,out pNewFace);
            rNewTriangleFaces.Add(pNewFace);
            pFace.GetNormal(true, false, out vNormal);
            pNewFace.GetNormal(true, false, out vNormal);
            facesToProcess.Add(pFace);
            facesToProcess.Add(pNewFace);
          }
        }
      }
      return IwStatus.Success;
    }

    /// <summary>
    /// The tree holds edges, each stored under its start vertex's toleranced box, so a spatial
    /// query returns the edges that start near a point.
    /// </summary>
    private static void AddEdgeToVertexTree(IwPolyEdge newEdge, IwTree<IwPolyEdge> vertexTree)
    {
      var vE = newEdge.StartVertex.CalculateBoundingBox(true);
      vertexTree.AddToSpatialTree(vE, newEdge);
    }

    /// <summary>
    /// Repeatedly collapses the first edge whose length is zero within the face tolerance into its
    /// start vertex. The edges are gathered again each round because every squeeze changes the
    /// loop; the loop ends when no short edge is left.
    /// </summary>
    private void SqueezeEdges()
    {
      while(true)
      {
        List<IwPolyEdge> polyEdges = new(256);
        GetEdges(polyEdges);
        var edgeToSqueeze = polyEdges.FirstOrDefault(edge => DoubleCompare.Zero(edge.Length(), m_dTolerance));
        if (edgeToSqueeze == null)
          break;
        PolyBrep.SqueezeEdge(edgeToSqueeze, edgeToSqueeze.StartVertex,
          true, false);
      }
    }

    /// <summary>
    /// Reduces the face to a single loop. Each round takes the loop with the fewest edges among all
    /// loops after the first, so the first loop is always the target, and ties go to the earlier
    /// loop. That loop is joined to the rest at a shared vertex or by a bridging edge. For example,
    /// loops with 10, 6, 4 and 6 edges pick the 4-edge loop first.
    /// </summary>
    private void MergeLoops()
    {
      List<IwPolyLoop> polyLoops = new(64);
      GetPolyLoops(polyLoops);
      while (polyLoops.Count > 1)
      {
        var mainLoop = polyLoops.Skip(1).Aggregate((acc, next) => next.EdgeList.Count < acc.EdgeList.Count ? next : acc);
        FindClosestPointToLoop(mainLoop, null,
          out IwPolyEdge closestEdge, out IwPolyEdge closestCCECloseEdge);
        if (closestEdge == null || closestCCECloseEdge == null)
          break;
        // When both closest edges start at the same vertex, the loops are spliced there without
        // adding an edge.
        if (ReferenceEquals(closestEdge.StartVertex,closestCCECloseEdge.StartVertex))
        {
          MergeLoopsInVertex(closestEdge, closestCCECloseEdge);
        }
        else
        {
          MakeManifoldEdge(closestEdge, closestCCECloseEdge, false,
            out _, out _, out _);
        }
        // The loop list is read again because the join removed one loop.
        GetPolyLoops(polyLoops);
      }
    }

    /// <summary>
    /// Scores cutting the ear at the edge's start vertex, i.e. the triangle formed by the start
    /// vertices of the edge, its CCW neighbour and its CW neighbour. A convex corner scores its
    /// angle in whole degrees, and any vertex inside the triangle adds 100000. For example, a
    /// 60-degree corner scores 60, or 100060 with a vertex inside; a concave corner with no vertex
    /// inside scores exactly BAD_SCORE.
    /// </summary>
    private EdgeScore ComputeEdgeScore(IwPolyEdge edge, IwVector3d upVector, IwTree<IwPolyEdge> vertexTree, out IwPolyEdge vertexClosestToV0VCCW)
    {
      int score = 0;
      // A corner that is not convex gets BAD_SCORE and contributes no angle.
      if (!edge.IsConvexCorner(upVector, out double convexAngle, out double chordDist))
      {
        convexAngle = 0;
        score = BAD_SCORE;
      }
      else
      {
        // For a corner wider than 150 degrees, the convexity test is run a second time, and a
        // failure makes the corner unusable.
        if (convexAngle > 150)
        {
          if (!edge.IsConvexCorner(upVector, out var innerAngle1, out var innerAngle2))
          {
            convexAngle = 0;
            score = BAD_SCORE;
          }
        }
      }
      score += (int)convexAngle;
      List<IwPolyEdge> insideEdges = new(256);
      // When a vertex lies inside the ear, this call also returns the one nearest the corner's
      // side, which TriangulatePlanar can use as a diagonal target.
      FindInsideVertices(edge, edge.CCWPolyEdge, edge.CWPolyEdge, vertexTree, insideEdges, out vertexClosestToV0VCCW);
      if (insideEdges.Any())
        score += 100000;
      return new EdgeScore(score, chordDist);
    }

    /// <summary>
    /// Ear-clipping triangulation for a planar face. Zero-length edges are squeezed away first and
    /// loops are merged into one with bridges. Quads get a single chosen diagonal, and larger
    /// pieces repeatedly lose their lowest-scoring ear. Edges that serve as the corner of a clipped
    /// ear are recorded in optUsedEdges when it is given.
    /// </summary>
    public IwStatus TriangulatePlanar(List<IwPolyFace> newTriangleFaces, Dictionary<IwPolyEdge, IwPolyEdge> optUsedEdges = null)
    {
      newTriangleFaces.Clear();
      // Squeezing runs before the triangle check, so collapsing short edges can already leave a
      // triangle.
      SqueezeEdges();

      // An input that is already a triangle returns Success with an empty output list, while the
      // final check below returns Error when nothing was produced.
      if (IsTriangle())
        return IwStatus.Success;

      // Pieces split around a blocking inside vertex are pushed here and processed later.
      Stack<IwPolyFace> facesToProcess = new();
      facesToProcess.Push(this);
      IwTree<IwPolyEdge> vertexTree = null;
      // The up vector is this face's cached normal, and it is used for every piece, which all
      // share the same plane.
      GetNormal(false, false, out var vUpVector);
      while (facesToProcess.Any())
      {
        IwPolyFace face = facesToProcess.Pop();
        if (!face.IsTriangle())
        {
          // Merging holes into the outer loop first gives the ear-clipping loop below a single
          // boundary cycle to work on.
          face.MergeLoops();

          List<IwPolyEdge> edges = new(256);
          face.GetEdges(edges);
          if (edges.Count > 3)
          {
            // Quads are handled with one diagonal and no scoring. Both halves are triangles, so
            // neither piece is pushed back on the stack.
            if (edges.Count == 4)
            {
              var edgeAngle1 = edges[0].CalculatePositiveCCWAngleDeg();
              var edgeAngle2 = edges[1].CalculatePositiveCCWAngleDeg();
              var edgeAngle3 = edges[2].CalculatePositiveCCWAngleDeg();
              var edgeAngle4 = edges[3].CalculatePositiveCCWAngleDeg();

              IwPolyEdge firstEdge = null;
              // An angle over 135 degrees at edge 0 or 2 selects the diagonal between the start
              // vertices of edges 0 and 2; a wide angle at edge 1 or 3 overrides that with the 1–3
              // diagonal. Either way, the diagonal passes through the wide corner.
              if (edgeAngle1 > 135 || edgeAngle3 > 135)
                firstEdge = edges[0];
              if (edgeAngle2 > 135 || edgeAngle4 > 135)
                firstEdge = edges[1];
              if (firstEdge != null)
              {
                face.MakeManifoldEdge(firstEdge, firstEdge.CCWPolyEdge.CCWPolyEdge,
                  false, out _, out _, out var newFace);
                if (newFace == null) continue;
                newTriangleFaces.Add(newFace);
                continue;
              }

              
              // When all four corners are convex, the shorter diagonal is used.
              if (edges[0].IsConvexCorner(vUpVector, out var angle1, out var dist1) &&
                edges[1].IsConvexCorner(vUpVector, out _, out var dist2) &&
                edges[2].IsConvexCorner(vUpVector, out _, out var dist3) &&
                edges[3].IsConvexCorner(vUpVector, out _, out var dist4))
              {
                IwPolyFace newFace;
                var distSq13 = edges[0].StartPoint.DistanceBetweenSquared(edges[2].StartPoint);
                var distSq24 = edges[1].StartPoint.DistanceBetweenSquared(edges[3].StartPoint);
                // Diagonals count as equal when their squared lengths differ by less than 1e-5·(1
                // + distSq13). For example, 2.0 and 2.000001 differ by 1e-6, which is below 3e-5.
                if (Math.Abs(distSq13 - distSq24) < 1e-5*(1+distSq13))
                {
                  var dist11 = edges[0].StartPoint.DistanceBetweenSquared(edges[0].EndPoint);
                  var dist21 = edges[1].StartPoint.DistanceBetweenSquared(edges[1].EndPoint);
                  var dist31 = edges[2].StartPoint.DistanceBetweenSquared(edges[2].EndPoint);
                  var dist41 = edges[3].StartPoint.DistanceBetweenSquared(edges[3].EndPoint);
                  // For equal diagonals, the 0–2 diagonal is used when sides 0 and 2 differ in
                  // length more than sides 1 and 3 do; otherwise the 1–3 diagonal is used.
                  if (Math.Abs(dist11-dist31) > Math.Abs(dist21 - dist41))
                  { 
                    face.MakeManifoldEdge(edges[0], edges[2],
                      false, out _, out _, out newFace);
                  }
                  else
                  {
                    face.MakeManifoldEdge(edges[1], edges[3],
                      false, out _, out _, out newFace);
                  }
                }                 
                else if (distSq13 < distSq24)
                {
                  // Otherwise, the diagonal with the smaller squared length is used.
                  face.MakeManifoldEdge(edges[0], edges[2],
                      false, out _, out _, out newFace);
                }
                else 
                {
                  face.MakeManifoldEdge(edges[1], edges[3],
                    false, out _, out _, out newFace); 
                }
                if (newFace == null) continue;
                newTriangleFaces.Add(newFace);
                continue;
              }
            }

            // The vertex tree is built once per call, from the first piece that gets this far, and
            // shared by all later pieces. New edges are added to it as cuts are made. A piece with
            // no box is skipped.
            if (vertexTree == null)
            {
              var vertexTreeExt = face.CalculateBoundingBox(true);
              if(vertexTreeExt == null)
              {
                continue;
              }

              vertexTree = new IwTree<IwPolyEdge>(vertexTreeExt.Value);
              foreach (var edge in edges)
              {
                AddEdgeToVertexTree(edge, vertexTree);
              }
            }
            // Caches each corner's score between rounds; entries for corners whose neighbours
            // change are removed after each cut.
            var edgeScores = new Dictionary<IwPolyEdge, EdgeScore>();
            while (true)
            {
              // The edges are read again each round because the previous cut changed the loop. The
              // round ends once three edges remain.
              face.GetEdges(edges);
              if (edges.Count == 3)
                break;
              
              var nextEdge = edges[0];
              EdgeScore edgeScore = new EdgeScore(BAD_SCORE, MaxDoubleValue);
              IwPolyEdge v0vccw = null;
              foreach (var potentialEdge in edges)
              {
                if (potentialEdge.CWPolyEdge != null && potentialEdge.CCWPolyEdge != null)
                {
                  IwPolyEdge vVccw = null;
                  if (!edgeScores.TryGetValue(potentialEdge, out var score))
                  {
                    score = face.ComputeEdgeScore(potentialEdge, vUpVector, vertexTree, out vVccw);
                    edgeScores.Add(potentialEdge, score);
                  }
                  // Picks the lowest score and breaks ties by the smaller chord distance.
                  if (score.Score < edgeScore.Score || (score.Score == edgeScore.Score && score.ChordDist < edgeScore.ChordDist))
                  {
                    edgeScore = score;
                    nextEdge = potentialEdge;
                    v0vccw = vVccw;
                  }
                }
              }
              // Even the best corner cannot be used, so the piece cannot be clipped and the method
              // returns Error.
              if (edgeScore.Score == BAD_SCORE)
              {
                IwAssert.Warning("Possible Bad Orientation in Trimming Curves");
                return IwStatus.Error;
              }

              // A score taken from the cache comes without its closest inside vertex, so for a
              // winning ear that contains a vertex it is looked up again.
              if (v0vccw == null && edgeScore.Score >= 100000)
              {
                face.FindInsideVertices(nextEdge, nextEdge.CCWPolyEdge, nextEdge.CWPolyEdge, vertexTree,
                  new List<IwPolyEdge>(), out v0vccw);
              }

              // No vertex blocks the ear, so it is clipped by joining the start vertices of its CW
              // and CCW neighbours, and the current piece keeps shrinking.
              if (v0vccw == null)
              {
                var pV0CW = nextEdge.CWPolyEdge;
                var pV0CCW = nextEdge.CCWPolyEdge;
                // Records the corner edge of each clipped ear once, keyed by the edge itself.
                if (optUsedEdges != null && !optUsedEdges.ContainsKey(nextEdge))
                {
                  optUsedEdges.Add(nextEdge, nextEdge);
                }
                face.MakeManifoldEdge(pV0CW, pV0CCW, false,
                  out var newEdge, out _, out var newFace);
                if (newFace != null)
                {
                  newTriangleFaces.Add(newFace);
                }
                // These three corners have new neighbours after the cut, so their cached scores
                // are no longer valid.
                edgeScores.Remove(pV0CCW);
                edgeScores.Remove(pV0CW);
                edgeScores.Remove(nextEdge);
                // Both halves of the new edge start at vertices already in the tree, so adding
                // them keeps every start vertex findable under each edge that leaves it.
                AddEdgeToVertexTree(newEdge, vertexTree);
                AddEdgeToVertexTree(newEdge.Radial, vertexTree);
              }
              else
              {
                // A vertex lies inside the ear, so the corner is joined to that vertex instead.
                // This splits the piece into two parts that are both pushed on the stack, while
                // this loop keeps working on the current piece.
                face.MakeManifoldEdge(nextEdge, v0vccw, false,
                  out var newEdge, out _, out var newFace);

                if (newFace != null)
                {
                  newTriangleFaces.Add(newFace);
                }
                // Only the two corners touched by the new edge lose their cached scores.
                edgeScores.Remove(v0vccw);
                edgeScores.Remove(nextEdge);
                AddEdgeToVertexTree(newEdge, vertexTree);
                AddEdgeToVertexTree(newEdge.Radial, vertexTree);

                if (newFace!=null)
                {
                  facesToProcess.Push(face);
                  facesToProcess.Push(newFace);
                }
              }
            }
          }
        }
      }

      // Success here requires at least one face to have been split off.
      if (newTriangleFaces.Count > 0)
        return IwStatus.Success;
      return IwStatus.Error;
    }

    /// <summary>
    /// Reports the cached center and normal as they are stored, so an uncomputed center shows the
    /// sentinel values.
    /// </summary>
    public override string ToString()
    {
      StringBuilder strRep = new StringBuilder();
      strRep.Append("IwPolyFace");
      strRep.Append("; Point=");
      strRep.Append(m_vSphereCenter);
      strRep.Append("; Normal=");
      strRep.Append(m_vNormal);
      strRep.Append(' ');
      return strRep.ToString();
    }

    public override void Draw() => Draw(true);

    /// <summary>
    /// Draws each loop as a closed polyline through its edges' start points. A loop with no edges
    /// draws its single vertex, if it has one.
    /// </summary>
    public void Draw(bool bDrawFaceCenter)
    {
      List<IwVector3d> ccwPointsOfFaceLoop = new List<IwVector3d>();
      foreach (IwPolyLoop loop in LoopList)
      {
        ccwPointsOfFaceLoop.Clear();
        foreach (IwPolyEdge edge in loop.EdgeList)
        {
          ccwPointsOfFaceLoop.Add(edge.StartPoint);
        }
        // Repeating the first point closes the polyline.
        if (ccwPointsOfFaceLoop.Count > 0)
        {
          ccwPointsOfFaceLoop.Add(ccwPointsOfFaceLoop[0]);
          Gfx.DrawPolyLine(ccwPointsOfFaceLoop);
        }
        else
        {
          IwPolyVertex singleLoopVertex = loop.GetSingleLoopVertex();
          if (singleLoopVertex != null)
          {
            Gfx.DrawPoint(singleLoopVertex.Point);
          }
        }
      }
    }

    /// <summary>
    /// Draws the faces of the surrounding rings in black and this face in cyan on top of them.
    /// </summary>
    public void DrawAround(int numberRings){
      List<IwPolyFace> ringArray=GetFaceRings(numberRings);
      Gfx.Black();
      DrawArray(ringArray);
      Gfx.Cyan();
      Draw();
      Gfx.Show();
    }

    /// <summary>
    /// Draws each edge once across all the given faces. An edge's radial partner is marked as drawn
    /// along with it, so a boundary shared by two faces is drawn a single time.
    /// </summary>
    public static void DrawArray(IEnumerable polyFaces)
    {
      HashSet<IwPolyEdge> drawnEdges = new HashSet<IwPolyEdge>();
      List<IwPolyEdge> edges = new List<IwPolyEdge>();
      foreach (IwPolyFace face in polyFaces)
      {
        face.GetEdges(edges);
        foreach (IwPolyEdge edge in edges)
        {
          if (!drawnEdges.Contains(edge))
          {
            drawnEdges.Add(edge);
            // Marking the radial skips the partner half-edge when the neighbouring face is reached
            // later.
            if (edge.Radial != null)
            {
              if (!drawnEdges.Contains(edge.Radial))
              {
                drawnEdges.Add(edge.Radial);
              }
            }
            Gfx.DrawLine(edge.StartPoint, edge.EndPoint);
          }
        }
      }
      Gfx.Show();
    }

    /// <summary>
    /// Draws the same way as DrawArray, but sets the color to cyan first.
    /// </summary>
    public static void dArray(IEnumerable polyFaces)
    {
      Gfx.Cyan();
      HashSet<IwPolyEdge> drawnEdges = new HashSet<IwPolyEdge>();
      List<IwPolyEdge> edges = new List<IwPolyEdge>();
      foreach (IwPolyFace face in polyFaces)
      {
        face.GetEdges(edges);
        foreach (IwPolyEdge edge in edges)
        {
          if (!drawnEdges.Contains(edge))
          {
            drawnEdges.Add(edge);
            if (edge.Radial != null)
            {
              if (!drawnEdges.Contains(edge.Radial))
              {
                drawnEdges.Add(edge.Radial);
              }
            }
            Gfx.DrawLine(edge.StartPoint, edge.EndPoint);
          }
        }
      }
      Gfx.Show();
    }

    /// <summary>
    /// Draws the edges of all faces once, then each face's own loops, and shows everything at the
    /// end.
    /// </summary>
    public static void DrawLoops(IEnumerable polyFaces)
    {
      DrawArray(polyFaces);
      foreach (IwPolyFace face in polyFaces)
      {
        face.DrawLoops();
      }
      Gfx.Show();
    }

    public void DrawDebug(bool bNormalsOnly)
    {
    }

    /// <summary>
    /// Draws each ring face in yellow and this face in cyan.
    /// </summary>
    public void DrawRings(int numRings = 5)
    {
      List<IwPolyFace> ringArray = GetFaceRings(numRings);
      Gfx.Yellow();
      foreach (IwPolyFace face in ringArray)
      {
        face.Draw();
      }
      Gfx.Cyan();
      Draw();
      Gfx.Show();
    }

    /// <summary>
    /// Breadth-first rings of neighbours, using edge and vertex adjacency. Ring 0 is this face, and
    /// each pass adds the neighbours of the previous ring that have not been seen yet. The result
    /// holds this face and every ring face, in hash-set order. For example, numRings 0 returns only
    /// this face, and numRings 2 adds the neighbours and their neighbours.
    /// </summary>
    public List<IwPolyFace> GetFaceRings(int numRings)
    {
      HashSet<IwPolyFace> faceRings = new HashSet<IwPolyFace>();
      List<IwPolyFace> ringArray = new List<IwPolyFace>();
      ringArray.Add(this);
      faceRings.Add(this);
      List<IwPolyFace> newOuterRing = new List<IwPolyFace>();
      List<IwPolyFace> scratchArray = new List<IwPolyFace>();
      // ringArray holds only the newest ring, so each pass expands just the faces found in the
      // pass before.
      for (int ringNum = 0; ringNum < numRings; ringNum++)
      {
        newOuterRing.Clear();
        foreach (IwPolyFace polyFace in ringArray)
        {
          polyFace.GetAdjacentPolyFaces(true, 0.0, scratchArray, null);
          foreach (IwPolyFace face in scratchArray)
          {
            if (faceRings.Add(face))
            {
              newOuterRing.Add(face);
            }
          }
        }
        ringArray.Clear();
        ringArray.AddRange(newOuterRing);
      }
      // The set also contains this face, so the result is never empty.
      return new List<IwPolyFace>(faceRings);
    }

    /// <summary>
    /// Walks the loops in order and each loop's vertices in turn, and yields only vertices the
    /// marker has not seen yet. A vertex shared by loops, or repeated within one loop, is therefore
    /// yielded once. The marker is held until Dispose, which foreach calls.
    /// </summary>
    public struct VerticesEnumerator : IEnumerator<IwPolyVertex>
    {
      private IwTopology.ITopologyMarker _uniqueVerticesMarker;
      private IntrusiveLinkedListEnumerator<IwPolyLoop, IwPolyFace> _loopsEnumerator;
      private IwPolyLoop.VerticesEnumerator _verticesEnumerator;
      private bool _verticesEnumeratorHasValue;

      public VerticesEnumerator(IwPolyFace face)
      {
        // The marker is taken when the enumerator is constructed, so each enumeration starts with
        // no vertices marked.
        _uniqueVerticesMarker = GetMarker();
        _loopsEnumerator = face.EnumerateLoops().GetEnumerator();
        _verticesEnumerator = default;
        _verticesEnumeratorHasValue = false;
      }

      public IwPolyVertex Current => _verticesEnumerator.Current;

      object IEnumerator.Current => Current;

      /// <summary>
      /// Releases the marker along with both nested enumerators.
      /// </summary>
      public void Dispose()
      {
        _uniqueVerticesMarker?.Dispose();
        _loopsEnumerator.Dispose();
        _verticesEnumerator.Dispose();
      }

      /// <summary>
      /// Advances to the next loop and opens its vertex enumerator. Returns false once there are no
      /// loops left.
      /// </summary>
      private bool GetNextVerticesEnumerator()
      {
        if (!_loopsEnumerator.MoveNext())
        {
          return false;
        }
        _verticesEnumerator = _loopsEnumerator.Current.EnumerateVertices().GetEnumerator();
        _verticesEnumeratorHasValue = true;
        return true;
      }

      /// <summary>
      /// Continues the open loop's enumerator if there is one; otherwise it opens the next loop. An
      /// exhausted loop enumerator is disposed before moving on, and false is returned only after
      /// the last loop.
      /// </summary>
      public bool MoveNext()
      {
        if (_verticesEnumeratorHasValue || GetNextVerticesEnumerator())
        {
          do
          {
            while (_verticesEnumerator.MoveNext())
            {
              if (_uniqueVerticesMarker.TryMark(_verticesEnumerator.Current))
              {
                return true;
              }
            }
            // Disposing and clearing the loop enumerator here keeps a finished enumerator from
            // being resumed.
            _verticesEnumerator.Dispose();
            _verticesEnumerator = default;
            _verticesEnumeratorHasValue = false;
          } while (GetNextVerticesEnumerator());
        }
        return false;
      }

      /// <summary>
      /// Clearing the marks lets a restarted walk yield every vertex again.
      /// </summary>
      public void Reset()
      {
        _uniqueVerticesMarker?.Reset();
        _loopsEnumerator.Reset();
        _verticesEnumerator.Dispose();
        _verticesEnumerator = default;
        _verticesEnumeratorHasValue = false;
      }
    }
    /// <summary>
    /// A lightweight wrapper that only stores the face. Each GetEnumerator call creates a new
    /// enumerator with its own marker.
    /// </summary>
    public struct VerticesEnumerable : IEnumerable<IwPolyVertex>
    {
      private IwPolyFace _face;

      public VerticesEnumerable(IwPolyFace face)
      {
        _face = face;
      }

      /// <summary>
      /// The public struct-returning GetEnumerator lets foreach over a face's vertices avoid
      /// boxing.
      /// </summary>
      public VerticesEnumerator GetEnumerator() => new VerticesEnumerator(_face);

      IEnumerator<IwPolyVertex> IEnumerable<IwPolyVertex>.GetEnumerator() => GetEnumerator();

      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// For its lifetime, hooks a trim-surface cache for the face into the plane's
    /// ExtensionCacheCalculator; Dispose removes the hook and disposes the cache.
    /// </summary>
    public class TrimCacheScoper: IDisposable
    {
      private readonly IwPolyFace _face;
      private readonly IwPlane _plane;
      private IwPolyTrimSrfCacheRef _cache;
      public TrimCacheScoper(IwPolyFace face, IwPlane plane, bool processBoundary = true)
      {
        _face = face;
        _plane = plane;
        // With a null face or plane, nothing is hooked and Dispose only clears what it can.
        if (_face == null || _plane == null)
          return;
        _plane.GetCacheBuildParameters(out var extent, out var a, out var b);
        _cache = new IwPolyTrimSrfCacheRef(_face, _plane, a, b,
          0, 0, 0, 0.00001);
        _cache.ProcessBoundaryLimitsFlag = processBoundary;
        // The calculator ignores its argument and always returns this scoper's cache.
        _plane.ExtensionCacheCalculator = (_)=>_cache;
      }

      /// <summary>
      /// Clears the hook before disposing the cache.
      /// </summary>
      public void Dispose()
      {
        if (_plane != null)
          _plane.ExtensionCacheCalculator = null;
        _cache?.Dispose();
      }
    }

    /// <summary>
    /// Can only clear the flag: a point farther from the plane than distTol sets it to false.
    /// Callers start with true, so repeated checks combine like a logical AND.
    /// </summary>
    internal static void CheckPointNearPlane(IwVector3d testPoint, ref bool areCoincident, double distTol, IwVector3d otherPlanePnt, IwVector3d otherPlaneNorm)
    {
      IwGeometryUtilities.PlanePointDistance(otherPlanePnt, otherPlaneNorm, testPoint, out var planeDist);
      if (planeDist > distTol)
      {
        areCoincident = false;
      }
    }

    /// <summary>
    /// Lazily pairs the edge with each other edge and keeps only the overlaps that exist. The
    /// tolerance for each pair is the sum of both edge tolerances, for example 0.01 + 0.02 = 0.03.
    /// </summary>
    internal static IEnumerable<(IwVector3d,IwVector3d)> GetOverlapSegments(IwPolyEdge edge, List<IwPolyEdge> otherEdges)
    {
      return otherEdges.Select(otherEdge =>
      {
        // Each pair uses its own combined tolerance.
        var tol = edge.Tolerance + otherEdge.Tolerance;
        return IwGeometryUtilities.GetOverlapSegment(
          edge.StartPoint, edge.EndPoint, otherEdge.StartPoint, otherEdge.EndPoint, tol);
      }).Where(overlap => overlap != null).Select(overlap => overlap!.Value);
    }

    /// <summary>
    /// Walks the loop once around: it tests the head's start point, then checks each following edge
    /// together with its predecessor, and finally closes the cycle by pairing the head with the
    /// tail. It returns as soon as a point is found off the plane.
    /// </summary>
    private static void CheckLoopNearPlane(IwPolyLoop testLoop, ref bool areCoincident, IwVector3d otherPlanePnt,
      IwVector3d otherPlaneNorm, IwExtent3d otherPlaneBox, ref CoincidenceTolerances tolerances)
    {
      var edge = testLoop.EdgeList.ListHead;
      var lastEdge = testLoop.EdgeList.ListTail;
      // Points outside the other face's box are not tested on their own; the segments leading to
      // them are clipped against the box in CheckEdgeNearPlane.
      bool lastStartWasInBox = otherPlaneBox.ContainsPoint3d(edge.StartPoint, ZeroTolerance);

      if (lastStartWasInBox)
      {
        CheckPointNearPlane(edge.StartPoint, ref areCoincident, edge.StartVertex.Tolerance + tolerances.d3DTolerance,
          otherPlanePnt, otherPlaneNorm);
      }
      if (!areCoincident)
      {
        return;
      }
      // Starts from the second edge, because the head's start point was handled above; the walk
      // ends when it comes back to the head.
      edge = edge.NextListNode;
      while (!ReferenceEquals(edge,testLoop.EdgeList.ListHead))
      {
        CheckEdgeNearPlane(edge, edge.PreviousListNode, ref lastStartWasInBox,
          ref areCoincident, otherPlanePnt, otherPlaneNorm, otherPlaneBox, ref tolerances);
        if (!areCoincident)
        {
          return;
        }
        edge = edge.NextListNode;
      }
      // The closing pair covers the segment from the tail back to the head, which the walk above
      // never visits.
      CheckEdgeNearPlane(testLoop.EdgeList.ListHead, lastEdge, ref lastStartWasInBox,
        ref areCoincident, otherPlanePnt, otherPlaneNorm, otherPlaneBox, ref tolerances);
    }

    /// <summary>
    /// Tests the edge's start point when it lies inside the box. When both the previous and the
    /// current start lie inside, only those endpoints are tested. Otherwise the previous edge is
    /// clipped against the box and each clipped point is tested. The flag is then updated for the
    /// next call.
    /// </summary>
    private static void CheckEdgeNearPlane(IwPolyEdge edge, IwPolyEdge prevEdge, 
      ref bool lastStartWasInBox, ref bool areCoincident, 
      IwVector3d otherPlanePnt, IwVector3d otherPlaneNorm, IwExtent3d otherPlaneBox, 
      ref CoincidenceTolerances tolerances)
    {
      bool testEdgeStartInBox = otherPlaneBox.ContainsPoint3d(edge.StartPoint, ZeroTolerance);

      if (testEdgeStartInBox)
      {
        CheckPointNearPlane(edge.StartPoint, ref areCoincident, edge.StartVertex.Tolerance + tolerances.d3DTolerance,
          otherPlanePnt, otherPlaneNorm);
        // Both ends of the previous edge are inside the box, so its endpoint tests are enough and
        // no clipping is needed.
        if (lastStartWasInBox)
        {
          lastStartWasInBox = testEdgeStartInBox;
          return;
        }
      }

      // Clipping the previous edge against the box covers the part of it that crosses the box when
      // one or both of its ends lie outside.
      var segmentIntersection = otherPlaneBox
        .IntersectLineSegment(prevEdge.StartPoint, prevEdge.EndPoint);

      // The clipped points use the current edge's tolerance plus the extra 3D tolerance.
      var distTol = edge.Tolerance + tolerances.d3DTolerance;

      foreach (IwVector3d pt in segmentIntersection)
      {
        CheckPointNearPlane(pt, ref areCoincident, distTol, otherPlanePnt, otherPlaneNorm);
        if (!areCoincident)
        {
            break;
        }
      }

      lastStartWasInBox = testEdgeStartInBox;
    }

    /// <summary>
    /// Passed by ref through the coincidence checks; d3DTolerance is added to each vertex or edge
    /// tolerance there.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct CoincidenceTolerances
    {
      public double d3DTolerance;
    }

    /// <summary>
    /// Write order: base fields, the owned loops, tolerance, normal, center, and the color index
    /// only for object version 1. ReadFields reads back in the same order.
    /// </summary>
    public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
    {
      base.WriteFields(writer, in opts);
      writer.WriteList(LoopList.Select(listNode => listNode as IwObject).ToList(), ERefType.eOwner);
      writer.Write(m_dTolerance);
      SerializationUtilities.Write(writer, m_vNormal, 3);
      SerializationUtilities.Write(writer, m_vSphereCenter, 3);
      // The color index is written only when the ePolyFace version is 1, and ReadFields applies
      // the same condition.
      if (opts.ObjVersion(SerializationType.ePolyFace) == 1)
      {
        int ci = ColorExtensions.GetColorIndexWithParent((Face)this);
        writer.Write(ci);
      }
    }

    /// <summary>
    /// Mirrors WriteFields field by field. The loops are appended in their stored order, so the
    /// outer loop is again the head of the list.
    /// </summary>
    public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
    {
      base.ReadFields(reader, in opts);
      // Each stored loop is passed to _addPolyLoop, which appends it to this face's loop list.
      reader.ReadList(this, _addPolyLoop, ERefType.eOwner);
      m_dTolerance = reader.ReadDouble();
      m_vNormal = SerializationUtilities.ReadVector3d(reader, 3);
      m_vSphereCenter = SerializationUtilities.ReadVector3d(reader, 3);
      if (opts.ObjVersion(SerializationType.ePolyFace) == 1)
      {
        int ci = reader.ReadInt32();
        this.AddColor(ci);
      }
    }

    /// <summary>
    /// Appends every read loop at the end of the list, which keeps the order in which the loops
    /// were written.
    /// </summary>
    private static Action<IwObject, IwObject> _addPolyLoop = (polyFace, obj) =>
    ((IwPolyFace)polyFace).LoopList.PostInsert(obj as IwPolyLoop);

    public override SerializationType ObjectType() => SerializationType.ePolyFace;

    /// <summary>
    /// Orientation is rebuilt from list order: the first loop becomes SameOrientation (outer) and
    /// all others OppositeOrientation (holes).
    /// </summary>
    public override bool OnInitReferences()
    {
      if (!base.OnInitReferences())
        return false;

      var orientation = IwOrientationType.SameOrientation;
      foreach (var loop in EnumerateLoops())
      {
        loop.SetOrientation(orientation);
        orientation = IwOrientationType.OppositeOrientation;
      }
      return true;
    }

    /// <summary>
    /// Creates an empty face through the parameterless constructor and lets Init fill it from the
    /// reader.
    /// </summary>
    public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
                    => (new IwPolyFace()).Init(reader, in opts);

    /// <summary>
    /// When this face is merged into another face, the result's cached sphere radius and center are
    /// reset to their "not computed" state, so the next GetPoint or ComputeSphereBound call
    /// recomputes them. The cached normal is not reset.
    /// </summary>
    public override void MergeNotification(IwAObject mergeResult)
    {
      base.MergeNotification(mergeResult);
      if (!ReferenceEquals(this, mergeResult) && mergeResult is IwPolyFace result)
      {
        result.m_dSphereRadius = 0.0;
        result.m_vSphereCenter.Set(MaxDoubleValue, MaxDoubleValue, MaxDoubleValue);
      }
    }
  }
}
