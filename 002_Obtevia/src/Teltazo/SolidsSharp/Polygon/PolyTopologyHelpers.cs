using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
  public partial class IwPolyFace
  {
    /// <summary>Draws each loop of the face as a closed polyline.</summary>
    public void DrawLoops()
    {
      var aPoints = new List<IwVector3d>();
      foreach (var pLoop in EnumerateLoops())
      {
        aPoints.Clear();
        foreach (var pEdge in pLoop.EnumerateEdges())
          aPoints.Add(pEdge.StartPoint);
        if (aPoints.Count < 2)
          continue;
        aPoints.Add(aPoints[0]);
        Gfx.DrawPolyLine(aPoints);
      }
    }

    /// <summary>The faces reached through neighbours whose centres lie within the distance of this face's centre.</summary>
    public List<IwPolyFace> GetLinkedFaces(double dDistance)
    {
      var aFaces = new List<IwPolyFace>();
      GetAdjacentPolyFacesWithinDistance(dDistance, aFaces);
      return aFaces;
    }

    /// <summary>
    /// Imprints the segments (starts[i] to ends[i]) on the face: each segment is classified
    /// against the face and its pieces so far, and the parts lying on a face are built in as
    /// edges splitting it. rEdges gets the edges made, rFaces the pieces the face ends as. With
    /// bFaceMayNotBePlanar points within the face's flatness deviation count as on it.
    /// </summary>
    public void MergeLineSegmentsIntoFace(List<IwVector3d> crStarts, List<IwVector3d> crEnds, List<IwPolyEdge> rEdges,
      List<IwPolyFace> rFaces, bool bFaceMayNotBePlanar)
    {
      rEdges.Clear();
      rFaces.Clear();
      rFaces.Add(this);
      double dTolerance = Tolerance;
      if (bFaceMayNotBePlanar)
      {
        GetNormal(true, false, out IwVector3d _, out double dDeviation);
        dTolerance = Math.Max(dTolerance, dDeviation);
      }
      var aNewFaces = new List<IwPolyFace>();
      var aNewEdges = new List<IwPolyEdge>();
      for (int s = 0; s < crStarts.Count && s < crEnds.Count; s++)
      {
        IwVector3d vVector = crEnds[s] - crStarts[s];
        if (vVector.Length() <= dTolerance)
          continue;
        for (int f = 0; f < rFaces.Count; f++)
        {
          var pFace = rFaces[f];
          if (pFace.IsDisposed)
            continue;
          using var pClass = new IwLineSegClass(16, crStarts[s], vVector, dTolerance);
          pFace.LineSegOnClassify(true, pClass);
          pClass.ReCheckForEdgeCoincidences(pFace);
          for (int i = 0; i < pClass.Intervals.Count; i++)
          {
            var eMid = pClass.Intervals[i].m_vMid.PointClass;
            if (eMid != IwPolyPointClassType.OnFace && eMid != IwPolyPointClassType.OnEdge)
              continue;
            pClass.MergeInterval(i, aNewFaces, aNewEdges);
            foreach (var pNewFace in aNewFaces)
              if (!rFaces.Contains(pNewFace))
                rFaces.Add(pNewFace);
            foreach (var pNewEdge in aNewEdges)
              if (!rEdges.Contains(pNewEdge))
                rEdges.Add(pNewEdge);
          }
        }
      }
      rFaces.RemoveAll(face => face.IsDisposed);
    }
  }

  public partial class IwPolyVertex
  {
    /// <summary>The vertices around this one reached within the distance (this one first).</summary>
    public List<IwPolyVertex> GetAdjacentVertexRingsInDistance(double maxDistance)
    {
      var aVertices = new List<IwPolyVertex>();
      GetAdjacentVertexRingsInDistance(maxDistance, aVertices);
      return aVertices;
    }
  }

  public partial class IwPolyEdge
  {
    /// <summary>
    /// The unit direction of the edge and the unit direction across it into its face (the
    /// in-plane binormal), zero for an edge without face.
    /// </summary>
    public void GetTangentAndCurvatureDir(out IwVector3d rTangent, out IwVector3d rCrossDirection)
    {
      rTangent = CCWVector;
      rTangent.Unitize();
      rCrossDirection = PolyFace != null ? ComputeBinormal() : default;
    }

    /// <summary>Draws the edge with a short arrow head at its end, showing its direction.</summary>
    public void DrawOriented()
    {
      Draw(true);
      IwVector3d vDirection = CCWVector;
      double dLength = vDirection.Length();
      if (dLength <= 0.0)
        return;
      IwVector3d vSide = PolyFace != null ? ComputeBinormal() : default;
      IwVector3d vHead = EndPoint - vDirection * 0.15;
      Gfx.DrawLine(EndPoint, vHead + vSide * (0.08 * dLength));
    }

    /// <summary>Draws the edge with a text label at its middle.</summary>
    public void DrawWithText(string text)
    {
      Draw(true);
      // The text runs along the edge, in the plane the text placement is set to.
      var sPlace = Gfx.TextPlacement();
      var sAtEdge = new IwAxis2Placement(sPlace);
      sAtEdge.Origin = EvaluatePoint(0.5);
      Gfx.DrawString(text, sAtEdge, 0.05 * Math.Max(Length(), 1e-9));
    }

    /// <summary>
    /// Where the segment (a, b) meets this edge within the tolerance: for each meeting the
    /// normalized parameter on this edge (rtValues), on the segment (rsValues) and the distance
    /// between the two points (rDistances); overlapping collinear pieces give their two ends.
    /// </summary>
    public void IntersectSegment(IwVector3d a, IwVector3d b, double dTolerance, List<double> rtValues, List<double> rsValues,
      List<double> rDistances)
    {
      rtValues.Clear();
      rsValues.Clear();
      rDistances.Clear();
      IwVector3d p = StartPoint, d1 = EndPoint - p, d2 = b - a;
      double dLen1 = d1.LengthSquared(), dLen2 = d2.LengthSquared();
      if (dLen1 <= 0.0 || dLen2 <= 0.0)
        return;
      void Add(double t, double s)
      {
        t = Math.Min(1.0, Math.Max(0.0, t));
        s = Math.Min(1.0, Math.Max(0.0, s));
        double dDistance = (p + d1 * t).DistanceBetween(a + d2 * s);
        if (dDistance > dTolerance)
          return;
        for (int i = 0; i < rtValues.Count; i++)
          if (Math.Abs(rtValues[i] - t) < 1e-12 && Math.Abs(rsValues[i] - s) < 1e-12)
            return;
        rtValues.Add(t);
        rsValues.Add(s);
        rDistances.Add(dDistance);
      }
      IwVector3d r = p - a;
      double dB = d1.Dot(d2), dDenominator = dLen1 * dLen2 - dB * dB;
      if (dDenominator > 1e-12 * dLen1 * dLen2)
      {
        // The closest points of the two lines, clamped onto the segments.
        double t = (dB * d2.Dot(r) - dLen2 * d1.Dot(r)) / dDenominator;
        t = Math.Min(1.0, Math.Max(0.0, t));
        double s = Math.Min(1.0, Math.Max(0.0, (d2.Dot(r) + dB * t) / dLen2));
        t = Math.Min(1.0, Math.Max(0.0, (d2.Dot(a - p) + dB * s) / dLen1));
        Add(t, s);
        return;
      }
      // Parallel: the ends of each lying on the other.
      Add((a - p).Dot(d1) / dLen1, 0.0);
      Add((b - p).Dot(d1) / dLen1, 1.0);
      Add(0.0, (p - a).Dot(d2) / dLen2);
      Add(1.0, (EndPoint - a).Dot(d2) / dLen2);
    }
  }

  public partial class IwPolyLoop
  {
    /// <summary>
    /// The orientation of the edges' polygon about the up vector (Same when it turns
    /// counterclockwise seen from it) and the magnitude of its area projected on it.
    /// </summary>
    private static void ComputeLoopEdgesOrientation(List<IwPolyEdge> crEdges, IwVector3d crReferenceUpVector,
      out IwOrientationType reLoopOrient, out double rdLoopArea)
    {
      IwVector3d vArea = default;
      foreach (var pEdge in crEdges)
        vArea += pEdge.StartPoint.CrossProduct(pEdge.EndPoint) * 0.5;
      IwVector3d vUp = crReferenceUpVector;
      vUp.Unitize();
      double dSigned = vArea.Dot(vUp);
      rdLoopArea = Math.Abs(dSigned);
      reLoopOrient = dSigned > 0.0 ? IwOrientationType.SameOrientation
        : dSigned < 0.0 ? IwOrientationType.OppositeOrientation : IwOrientationType.UnknownOrientation;
    }
  }

  public partial class IwTessCallback
  {
    /// <summary>The point the length away from the start along the edge vector's direction.</summary>
    protected static IwVector3d PointAt3DDistInUV(in IwVector3d crStart, in IwVector3d crEdgeVector, double dLength)
    {
      IwVector3d vDirection = crEdgeVector;
      if (vDirection.Unitize() != IwStatus.Success)
        return crStart;
      return crStart + vDirection * dLength;
    }
  }

  public partial class IwPolyIntersector
  {
    /// <summary>
    /// Intersects, inserts and relates one pair of overlapping faces: coplanar faces have
    /// their boundaries merged into each other; otherwise the segment where their planes meet
    /// inside the faces' common box is classified on both faces and built into them.
    /// </summary>
    private void IIRFaces(IwPolyFace pFace, IwPolyFace pFaceOther, IwExtent3d crOverlap)
    {
      double dTolerance = m_d3DApproximationTolerance;
      pFace.CoincidenceCheck(pFaceOther, dTolerance, out bool bCoincident);
      if (bCoincident)
      {
        MergeCoincidentFaces(pFace, pFaceOther, dTolerance);
        return;
      }
      // The segment is clipped to the common box of the faces themselves (not grown by their
      // tolerances), so its ends lie on the faces' boundaries, not a tolerance beyond them where
      // they would become vertices of their own.
      IwExtent3d sClip = crOverlap;
      IwExtent3d? sBox = pFace.CalculateBoundingBox(false);
      IwExtent3d? sOtherBox = pFaceOther.CalculateBoundingBox(false);
      if (sBox.HasValue && sOtherBox.HasValue)
      {
        double dEpsilon = 1e-9 * (1.0 + crOverlap.DiagonalVector.Length());
        IwExtent3d? sCommon = sBox.Value.GetAbsoluteExpanded(dEpsilon).Intersect(sOtherBox.Value.GetAbsoluteExpanded(dEpsilon));
        if (sCommon.HasValue)
          sClip = sCommon.Value;
      }
      if (!pFace.FindIntersectionLine(pFaceOther, sClip, out IwVector3d vStart, out IwVector3d vVector))
        return;
      if (vVector.Length() <= dTolerance)
        return;
      MergeLineSegOnFaces(pFace, pFaceOther, dTolerance, vStart, vVector, null, null, out _);
    }
  }
}
