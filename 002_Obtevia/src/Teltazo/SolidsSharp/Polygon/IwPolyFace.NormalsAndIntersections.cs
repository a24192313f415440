using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
  public partial class IwPolyFace
  {
    /// <summary>
    /// The unit face normal by Newell's method over all loops (holes run the other way and
    /// don't tilt it), cached until forced; rdMaxPlaneDeviation is the largest distance of a
    /// vertex from the plane through the face point. With bOptUpdateTolerances the face
    /// tolerance grows to that deviation.
    /// </summary>
    public void GetNormal(bool bForceRecompute, bool bOptUpdateTolerances, out IwVector3d faceNormal, out double rdMaxPlaneDeviation)
    {
      rdMaxPlaneDeviation = 0.0;
      if (!bForceRecompute && !bOptUpdateTolerances && m_vNormal.LengthSquared() > 0.0)
      {
        faceNormal = m_vNormal;
        return;
      }
      IwVector3d newell = my_newell_vector();
      if (newell.LengthSquared() > 1e-300)
        newell.Unitize();
      m_vNormal = newell;
      faceNormal = newell;

      IwVector3d center = GetPoint(bForceRecompute);
      foreach (IwPolyLoop loop in EnumerateLoops())
      {
        foreach (IwPolyEdge edge in loop.EnumerateEdges())
        {
          double deviation = Math.Abs((edge.StartPoint - center).Dot(newell));
          if (deviation > rdMaxPlaneDeviation)
            rdMaxPlaneDeviation = deviation;
        }
      }
      if (bOptUpdateTolerances && rdMaxPlaneDeviation > m_dTolerance)
        m_dTolerance = rdMaxPlaneDeviation;
    }

    /// <summary>
    /// Newell's vector of all loops: twice the area vector of the face (outer loop counter
    /// clockwise, holes clockwise).
    /// </summary>
    private IwVector3d my_newell_vector()
    {
      IwVector3d newell = new IwVector3d(0.0, 0.0, 0.0);
      foreach (IwPolyLoop loop in EnumerateLoops())
      {
        foreach (IwPolyEdge edge in loop.EnumerateEdges())
        {
          if (edge.CCWPolyEdge == null && edge.Radial == null)
            continue;
          IwVector3d p = edge.StartPoint;
          IwVector3d q = edge.EndPoint;
          newell.x += (p.y - q.y) * (p.z + q.z);
          newell.y += (p.z - q.z) * (p.x + q.x);
          newell.z += (p.x - q.x) * (p.y + q.y);
        }
      }
      return newell;
    }

    /// <summary>The average of the face's vertices (the center of its bounding sphere).</summary>
    private IwVector3d ComputeSphereCenter()
    {
      IwVector3d sum = new IwVector3d(0.0, 0.0, 0.0);
      int count = 0;
      foreach (IwPolyLoop loop in EnumerateLoops())
      {
        foreach (IwPolyEdge edge in loop.EnumerateEdges())
        {
          sum += edge.StartPoint;
          count++;
        }
      }
      return count == 0 ? sum : sum / count;
    }

    /// <summary>The face's area: outer loop less its holes.</summary>
    public double CalculateFaceArea()
    {
      return my_newell_vector().Length() * 0.5;
    }

    /// <summary>The area of the face taken as a triangle of its outer loop's first three vertices.</summary>
    public double TriangleArea()
    {
      IwPolyEdge first = OuterLoop?.FirstPolyEdge;
      if (first == null || first.CCWPolyEdge == null || first.CCWPolyEdge.CCWPolyEdge == null)
        return 0.0;
      IwVector3d a = first.StartPoint;
      IwVector3d b = first.CCWPolyEdge.StartPoint;
      IwVector3d c = first.CCWPolyEdge.CCWPolyEdge.StartPoint;
      return (b - a).CrossProduct(c - a).Length() * 0.5;
    }

    /// <summary>
    /// A face is degenerate when it has fewer than three vertices or no width: its area is
    /// within the tolerance times its longest edge.
    /// </summary>
    public bool IsDegenerate(bool bForceRecompute = false)
    {
      int count = 0;
      double longest = 0.0;
      foreach (IwPolyEdge edge in EnumerateEdges())
      {
        count++;
        longest = Math.Max(longest, edge.Length());
      }
      if (count < 3)
        return true;
      if (bForceRecompute)
        GetNormal(true, false, out _);
      return CalculateFaceArea() <= m_dTolerance * longest;
    }

    /// <summary>
    /// Whether a point of the face's plane lies inside a loop (even-odd count in the plane),
    /// with the edge or vertex it lies on within tolerance (those count as inside).
    /// </summary>
    public void PointInLoopTest(IwPolyLoop pLoop, IwVector3d crPoint, double dTolerance, out bool rbInside,
      out IwPolyEdge rpOnEdge, out IwPolyVertex rpOnVertex)
    {
      rbInside = false;
      rpOnEdge = null;
      rpOnVertex = null;
      IwVector3d normal = GetNormal();
      my_plane_axes(normal, out int ax, out int ay, out bool flip);
      double px = crPoint[ax], py = crPoint[ay];
      bool inside = false;
      foreach (IwPolyEdge edge in pLoop.EnumerateEdges())
      {
        IwVector3d p = edge.StartPoint;
        if (p.DistanceBetween(crPoint) <= dTolerance)
        {
          rpOnVertex = edge.StartVertex;
          rbInside = true;
          return;
        }
      }
      foreach (IwPolyEdge edge in pLoop.EnumerateEdges())
      {
        IwVector3d p = edge.StartPoint;
        IwVector3d q = edge.EndPoint;
        IwGeometryUtilities.SegmentPointDistance(p, q, crPoint, out double distance, out _);
        if (distance <= dTolerance)
        {
          rpOnEdge = edge;
          rbInside = true;
          return;
        }
        double x0 = p[ax], y0 = p[ay], x1 = q[ax], y1 = q[ay];
        if ((y0 > py) != (y1 > py))
        {
          double xCross = x0 + (py - y0) * (x1 - x0) / (y1 - y0);
          if (xCross > px)
            inside = !inside;
        }
      }
      rbInside = inside;
    }

    /// <summary>The two coordinates spanning the plane best: the normal's largest axis dropped.</summary>
    private static void my_plane_axes(in IwVector3d crNormal, out int rAx, out int rAy, out bool rbFlip)
    {
      double nx = Math.Abs(crNormal.x), ny = Math.Abs(crNormal.y), nz = Math.Abs(crNormal.z);
      if (nz >= nx && nz >= ny)
      {
        rAx = 0; rAy = 1; rbFlip = crNormal.z < 0.0;
      }
      else if (ny >= nx)
      {
        rAx = 2; rAy = 0; rbFlip = crNormal.y < 0.0;
      }
      else
      {
        rAx = 1; rAy = 2; rbFlip = crNormal.x < 0.0;
      }
    }

    /// <summary>
    /// Whether the two faces lie in one plane: every vertex of each within the tolerance of the
    /// other's plane.
    /// </summary>
    public void CoincidenceCheck(IwPolyFace otherFace, double dTolerance, out bool rbCoincident)
    {
      rbCoincident = my_within_plane_of(otherFace, dTolerance) && otherFace.my_within_plane_of(this, dTolerance);
    }

    private bool my_within_plane_of(IwPolyFace plane, double dTolerance)
    {
      IwVector3d normal = plane.GetNormal();
      if (normal.LengthSquared() < 1e-20)
        return false;
      IwVector3d origin = plane.GetPoint();
      foreach (IwPolyEdge edge in EnumerateEdges())
      {
        if (Math.Abs((edge.StartPoint - origin).Dot(normal)) > dTolerance)
          return false;
      }
      return true;
    }

    /// <summary>
    /// The line where the planes of the two faces meet, as a segment (start, vector) clipped
    /// to the given box, or to the box of both faces; false for parallel planes or a line that
    /// misses the box.
    /// </summary>
    public bool FindIntersectionLine(IwPolyFace otherFace, IwExtent3d? optBox, out IwVector3d rStart, out IwVector3d rVector)
    {
      rStart = default;
      rVector = default;
      IwVector3d n1 = GetNormal();
      IwVector3d n2 = otherFace.GetNormal();
      IwVector3d direction = n1.CrossProduct(n2);
      double lengthSq = direction.LengthSquared();
      if (lengthSq < 1e-20)
        return false;
      double d1 = n1.Dot(GetPoint());
      double d2 = n2.Dot(otherFace.GetPoint());
      // The point of the line nearest the origin.
      IwVector3d point = (n2.CrossProduct(direction) * d1 + direction.CrossProduct(n1) * d2) / lengthSq;

      IwExtent3d box;
      if (optBox.HasValue)
        box = optBox.Value;
      else
      {
        IwExtent3d? b1 = CalculateBoundingBox(true);
        IwExtent3d? b2 = otherFace.CalculateBoundingBox(true);
        if (b1 == null || b2 == null)
          return false;
        box = b1.Value.Union(b2.Value);
      }
      direction.Unitize();
      box.IntersectLine(point, direction, out int count, out double tMin, out double tMax);
      if (count == 0)
        return false;
      if (count == 1)
        tMax = tMin;
      rStart = point + direction * tMin;
      rVector = direction * (tMax - tMin);
      return true;
    }

    /// <summary>
    /// The pieces of the segment (start, vector) that lie in both faces (boundaries included),
    /// added to segments.
    /// </summary>
    public void ClassifyFaceFaceIntersectionLine(IwPolyFace otherFace, double dTolerance, IwVector3d crStart, IwVector3d crVector,
      List<(IwVector3d pt1, IwVector3d pt2)> segments)
    {
      List<(double, double)> mine = my_inside_intervals(crStart, crVector, dTolerance);
      if (mine.Count == 0)
        return;
      List<(double, double)> theirs = otherFace.my_inside_intervals(crStart, crVector, dTolerance);
      foreach ((double a0, double a1) in mine)
      {
        foreach ((double b0, double b1) in theirs)
        {
          double t0 = Math.Max(a0, b0), t1 = Math.Min(a1, b1);
          if (t1 >= t0)
            segments.Add((crStart + crVector * t0, crStart + crVector * t1));
        }
      }
    }

    /// <summary>
    /// The parameter intervals (0..1) of the segment that lie inside the face, boundaries
    /// included: the segment is cut where it crosses the face's edges and each piece is tested
    /// at its middle.
    /// </summary>
    private List<(double, double)> my_inside_intervals(in IwVector3d crStart, in IwVector3d crVector, double dTolerance)
    {
      var result = new List<(double, double)>();
      double length = crVector.Length();
      if (length < 1e-300)
        return result;
      var cuts = new List<double> { 0.0, 1.0 };
      IwVector3d end = crStart + crVector;
      foreach (IwPolyEdge edge in EnumerateEdges())
      {
        IwPolyLocalSolver.SegmentSegmentClosestPoints(crStart, end, edge.StartPoint, edge.EndPoint,
          out double s, out _, out IwVector3d onSegment, out IwVector3d onEdge);
        if (onSegment.DistanceBetween(onEdge) <= dTolerance)
          cuts.Add(s);
        IwGeometryUtilities.SegmentPointDistance(crStart, end, edge.StartPoint, out double distance, out double t);
        if (distance <= dTolerance)
          cuts.Add(t);
      }
      cuts.Sort();
      double mergeTol = dTolerance / length;
      for (int i = 0; i + 1 < cuts.Count; i++)
      {
        double t0 = cuts[i], t1 = cuts[i + 1];
        bool inside;
        if (t1 - t0 <= mergeTol)
        {
          PointInPolygon(crStart + crVector * t0, out inside, out _, out _, dTolerance);
          if (inside)
            my_add_interval(result, t0, t1, mergeTol);
          continue;
        }
        PointInPolygon(crStart + crVector * (0.5 * (t0 + t1)), out inside, out _, out _, dTolerance);
        if (inside)
          my_add_interval(result, t0, t1, mergeTol);
      }
      return result;
    }

    private static void my_add_interval(List<(double, double)> intervals, double t0, double t1, double mergeTol)
    {
      if (intervals.Count > 0 && t0 - intervals[intervals.Count - 1].Item2 <= mergeTol)
        intervals[intervals.Count - 1] = (intervals[intervals.Count - 1].Item1, Math.Max(t1, intervals[intervals.Count - 1].Item2));
      else
        intervals.Add((t0, t1));
    }

    /// <summary>
    /// The vertices (from the tree, or this face's when the tree is null) strictly inside the
    /// triangle V0 V1 V2, and of those the one nearest the side V0 V1.
    /// </summary>
    public void FindVerticesInTriangle(IwVector3d V0, IwVector3d V1, IwVector3d V2, IwTree<IwPolyEdge> pVertexTree,
      IwPolyFace pOptFace, List<IwPolyEdge> rInsideVertices, out IwPolyEdge rpVertexClosestToV0V1)
    {
      rInsideVertices.Clear();
      rpVertexClosestToV0V1 = null;
      IwVector3d normal = (V1 - V0).CrossProduct(V2 - V0);
      if (normal.LengthSquared() < 1e-300)
        return;
      IwExtent3d box = new IwExtent3d(V0, V0).GetWithAddedPoint(V1).GetWithAddedPoint(V2).GetAbsoluteExpanded(m_dTolerance);
      IEnumerable<IwPolyEdge> candidates = pVertexTree != null
        ? pVertexTree.EnumerateObjectsInBox(box)
        : (pOptFace ?? this).EnumerateEdges();
      double best = double.MaxValue;
      foreach (IwPolyEdge edge in candidates)
      {
        IwVector3d p = edge.StartPoint;
        if (p.DistanceBetween(V0) <= m_dTolerance || p.DistanceBetween(V1) <= m_dTolerance || p.DistanceBetween(V2) <= m_dTolerance)
          continue;
        if ((V1 - V0).CrossProduct(p - V0).Dot(normal) <= 0.0 ||
            (V2 - V1).CrossProduct(p - V1).Dot(normal) <= 0.0 ||
            (V0 - V2).CrossProduct(p - V2).Dot(normal) <= 0.0)
          continue;
        rInsideVertices.Add(edge);
        IwGeometryUtilities.SegmentPointDistance(V0, V1, p, out double distance, out _);
        if (distance < best)
        {
          best = distance;
          rpVertexClosestToV0V1 = edge;
        }
      }
    }

    /// <summary>
    /// A diagonal that splits the face (between the start vertices of two non-neighbouring
    /// edges): it must run inside the face and cross no edge, and of those the one whose two
    /// corners are the widest (the largest sum of corner angles above dMinAngle) is taken.
    /// bRelaxed also accepts diagonals that graze a vertex within tolerance.
    /// </summary>
    public void FindSplitLine(List<IwPolyEdge> edges, IwVector3d crNormal, double dMinAngle, bool bRelaxed,
      out bool rbFound, out int rlStartEdge, out int rlEndEdge)
    {
      rbFound = false;
      rlStartEdge = -1;
      rlEndEdge = -1;
      int n = edges.Count;
      double bestScore = double.MinValue;
      for (int i = 0; i < n; i++)
      {
        for (int j = i + 2; j < n; j++)
        {
          if (i == 0 && j == n - 1)
            continue;
          IwVector3d a = edges[i].StartPoint;
          IwVector3d b = edges[j].StartPoint;
          if (!my_is_diagonal(edges, i, j, a, b, bRelaxed))
            continue;
          double score = edges[i].CalculatePositiveCCWAngleDeg(crNormal) + edges[j].CalculatePositiveCCWAngleDeg(crNormal);
          if (score - 180.0 < dMinAngle && !bRelaxed && score < bestScore)
            continue;
          if (score > bestScore)
          {
            bestScore = score;
            rbFound = true;
            rlStartEdge = i;
            rlEndEdge = j;
          }
        }
      }
    }

    private bool my_is_diagonal(List<IwPolyEdge> edges, int i, int j, in IwVector3d a, in IwVector3d b, bool bRelaxed)
    {
      double tol = bRelaxed ? m_dTolerance : 0.0;
      for (int k = 0; k < edges.Count; k++)
      {
        if (k == i || k == j || (k + 1) % edges.Count == i || (k + 1) % edges.Count == j)
          continue;
        IwPolyLocalSolver.SegmentSegmentClosestPoints(a, b, edges[k].StartPoint, edges[k].EndPoint,
          out _, out _, out IwVector3d p, out IwVector3d q);
        if (p.DistanceBetween(q) <= Math.Max(m_dTolerance - tol, 1e-12))
          return false;
      }
      PointInPolygon((a + b) * 0.5, out bool inside, out IwPolyEdge onEdge, out IwPolyVertex onVertex);
      return inside && onEdge == null && onVertex == null;
    }

    /// <summary>
    /// The closest pair of vertices between the outer loop (or pOptOuterLoop) and pLoop whose
    /// bridge crosses no edge of the face: the outer loop's edge starting there and the inner
    /// loop's.
    /// </summary>
    public void FindClosestPointToLoop(IwPolyLoop pLoop, IwPolyLoop pOptOuterLoop, out IwPolyEdge rClosestEdge, out IwPolyEdge rClosestLoopEdge)
    {
      rClosestEdge = null;
      rClosestLoopEdge = null;
      IwPolyLoop outer = pOptOuterLoop ?? OuterLoop;
      if (outer == null || pLoop == null)
        return;
      var all = new List<IwPolyEdge>();
      GetEdges(all);
      var pairs = new List<(double, IwPolyEdge, IwPolyEdge)>();
      foreach (IwPolyEdge e in outer.EnumerateEdges())
        foreach (IwPolyEdge f in pLoop.EnumerateEdges())
          pairs.Add((e.StartPoint.DistanceBetweenSquared(f.StartPoint), e, f));
      pairs.Sort((x, y) => x.Item1.CompareTo(y.Item1));
      foreach ((double _, IwPolyEdge e, IwPolyEdge f) in pairs)
      {
        if (ReferenceEquals(e.StartVertex, f.StartVertex))
        {
          rClosestEdge = e;
          rClosestLoopEdge = f;
          return;
        }
        IwVector3d a = e.StartPoint, b = f.StartPoint;
        bool crosses = false;
        foreach (IwPolyEdge g in all)
        {
          if (g == e || g == f || g.CCWPolyEdge == e || g.CCWPolyEdge == f)
            continue;
          IwPolyLocalSolver.SegmentSegmentClosestPoints(a, b, g.StartPoint, g.EndPoint, out _, out _, out IwVector3d p, out IwVector3d q);
          if (p.DistanceBetween(q) <= m_dTolerance)
          {
            crosses = true;
            break;
          }
        }
        if (!crosses)
        {
          rClosestEdge = e;
          rClosestLoopEdge = f;
          return;
        }
      }
      if (pairs.Count > 0)
      {
        rClosestEdge = pairs[0].Item2;
        rClosestLoopEdge = pairs[0].Item3;
      }
    }
  }
}
