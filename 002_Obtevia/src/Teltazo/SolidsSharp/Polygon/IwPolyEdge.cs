using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
  public partial class IwPolyEdge : IwTopology, IIntrusiveListNode<IwPolyEdge, IwAObject>
  {
    /// <summary>
    /// The radial links form a circular doubly linked ring of half-edges over the same geometric
    /// edge. A half-edge that points to itself in both directions has no radial.
    /// </summary>
    internal IwPolyEdge m_pNextRadialE;
    internal IwPolyEdge m_pLastRadialE;
    internal double m_dTolerance;
    internal IwPolyEdge m_pNextEdgeAtV;
    internal IwPolyEdge m_pPrevEdgeAtV;
    internal IwPolyVertex m_pVertex;

    public IntrusiveList<IwPolyEdge, IwAObject> List { get; set; }

    public IwPolyEdge NextListNode { get; set; }

    public IwPolyEdge PreviousListNode { get; set; }

    /// <summary>
    /// A new edge starts as a ring of one, so Radial and Mate both return null until AddRadial
    /// links it.
    /// </summary>
    public IwPolyEdge(double dTolerance)
    {
      m_dTolerance = dTolerance;
      m_pNextRadialE = this;
      m_pLastRadialE = this;
    }


    public static List<IwPolyEdge> CreateArray()
    {
      return new List<IwPolyEdge>();
    }

    /// <summary>
    /// Inserts the radial right after this edge in the ring. For example, a ring this→X→this
    /// becomes this→radial→X→this. The radial's own old links are overwritten, so it must not still
    /// sit in another ring.
    /// </summary>
    public void AddRadial(IwPolyEdge radial)
    {
      IwPolyEdge pFormerNextRadialE = m_pNextRadialE;

      // Both of the radial's links are set before this edge's links change, so the former next
      // edge is still reachable when it is relinked on line 49.
      radial.m_pLastRadialE = this;
      radial.m_pNextRadialE = pFormerNextRadialE;

      m_pNextRadialE = radial;
      pFormerNextRadialE.m_pLastRadialE = radial;
    }

    /// <summary>
    /// Splices this edge out of its radial ring, then detaches it from its owning loop or brep
    /// list.
    /// </summary>
    public void Unlink()
    {
      // remove radial relation
      IwPolyEdge pMate = m_pNextRadialE;
      if (pMate != this)
      {
        // The next edge must take over this edge's back link before the previous edge is pointed
        // forward. Line 59 reaches the previous edge through that back link.
        pMate.m_pLastRadialE = m_pLastRadialE;
        pMate.m_pLastRadialE.m_pNextRadialE = pMate;
      }

      // be sure this edge is removed from the list
      if (List != null)
      {
        List.Remove(this);
        List = null;
      }

      // After List.Remove, both list links must be null. If either is still set, the list and the
      // edge disagree, so this throws rather than leaving a dangling node.
      if ((NextListNode != null) || (PreviousListNode != null))
      {
        throw new InvalidDataException("At this point edge must be removed from the list.");
      }
    }

    public override void Initialize()
    {
      m_pNextRadialE = this;
      m_pLastRadialE = this;
      m_pNextEdgeAtV = null;
      m_pPrevEdgeAtV = null;
      m_pVertex = null;
      base.Initialize();
    }

    /// <summary>
    /// CCW and CW neighbours are the list links of the owning loop or brep. On the last or first
    /// node of a non-circular list they can be null.
    /// </summary>
    public IwPolyEdge CCWPolyEdge
    {
      get => NextListNode;
      set => NextListNode = value;
    }

    public IwPolyEdge CWPolyEdge
    {
      get => PreviousListNode;
      set => PreviousListNode = value;
    }

    // Start/EndPoint of the topology edge. Must not to be null
    public IwVector3d StartPoint => m_pVertex.Point;

    // Returns radial (only if exist)
    public IwPolyEdge Radial
    {
      get
      {
        IwPolyEdge pRadialE = null;
        if (m_pNextRadialE != this)
        {
          pRadialE = m_pNextRadialE;
        }
        return pRadialE;
      }
      set => m_pNextRadialE = value;
    }

    // Returns mate (only if exist)
    public IwPolyEdge Mate
    {
      get
      {
        IwPolyEdge pMate = null;
        if (m_pLastRadialE != this)
        {
          pMate = m_pLastRadialE;
        }
        return pMate;
      }
      set => m_pLastRadialE = value;
    }

    /// <summary>
    /// A wire edge takes its end from its radial's start vertex. A loop edge takes it from the
    /// start vertex of the next edge in the loop, and falls back to the radial when the loop has no
    /// next edge.
    /// </summary>
    public IwVector3d EndPoint
    {
      get
      {
        if (IsWire())
        {
          var pRadial = Radial;
          IwAssert.IsTrue(pRadial != null);
          return pRadial.StartVertex.Point;
        }

        IwPolyEdge pNextEdge = NextListNode;
        if (pNextEdge == null && m_pNextRadialE != this)
          pNextEdge = m_pNextRadialE;

        if (pNextEdge == null)
        {
          IwAssert.Fails();
        }

        if (pNextEdge.m_pVertex == null)
        {
          IwAssert.Fails();
        }

        return pNextEdge.m_pVertex.Point;
      }
    }

    public IwPolyVertex StartVertex
    {
      get => m_pVertex;
    }

    // Returns End Vertex
    public IwPolyVertex EndVertex
    {
      get
      {
        if (IsWire())
        {
          var pRadial = Radial;
          if (pRadial == null)
            return null;

          return pRadial.StartVertex;
        }

        IwPolyEdge pNextEdge = NextListNode;
        IwPolyVertex pV = null;

        if (pNextEdge == null)
        {
          IwAssert.Fails();
        }
        else
        {
          pV = pNextEdge.m_pVertex;
        }

        return pV;
      }
    }

    /// <summary>
    /// Ownership is decided only by the owning list. A loop owner makes this a face edge. A brep
    /// owner makes it a wire.
    /// </summary>
    public IwPolyLoop PolyLoop => List?.Owner as IwPolyLoop;

    public IwPolyFace PolyFace => PolyLoop?.PolyFace;

    public IwPolyBrep PolyBrep => PolyLoop != null ? PolyLoop.PolyBrep : List?.Owner as IwPolyBrep;

    /// <summary>
    /// Splices the edge out of the radial ring the same way as Unlink, then clears the vertex
    /// links. The null check covers links that were never restored, such as after a failed read.
    /// </summary>
    public override void Dispose()
    {
      if (!IsDisposed)
      {
        // remove radial relation
        IwPolyEdge pMate = m_pNextRadialE;
        if (pMate != null && m_pLastRadialE != null)
        if (pMate != this)
        {
          pMate.m_pLastRadialE = m_pLastRadialE;
          pMate.m_pLastRadialE.m_pNextRadialE = pMate;
        }

        m_pNextEdgeAtV = null;
        m_pPrevEdgeAtV = null;
        m_pVertex = null;
        IntrusiveListExtensions.Dispose<IwPolyEdge, IwAObject>(this);
        base.Dispose();
      }
    }

    public double AngleBetweenInDegrees(IwPolyEdge otherEdge)
    {
      IwVector3d vector1 = CCWVector;
      IwVector3d vector2 = otherEdge.CCWVector;
      return vector1.AngleBetweenInDegrees(vector2);
    }

    public double ProjectedAngleBetweenInDegrees(IwPolyEdge otherEdge, IwVector3d normalOfPlane)
    {
      IwVector3d vector1 = CCWVector;
      IwVector3d vector2 = otherEdge.CCWVector;
      vector1 = vector1.ProjectToPlane(normalOfPlane);
      vector2 = vector2.ProjectToPlane(normalOfPlane);

      return vector1.AngleBetweenInDegrees(vector2);
    }

    // Get the axis aligned bounding box of topology wireframe object
    public IwExtent3d CalculateBoundingBox(bool withTolerance = true)
    {
      IwVector3d start = StartPoint;
      IwVector3d end = EndPoint;

      // The box spans both end points and is grown by the edge tolerance unless withTolerance is
      // false.
      return new IwExtent3d(start, end, true, withTolerance ? Tolerance : 0.0);
    }

    /// <summary>
    /// A face whose normal is degenerate, with a squared length below 1e-20, gives 0 instead of an
    /// angle.
    /// </summary>
    public double CalculatePositiveCCWAngleDeg()
    {
      IwVector3d normal;
      PolyFace.GetNormal(false, false, out normal);
      if (normal.LengthSquared() < 1e-20)
      {
        return 0.0;
      }
      return CalculatePositiveCCWAngleDeg(normal);
    }

    /// <summary>
    /// Only manifold edges have exactly one radial face to compare against. Any other edge returns
    /// 0.
    /// </summary>
    public double CalculateFaceDifferenceRadialAngleInDegrees()
    {
      if (!IsManifold())
      {
        return 0.0;
      }

      var p1 = PolyFace;
      var edgeRadial = Radial;
      IwAssert.NotNull(p1);
      IwAssert.NotNull(edgeRadial);
      var p2 = edgeRadial.PolyFace;
      IwAssert.NotNull(p2);
      var n1 = p1.GetNormal();
      var n2 = p2.GetNormal();
      if (n1.LengthSquared() < 1e-20 || n2.LengthSquared() < 1e-20)
      {
        return 0.0;
      }
      return n1.AngleBetweenInDegrees(n2);
    }

    /// <summary>
    /// Measures, around the edge direction, the CCW angle from this face's binormal to the radial
    /// face's binormal. A zero-length edge or binormal gives 0 rather than an undefined angle.
    /// </summary>
    public double CalculateBinormalAngleInDegrees()
    {
      var ccwVector = CCWVector;
      var binormal = ComputeBinormal();
      var radial = Radial;
      IwAssert.NotNull(radial);
      var radialBinormal = radial.ComputeBinormal();

      if (ccwVector.LengthSquared() < 1e-20)
      {
        return 0.0;
      }
      // make sure all vector are unitized
      ccwVector.Unitize();

      if (binormal.LengthSquared() < 1e-20)
      {
        return 0.0;        
      }
      binormal.Unitize();

      if (radialBinormal.LengthSquared() < 1e-20)
      {
        return 0.0;
      }
      radialBinormal.Unitize();

      return ccwVector.CCWPositiveAngleBetweenInDegrees(binormal, radialBinormal);
    }

    // calculates the two sided aspect ratio
    public void ComputeAspectRatio(out double rdAspectRatio)
    {
      IwVector3d vecA = StartPoint;
      IwVector3d vecB = EndPoint;
      IwVector3d vecC = CWPolyEdge.StartPoint;

      double dDistAB = vecA.DistanceBetween(vecB);
      double dDistBC = vecB.DistanceBetween(vecC);
      double dDistCA = vecC.DistanceBetween(vecA);

      double dParam, dDist;

      // Strict comparisons send ties to later branches. For an equilateral triangle the CA branch
      // is used.
      if (dDistAB > dDistBC && dDistAB > dDistCA)
      {
        IwGeometryUtilities.SegmentPointDistance(vecA, vecB, vecC, out dDist, out dParam);

        rdAspectRatio = dDist / dDistAB;
      }
      else if (dDistBC > dDistCA)
      {
        IwGeometryUtilities.SegmentPointDistance(vecB, vecC, vecA, out dDist, out dParam);

        rdAspectRatio = dDist / dDistBC;
      }
      else
      {
        IwGeometryUtilities.SegmentPointDistance(vecC, vecA, vecB, out dDist, out dParam);

        rdAspectRatio = dDist / dDistCA;
      }
    }

    // returns a list of coedges that makes a sector filled with material
    // from the CCW radial of "this" to the CW edge of CCW radial of "this"
    // sector can have 1..N coedges
    // example
    //                        
    //  +----A----+----1----+
    //     \  1   |i   2   /
    //      A     E---i        
    //       \  S |K  K-====>this
    //        \   |K     <----+
    //         \  |J     B    |
    //  S       \ |J 3  B  4  C
    //  T        \J    B      |
    //  A         \    B      |
    //  R----------\---B------+
    // KIJ are coedges of the sector
    public void GetSectorEdgesLeavingStartVertex(List<IwPolyEdge> sectorEdgesLeavingStartVertex)
    {
      // The first loop walks CW around the start vertex. Returning when it arrives back at this
      // edge means the fan is closed, so the second pass is skipped.
      sectorEdgesLeavingStartVertex.Clear();
      IwPolyEdge currentCoEdge = this;
      sectorEdgesLeavingStartVertex.Add(currentCoEdge);
      while (true)
      {
        IwPolyEdge cwCoEdge = currentCoEdge.CWPolyEdge;
        if (cwCoEdge.IsLamina())
        {
          break;
        }

        IwPolyEdge radialCoEdge = cwCoEdge.Radial;
        if (radialCoEdge == this)
        {
          return;
        }

        sectorEdgesLeavingStartVertex.Add(radialCoEdge);
        currentCoEdge = radialCoEdge;
      }

      // go CW
      currentCoEdge = this;
      // Reached only when the first walk hit a lamina. This pass collects the other side of the
      // open fan.
      while (true)
      {
        // go CW to lamina
        if (currentCoEdge.IsLamina())
        {
          break;
        }
          
        IwPolyEdge CCWRadial = currentCoEdge.Radial.CCWPolyEdge;
        if (CCWRadial == this)
        {
          return;
        }
        sectorEdgesLeavingStartVertex.Add(CCWRadial);
        if (CCWRadial.IsLamina())
        {
          break;
        }

        currentCoEdge = CCWRadial;
      }
    }


    // returns a list of coedges of a sector entering the end vertex 
    // of this coedge.
    //                        
    //  +----A----+----1----+
    //     \      |i   2   /
    //      A     E---i        
    //       \    |K  K-====>this
    //        \   |K    B   
    //         \  |J <---+    
    //  S       \ |J 3  B  4  C
    //  T        \J    B      |
    //  A         \    B      |
    //  R----------\---B------+
    // BiK are coedges of sector entering B
    public void GetSectorEdgesEnteringEndVertex(List<IwPolyEdge> sectorEdgesEnteringEndVertex)
    {
      // The same two-pass walk as the start-vertex version, but around the end vertex. It moves to
      // the CCW neighbour first.
      sectorEdgesEnteringEndVertex.Clear();
      IwPolyEdge currentCoEdge = this;
      sectorEdgesEnteringEndVertex.Add(currentCoEdge);

      // go CCW
      while (true)
      {
        IwPolyEdge ccwRadialCoEdge = currentCoEdge.CCWPolyEdge;
        if (ccwRadialCoEdge.IsLamina())
        {
          break;
        }

        // go radial                    
        IwPolyEdge radialCoEdge = ccwRadialCoEdge.Radial;
        if (radialCoEdge == this)
        {
          return;
        }
        sectorEdgesEnteringEndVertex.Add(radialCoEdge);
        currentCoEdge = radialCoEdge;
      }

      // go CW
      currentCoEdge = this;
      while (true)
      {
        // go CW to lamina
        if (currentCoEdge.IsLamina())
        {
          break;
        }

        // go radial                    
        IwPolyEdge radialCoEdge = currentCoEdge.Radial;
        IwPolyEdge cwCoEdge = radialCoEdge.CWPolyEdge;
        if (cwCoEdge == this)
        {
          return;
        }
        sectorEdgesEnteringEndVertex.Add(cwCoEdge);
        if (cwCoEdge.IsLamina())
        {
          break;
        }

        currentCoEdge = cwCoEdge;
      }
    }

    // Test whether the edge intersects the given plane
    // If an intersection point is found, the parameter
    // corresponding to this point is returned.
    public bool IntersectPlane(IwVector3d planePoint, IwVector3d planeNormal,
      out double edgeParam, out bool coincident)
    {
      if(!IwGeometryUtilities.LinePlaneIntersect(StartPoint, CCWVector, planePoint, planeNormal, out edgeParam, out coincident))
      {
        return false;
      }

      if (edgeParam < 0 || edgeParam > 1)
      {
        return false;
      }


      return true;
    }


    // computes the minimum distance of the given point to this edge. The normalized
    // parameter at this points is also returned.
    public void DropPoint(IwVector3d crPoint, out double rdParameter, out double rdDistance)
    {
      // The parameter is normalised over the segment from start to end.
      IwGeometryUtilities.SegmentPointDistance(StartPoint, EndPoint, crPoint, out rdDistance, out rdParameter);
    }


    public IwVector3d EvaluatePoint(double dNormalizedParameter)
    {
      IwVector3d pnt;
      this.EvaluatePoint(dNormalizedParameter, out pnt);
      return pnt;
    }


    /// <summary>
    ///  Get a list of all coincident CoEdges that has morethan 1 radial.
    /// </summary>
    /// <param name="rEdges"></param>
    public void GetAllNonManifoldRadialsWithSameStartVertex(List<IwPolyEdge> rEdges)
    {
      // Follows Radial then Mate, which collects the edges leaving the same start vertex. The
      // Contains check stops a ring that never returns to this edge. That check makes the walk
      // quadratic in the number of radials.
      rEdges.Clear();
      IwPolyEdge pEdge = this;
      while (true)
      {
        // add to list
        rEdges.Add(pEdge);

        pEdge = pEdge.Radial.Mate;
        if (pEdge == null)
          break;
        if (pEdge == this)
          break;
        if (rEdges.Contains(pEdge))
        {
          IwAssert.Fails();
          break;
        }
      }

    }

    public void GetAllNonManifoldRadials(List<IwPolyEdge> rEdges)
    {
      rEdges.Clear();
      IwPolyEdge pEdge = this;
      while (true)
      {
        // add to list
        rEdges.Add(pEdge);

        // Both the edge and its mate are added, so each radial pair appears once per step.
        if (pEdge.Mate != null)
          rEdges.Add(pEdge.Mate);

        pEdge = pEdge.Radial.Mate;
        if (pEdge == null)
          break;
        if (pEdge == this)
          break;
        if (rEdges.Contains(pEdge))
        {
          IwAssert.Fails();
          break;
        }
      }
    }

    /// <summary>
    /// Collects the full radial ring starting from this edge. A ring of one yields just this edge.
    /// </summary>
    public void GetAllRadials(List<IwPolyEdge> rEdges)
    {
      rEdges.Clear();
      IwPolyEdge pEdge = this;
      while (true)
      {
        // add to list
        rEdges.Add(pEdge);

        pEdge = pEdge.Radial;
        if (pEdge == null)
          break;
        if (pEdge == this)
          break;
        if (rEdges.Contains(pEdge))
        {
          IwAssert.Fails();
          break;
        }
      }
    }


    public List<IwPolyEdge> GetAllRadials()
    {
      var result = new List<IwPolyEdge>();
      GetAllRadials(result);
      return result.ToList();
    }


    public RadialsEnumerable EnumerateAllRadials()
    {
      return new RadialsEnumerable(this);
    }

    /// <summary>
    /// Yields the start edge first, then follows Radial until it returns null or arrives back at
    /// the start. Reset restarts from the start edge.
    /// </summary>
    public struct RadialsEnumerator : IEnumerator<IwPolyEdge>
    {
      IwPolyEdge _start;
      IwPolyEdge _current;

      public RadialsEnumerator(IwPolyEdge start)
      {
        _start = start;
        _current = null;
      }

      public IwPolyEdge Current => _current;

      object System.Collections.IEnumerator.Current => _current;

      public void Dispose()
      {
      }

      public bool MoveNext()
      {
        if(_current == null)
        {
          if (_start == null)
            return false;
          _current = _start;
          return true;
        }

        _current = _current.Radial;
        return _current != null && _current != _start;

      }

      public void Reset()
      {
        _current = null;
      }
    }

    public struct RadialsEnumerable : System.Collections.Generic.IEnumerable<IwPolyEdge>
    {
      IwPolyEdge _edge;

      public RadialsEnumerable(IwPolyEdge edge)
      {
        _edge = edge;
      }

      public RadialsEnumerator GetEnumerator()
      {
        return new RadialsEnumerator(_edge);
      }

      IEnumerator<IwPolyEdge> IEnumerable<IwPolyEdge>.GetEnumerator()
      {
        return new RadialsEnumerator(_edge);
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return new RadialsEnumerator(_edge);
      }

    }

    // Gets all faces to which this CoEdge sector touches. It also walks around
    // non-manifold edges.
    public void GetAllRadialFacesNonManifold(List<IwPolyFace> radialFaces)
    {
      radialFaces.Clear();
      var pEdge = this;
      // Each face is added once even when several radials lie on it.
      do
      {
        if (pEdge.PolyFace != null)
          radialFaces.AddUnique(pEdge.PolyFace);
        var mate = pEdge.Mate;
        if (mate != null && mate.PolyFace != null)
          radialFaces.AddUnique(mate.PolyFace);

        pEdge = mate?.Radial;

      } while (pEdge != null && pEdge != this);

    }

    // Gets all faces to which this CoEdge sector touches. It also walks around
    // non-manifold edges.
    public IEnumerable<IwPolyFace> EnumerateFaces()
    {
      foreach (var edge in EnumerateMates())
      {
        if (edge.PolyFace != null)
          yield return edge.PolyFace;
      }
    }

    /// <summary>
    /// Walks the ring backwards through Mate. It stops when there is no mate or when it arrives
    /// back at this edge.
    /// </summary>
    public IEnumerable<IwPolyEdge> EnumerateMates()
    {
      var pEdge = this;

      do
      {
        yield return pEdge;
        var mate = pEdge.Mate;
        if (mate == null)
          yield break;
        pEdge = mate;

      } while (pEdge != null && pEdge != this);
    }

    public IwPolyEdge GetNextEdgeAtV()
    {
      return m_pNextEdgeAtV;
    }

    /// <summary>
    /// Returns the start vertex for any vertex that is not the start, including one that is not on
    /// this edge.
    /// </summary>
    public IwPolyVertex GetOtherVertex(IwPolyVertex cpVertex)
    {
      IwPolyVertex pOtherVertex = m_pVertex;
      if (cpVertex == m_pVertex)
      {
        pOtherVertex = EndVertex;
      }

      return pOtherVertex;
    }

    public void GetEnds(out IwVector3d rStart, out IwVector3d rEnd)
    {
      rStart = m_pVertex.Point;
      rEnd = EndPoint;
    }


    // radial angle             
    // computes a dihedral angle of the non planar face *p1
    // and it adjacent radial face *(p1->r) at both ends of the
    // the coedge.
    // returns degrees
    public double GetRadialAngleInDegrees()
    {
      var p1 = PolyFace;
      var edgeRadial = Radial;
      IwAssert.NotNull(p1);
      IwAssert.NotNull(edgeRadial);
      var p2 = edgeRadial.PolyFace;
      IwAssert.NotNull(p2);
      var n1 = p1.GetNormal();
      var n2 = p2.GetNormal();
      if (n1.LengthSquared() < 1e-20 || n2.LengthSquared() < 1e-20)
      {
        return 0.0;
      }
      return n1.AngleBetweenInDegrees(n2);

    }


    public double Tolerance => m_dTolerance;

    // Returns vertex by index of the vertex
    // Index 0 is this->vertex
    // index 1 is next vertex
    public IwPolyVertex GetVertexByIndex(int index)
    {
      if (index == 0)
        return StartVertex;
      return EndVertex;
    }

    /// <summary>
    /// Picks the pairing of end points with the smaller start distance. If both pairs fall within
    /// tolerance, this edge's vertices are snapped onto the other edge's points. dOptDeviation is
    /// the larger squared distance, not a length.
    /// </summary>
    public bool IsCoincidentWith(double dTolerance, IwPolyEdge pOther, out IwOrientationType reOrient,
      out double dOptDeviation
      )
    {
      dOptDeviation = 0.0;
      reOrient = IwOrientationType.UnknownOrientation;

      IwPolyVertex pVThis1 = StartVertex;
      IwPolyVertex pVThis2 = EndVertex;
      IwPolyVertex pVOther1 = pOther.StartVertex;
      IwPolyVertex pVOther2 = pOther.EndVertex;

      IwVector3d pThis1 = StartPoint;
      IwVector3d pThis2 = EndPoint;
      IwVector3d pOther1 = pOther.StartPoint;
      IwVector3d pOther2 = pOther.EndPoint;

      double lOrigDist = pThis1.DistanceBetweenSquared(pOther1);
      double rOrigDist = pThis2.DistanceBetweenSquared(pOther2);
      double lRevDist = pThis1.DistanceBetweenSquared(pOther2);
      double rRevDist = pThis2.DistanceBetweenSquared(pOther1);

      if (lRevDist < lOrigDist)
      {
        // For the reversed pairing, the limit per end is the larger of the two vertex tolerances,
        // squared. With tolerances 0.01 and 0.02, the limit is 0.0004.
        double tol1Squared = Math.Max(pVThis1.Tolerance, pVOther2.Tolerance);
        double tol2Squared = Math.Max(pVThis2.Tolerance, pVOther1.Tolerance);
        if ((lRevDist < tol1Squared * tol1Squared) && (rRevDist < tol2Squared * tol2Squared))
        {
          // Distances below 1e-20 already count as equal, so the vertex is left unmoved and no
          // update is triggered.
          if (lRevDist > 1e-20)
          {
            pVThis1.Point = pOther2;
            pVThis1.UpdateMovedVertex(false);
          }

          if (rRevDist > 1e-20)
          {
            pVThis2.Point = pOther1;
            pVThis2.UpdateMovedVertex(false);
          }

          dOptDeviation = Math.Max(lRevDist, rRevDist);
          reOrient = IwOrientationType.OppositeOrientation;
          return true;
        }
      }
      else
      {
        // For the same-orientation pairing, the limit per end is the sum of the two vertex
        // tolerances, squared. With tolerances 0.01 and 0.02, the limit is 0.0009.
        double tol1Squared = pVThis1.Tolerance + pVOther1.Tolerance;
        double tol2Squared = pVThis2.Tolerance + pVOther2.Tolerance;
        if ((lOrigDist < tol1Squared * tol1Squared) && (rOrigDist < tol2Squared * tol2Squared))
        {
          if (lOrigDist > 1e-20)
          {
            pVThis1.Point = pOther1;
            pVThis1.UpdateMovedVertex(false);
          }

          if (rOrigDist > 1e-20)
          {
            pVThis2.Point = pOther2;
            pVThis2.UpdateMovedVertex(false);
          }

          dOptDeviation = Math.Max(lOrigDist, rOrigDist);
          reOrient = IwOrientationType.SameOrientation;
          return true;
        }
      }

      return false;
    }



    // Reutrns the next (in CCW order) edge that is a lamina. It will 
    // go around a non-manifold if it encounters them.
    public IwPolyEdge NextLaminaEdge()
    {

      // Defined only for lamina edges. Any other edge asserts and returns null.
      if(!IsLamina())
      {
        IwAssert.Fails();
        return null;
      }

      IwPolyEdge next = CCWPolyEdge;

      // Crosses manifold edges by jumping to the radial's CCW neighbour. It gives up with null at
      // the first edge that is neither lamina nor manifold.
      while (!next.IsLamina())
      {
        if (!next.IsManifold())
        {
          return null;
        }
        next = next.Radial.CCWPolyEdge;
      }

      return next;
    }

    // Returns the previous (in CW order) edge that is a lamina. It will 
    // go around a non-manifold if it encounters them.
    public IwPolyEdge PreviousLaminaEdge()
    {
      if (!IsLamina())
      {
        IwAssert.Fails();
        return null;
      }

      IwPolyEdge next = CWPolyEdge;

      while (!next.IsLamina())
      {
        if (!next.IsManifold())
        {
          return null;
        }
        next = next.Radial.CWPolyEdge;
      }

      return next;

    }

    // Checks whether this is a lamina that touches another
    // lamina via a wire radial
    public bool IsNonManifoldLamina()
    {
      // Expects a mate to exist. On a ring of one, Mate is null and the access on line 900 throws.
      var mate = Mate;

      if (mate.Radial == this) // only one edge here
        return true;
      
      // Mate wire radial to this wire radial
      if (mate.Radial.IsWire() && Radial.IsWire())
        return true;

      return false;
    }




    // used to determine if some arbitrary vector points into the sector occuppied
    // by the face of a non manifold wire between this, this->m_radial
    // this->m_cwEdge and this->m_radial->cwEdge.
    public bool IsVectorInsideNonManifoldRadialSector(IwVector3d vector)
    {

      // Only the normal of this face feeds the sector test. The call on the radial face's normal
      // does not affect the result.
      IwVector3d thisPlaneNormal = PolyFace.GetNormal(true);
      var radialPolyFace = Radial; 
      radialPolyFace.PolyFace.GetNormal(true);

      IwVector3d pThisBinormal = ComputeBinormal();
      IwVector3d pRadialBinormal = radialPolyFace.ComputeBinormal();

      return vector.IsInsideSector(pThisBinormal, thisPlaneNormal, pRadialBinormal);
    }

    /// <summary>
    /// Wires are never lamina. Face edges are lamina when they have no radial, or when their radial
    /// is a wire.
    /// </summary>
    public bool IsLamina()
    {

      if (List?.Owner is IwPolyLoop == false)
        return false;

      // next radial points back on itself
      // we need to first check this no radial edge case
      bool bIsLamina = false;
      if (m_pNextRadialE == this)
      {
        bIsLamina = true;
      }
      else
      {
        // deal with someone like us who is a wire, this is valid if
        // we are supposed to but we certianly dont have a radial so its
        // a lamina
        if (m_pNextRadialE == null)
        {
          return true;
        }

        // this is covering a wire edge on a face wire
        // between two manifolds edges is an edge
        // that has a radial this edge is on its own face loop
        if (m_pNextRadialE.List?.Owner is IwPolyLoop == false)
        {
          return true;
        }

        // this covers the case when we have a lamina that does not go from lamina to lamina,
        if (m_pNextRadialE == m_pLastRadialE)
        {
          if (PolyFace != null)
          {
            if (PolyFace.Mate != null)
            {
              if (PolyFace.Mate == m_pNextRadialE.PolyFace)
              {
                return true;
              }
            }
          }
        }
      }

      return bIsLamina;
    }

    /// <summary>
    /// Manifold means exactly one radial on the mate face, with the neighbouring radials also lying
    /// on mate faces. An edge whose radial is also its mate on the same face pair counts as a fold,
    /// not manifold.
    /// </summary>
    public bool IsManifold()
    {

      if (IsWire())
      {
        return false;
      }

      // next radial could be null and we need to check for strut edge
      if (m_pNextRadialE == null || m_pNextRadialE.IsWire())
      {
        return false;
      }

      bool bIsManifold = false;
      var ePolyFace = PolyFace;
      var eMate = Mate;
      var ePolyFaceMate = ePolyFace?.Mate;
      // Is this face mate is connected with the edge radial then
      // this edge is part of the manifold of two faces.
      if (ePolyFace != null && eMate != null && ePolyFaceMate == eMate.PolyFace)
      {
        // this covers an edge that folds back a seqments shape on itself
        if (Radial == Mate)
        {
          return false;
        }

        var r1 = Radial; 
        var r2 =  Mate.Radial;

        if (r1 != null && r2 != null && r1.PolyFace != null && r2.PolyFace != null && r1.PolyFace.Mate == r2.PolyFace)
        {
          bIsManifold = true;
        }
      }
      // found this for a manifold face with two manifold torii inside
      else if (m_pNextRadialE != this)
      {
        // Without face mates, a ring of exactly two also counts as manifold.
        if (m_pNextRadialE.m_pNextRadialE == this)
        {
          bIsManifold = true;
        }
      }

      return bIsManifold;
    }

    /// <summary>
    /// The four classes are exclusive and are tested in order: lamina, wire, manifold, then
    /// non-manifold as the remainder.
    /// </summary>
    public bool IsNonManifold()
    {

      if (IsLamina())
      {
        return false;
      }

      if (IsWire())
      {
        return false;
      }

      if (IsManifold())
      {
        return false;
      }

      return true;

    }

    // is this edge an isthmas
    public bool IsIsthmas()
    {
      // next radial cannot be null here so check for null
      if (m_pNextRadialE == null)
      {
        return false;
      }

      if (IsStrut())
      {
        return false;
      }

      // found this for a manifold face with two manifold torii inside
      bool bIsIsthmas = false;
      // An isthmus is a ring of two whose halves both lie on the same face.
      if (m_pNextRadialE != this)
      {
        if (m_pNextRadialE.m_pNextRadialE == this )
        {
          if (PolyFace == m_pNextRadialE.PolyFace)
          {
            bIsIsthmas = true;
          }
        }
      }

      return bIsIsthmas;
    }

    public bool IsStrut()
    {

      if (!IsManifold())
      {
        return false;
      }

      // A strut is a manifold edge whose radial is its own CW neighbour, so the face folds back
      // along it.
      if (Radial == CWPolyEdge)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Disposed edges report false here, because their list is already cleared.
    /// </summary>
    public bool IsWire()
    {
      if (IsDisposed)
        return false;
      return List?.Owner is IwPolyLoop == false;
    }

    public double Length()
    {
      IwVector3d start = StartPoint;
      IwVector3d end = EndPoint;
      return start.DistanceBetween(end);
    }

    // ensure edge is lamina and makes the edge a lamina if needed
    // it will also split vertices so that the new lamina
    // does not conflict with other primitives
    public void MakeLaminaAndSplitVertices()
    {
      // nothining to be done if its already a lamina or a wire
      if (IsLamina() || IsWire())
      {
        return;
      }

      // here we will detach the edge from the radial
      // and make it a single lamina edge this will split the vertices
      // this does the same as MakeLamina function below
      m_pNextRadialE.m_pLastRadialE = m_pLastRadialE;
      m_pLastRadialE.m_pNextRadialE = m_pNextRadialE;
      m_pNextRadialE = m_pLastRadialE = this;

      // move this
      var sVert = StartVertex;
      var eVert = EndVertex;

      sVert.MakeLaminaAndSplitIfNeeded(null);
      eVert.MakeLaminaAndSplitIfNeeded(null);

    }

    // ensure edge is lamina and makes the edge a lamina if needed
    public void MakeLamina()
    {
      MakeLamina(false, out _);
    }

    public void MakeLamina(bool leaveWireEdges, out IwPolyEdge newWireEdgeHalf)
    {
      newWireEdgeHalf = null;

      var sRadial = Radial;
      // Only wire or manifold radials are detached. If leaveWireEdges is set, a wire edge is
      // created on the former radial so the link is kept as a wire.
      if (sRadial != null && (sRadial.IsWire() || sRadial.IsManifold()))
      {
        // here we will detach the edge from the radial
        // and make it a single lamina edge this will split the vertices
        // this does the same as MakeLamina function below
        m_pNextRadialE.m_pLastRadialE = m_pLastRadialE;
        m_pLastRadialE.m_pNextRadialE = m_pNextRadialE;
        m_pNextRadialE = m_pLastRadialE = this;

        // create a wire edge 
        if (leaveWireEdges)
        {
          PolyBrep.CreateWireEdgeOnWireEdgeHalf(sRadial, StartVertex, out newWireEdgeHalf);
        }

      }
      else
      {
        // nothining to be done if its already a lamina or a wire
        if (IsLamina() || IsWire())
        {
          return;
        }

        // here we will detach the edge from the radial
        // and make it a single lamina edge this will split the vertices
        // this does the same as MakeLamina function below
        m_pNextRadialE.m_pLastRadialE = m_pLastRadialE;
        m_pLastRadialE.m_pNextRadialE = m_pNextRadialE;
        m_pNextRadialE = m_pLastRadialE = this;
      }
    }

    // returns a list of coedges after the traversal is completed
    // will walk around non manifold edges and even some othertolopogy
    public void SectorTraversalAroundStartVertex(List<IwPolyEdge> sectorEdges)
    {
      sectorEdges.Clear();
      sectorEdges.Add(this);

      var eScan = this;
      bool stop = false;
      while (!stop)
      {
        // go CW around vertex
        if (eScan.IsWire())
          break;

        // Steps CW around the start vertex through the radial of the CW neighbour. It stops at a
        // wire, at a missing radial, at a non-manifold radial, or on returning to this edge.
        var radial = eScan.CWPolyEdge.Radial;
        if (radial == null || !radial.IsManifold() && !radial.IsWire())
          break;

        sectorEdges.Add(radial);
        eScan = radial;
        if (eScan == this)
          break;
      }
    }

    // sets the tolerance of the edge
    // if disableTolChecking then the size of the new tolerance is not checked
    public void SetTolerance(double dTol, bool disableTolChecking = false)
    {
      // Asserts when the tolerance grows by more than 100 times, unless disableTolChecking is set.
      // For example, 0.001 to 0.2 asserts. The new value is stored either way.
      if (!disableTolChecking)
      {
        if (dTol > 100.0 * m_dTolerance)
        {
          IwAssert.Fails();
        }
      }

      // set the tolerance
      m_dTolerance = dTol;

    }

    // is this topo wireframe sharing a vertex
    public bool SharesVertexWith(IwPolyEdge otherPolyEdge)
    {
      // Compares vertex identity, not position. Coincident but distinct vertices do not count as
      // shared.
      return (StartVertex == otherPolyEdge.StartVertex
          || EndVertex == otherPolyEdge.StartVertex
          || StartVertex == otherPolyEdge.EndVertex
          || EndVertex == otherPolyEdge.EndVertex);
    }


    public override string ToString()
    {
      var sb = new System.Text.StringBuilder();
      sb.Append("IwPolyEdge");

      if (IsDisposed)
      {
        sb.Append(" Disposed ");
      }
      else
      {
        if (IsWire())
        {
          sb.Append(" Wire ");
          if (Radial!=null && Radial.IsLamina())
          {
            sb.Append(" on Lamina");
          }
          else if (Radial != null && Radial.IsWire())
          {
            sb.Append(" on Wire");
          }
          // wire - check the sub case
        }
        else if (IsLamina())
        {
          sb.Append(" Lamina ");
          // lamina - check the sub case
          if (Radial != null)
          {
            if (Radial.IsWire())
            {
              sb.Append(" with Wire");
            }
            else if (Radial!=this && Radial.IsLamina())
            {
              sb.Append(" Non Man Lamina");
            }
          }

        }
        else if (IsManifold())
        {
          sb.Append(" Manifold ");
          // manifold - check the sub case
        }
        else
        {
          sb.Append(" Non-Manifold ");
          // non-manifold - check the sub case
        }
      }



      // print out start point
      if (StartVertex != null)
      {
        sb.Append("; Start=");
        sb.Append(StartPoint);
      }

      // print out end point
      if (EndVertex != null)
      {
        sb.Append("; End=");
        sb.Append(EndPoint);
      }

      sb.Append(" ");

      return sb.ToString();
    }



    public void Draw(bool bDrawStartPoint)
    {
      Gfx.DrawLine(StartPoint, EndPoint);
      if (bDrawStartPoint)
        Gfx.DrawPoint(StartPoint);
    }

    public static void DrawArray(IEnumerable<IwPolyEdge> edges)
    {
      if (edges == null)
        return;

      foreach (var edge in edges)
      {
        Gfx.ChangeCurrentColor();
        edge.Draw();
      }
    }

    public static void dArray(IEnumerable<IwPolyEdge> edges)
    {
      if (edges == null)
        return;

      Gfx.Cyan();
      foreach (var edge in edges)
      {
        edge.Draw();
      }

      Gfx.Show();
    }


    public override void Draw()
    {
      this.Draw(true);
    }

    public void DrawWithNumber(double number)
    {
      var sb = new System.Text.StringBuilder();
      sb.AppendFormat("{0:0.000}",number);

      DrawWithText(sb.ToString());
    }

    // Serialization methods
    public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
    {
      base.WriteFields(writer, opts);
      writer.Write(m_dTolerance);
      writer.WriteReference(m_pVertex, ERefType.eOwner);
      writer.WriteReference(m_pNextRadialE, ERefType.eSoft);
      writer.WriteReference(m_pLastRadialE, ERefType.eSoft);
      writer.WriteReference(m_pNextEdgeAtV, ERefType.eSoft);
    }

    public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
    {
      base.ReadFields(reader, opts);
      m_dTolerance = reader.ReadDouble();
      // References are resolved later through the setters. Until then the fields stay at their
      // defaults.
      reader.ReadReference(this, _setVertex);
      reader.ReadReference(this, _setNextRadialE);
      reader.ReadReference(this, _setLastRadialE);
      reader.ReadReference(this, _setNextEdgeAtV);
    }

    static Action<IwObject, IwObject> _setVertex = (polyEdge, obj) => { ((IwPolyEdge)polyEdge).m_pVertex = obj as IwPolyVertex; };
    static Action<IwObject, IwObject> _setNextRadialE = (polyEdge, obj) => { ((IwPolyEdge)polyEdge).m_pNextRadialE = obj as IwPolyEdge; };
    static Action<IwObject, IwObject> _setLastRadialE = (polyEdge, obj) => { ((IwPolyEdge)polyEdge).m_pLastRadialE = obj as IwPolyEdge; };
    static Action<IwObject, IwObject> _setNextEdgeAtV = (polyEdge, obj) => { ((IwPolyEdge)polyEdge).m_pNextEdgeAtV = obj as IwPolyEdge; };

    /// <summary>
    /// Restores each back link at the vertex from the saved forward links, after all references
    /// have been resolved.
    /// </summary>
    public override bool OnInitReferences()
    {
      if (!base.OnInitReferences())
        return false;
      if (m_pNextEdgeAtV != null)
        m_pNextEdgeAtV.m_pPrevEdgeAtV = this;

      return true;
    }

    public override SerializationType ObjectType()
    {
      return SerializationType.ePolyEdge;
    }

    /// <summary>
    /// Used only by Read. The radial links stay null until the references are resolved.
    /// </summary>
    private IwPolyEdge()
    { }

    public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
    {
      IwPolyEdge obj = new IwPolyEdge();
      return obj.Init(reader, opts);
    }



    /// <summary>
    /// This buffer is per thread. The initializer runs once, so threads other than the first also
    /// start with null.
    /// </summary>
    [ThreadStatic]
    static List<IwVector3d> s_IntersectSegment_Points = null;


  }
}
