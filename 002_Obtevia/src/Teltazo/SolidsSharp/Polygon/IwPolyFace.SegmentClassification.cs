using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
  public partial class IwPolyFace
  {
    /// <summary>
    /// Classifies the segment of rClass (LineStart + t LineVec, t in [0, 1]) against this face:
    /// the segment is cut into intervals at every point where it meets an edge or vertex of the
    /// face, each interval and each cut point classified as on a vertex, on an edge, on the face
    /// or Unknown (outside it). A segment crossing the face's plane gets at most its crossing
    /// point classified. With bOpen the segment's own ends are classified as well; without, they
    /// stay Unknown.
    /// </summary>
    public void LineSegOnClassify(bool bOpen, IwLineSegClass rClass)
    {
      double dTol = Math.Max(Tolerance, rClass.Tolerance);
      IwVector3d vStart = rClass.LineStart;
      IwVector3d vVec = rClass.LineVec;
      double dLength = vVec.Length();
      IwVector3d vNormal = GetNormal();
      if (dLength <= 0.0 || vNormal.Unitize() != IwStatus.Success)
        return;
      IwVector3d vPlanePoint = GetPoint();
      double d0 = (vStart - vPlanePoint).Dot(vNormal);
      double d1 = (vStart + vVec - vPlanePoint).Dot(vNormal);

      var aParams = new List<double> { 0.0, 1.0 };
      if (Math.Abs(d0) <= dTol && Math.Abs(d1) <= dTol)
      {
        // In the plane: cut at every vertex on the segment and every edge crossing.
        foreach (var pEdge in EnumerateEdges())
        {
          IwVector3d a = pEdge.StartPoint, b = pEdge.EndPoint;
          double tA = (a - vStart).Dot(vVec) / (dLength * dLength);
          if ((vStart + vVec * tA).DistanceBetween(a) <= dTol)
            aParams.Add(tA);
          if (my_segment_crossing(vStart, vVec, a, b - a, vNormal, out double tCross))
            aParams.Add(tCross);
        }
      }
      else if ((d0 > dTol && d1 > dTol) || (d0 < -dTol && d1 < -dTol))
      {
        return;
      }
      else
      {
        double t = Math.Abs(d0) <= dTol ? 0.0 : Math.Abs(d1) <= dTol ? 1.0 : d0 / (d0 - d1);
        aParams.Add(t);
      }

      // Sorted cut parameters inside [0, 1], points closer than the tolerance merged.
      aParams.Sort();
      double dParamTol = dTol / dLength;
      var aCuts = new List<double>();
      foreach (double t in aParams)
      {
        if (t < -dParamTol || t > 1.0 + dParamTol)
          continue;
        double tc = Math.Min(1.0, Math.Max(0.0, t));
        if (aCuts.Count == 0 || tc - aCuts[^1] > dParamTol)
          aCuts.Add(tc);
      }
      if (aCuts[0] > 0.0)
        aCuts.Insert(0, 0.0);
      if (aCuts[^1] < 1.0)
        aCuts.Add(1.0);
      if (aCuts.Count > 2 && aCuts[^1] - aCuts[^2] <= dParamTol)
        aCuts.RemoveAt(aCuts.Count - 2);
      if (aCuts.Count > 2 && aCuts[1] - aCuts[0] <= dParamTol)
        aCuts.RemoveAt(1);

      bool bInPlane = Math.Abs(d0) <= dTol && Math.Abs(d1) <= dTol;
      var aPointClasses = new List<IwPolyPointClass>(aCuts.Count);
      for (int i = 0; i < aCuts.Count; i++)
      {
        bool bSegmentEnd = i == 0 || i == aCuts.Count - 1;
        IwVector3d vPoint = vStart + vVec * aCuts[i];
        IwPolyPointClass sClass = default;
        sClass.Init();
        if (bOpen || !bSegmentEnd)
        {
          if (bInPlane || Math.Abs((vPoint - vPlanePoint).Dot(vNormal)) <= dTol)
            sClass = my_classify_point(vPoint, dTol);
        }
        sClass.TParam = aCuts[i];
        aPointClasses.Add(sClass);
      }

      rClass.Intervals.Clear();
      for (int i = 0; i + 1 < aCuts.Count; i++)
      {
        var sInterval = new IwLineSegInterval(new IwExtent1d(aCuts[i], aCuts[i + 1], false));
        sInterval.m_vStart = aPointClasses[i];
        sInterval.m_vEnd = aPointClasses[i + 1];
        sInterval.m_vMid.Init();
        if (bInPlane)
        {
          sInterval.m_vMid = my_classify_point(vStart + vVec * (0.5 * (aCuts[i] + aCuts[i + 1])), dTol);
          // The middle of an interval can lie on an edge but not on a vertex.
          if (sInterval.m_vMid.PointClass == IwPolyPointClassType.OnVertex)
            sInterval.m_vMid.PointClass = IwPolyPointClassType.OnFace;
          if (sInterval.m_vMid.PointClass == IwPolyPointClassType.OnFace)
            sInterval.m_vMid.ObjectUsed = this;
        }
        rClass.Intervals.Add(sInterval);
      }
    }

    /// <summary>
    /// Where the line start + s vec crosses the edge segment a + u d (u in [0, 1]) inside the
    /// plane of the face: the segment parameter s of a proper crossing (not parallel).
    /// </summary>
    private static bool my_segment_crossing(in IwVector3d crStart, in IwVector3d crVec, in IwVector3d a, in IwVector3d d,
      in IwVector3d crNormal, out double rdParam)
    {
      rdParam = 0.0;
      IwVector3d vCross = crVec.CrossProduct(d);
      double dDenominator = vCross.Dot(crNormal);
      double dScale = crVec.Length() * d.Length();
      if (Math.Abs(dDenominator) <= 1e-12 * dScale)
        return false;
      IwVector3d w = a - crStart;
      double s = w.CrossProduct(d).Dot(crNormal) / dDenominator;
      double u = w.CrossProduct(crVec).Dot(crNormal) / dDenominator;
      if (u < 0.0 || u > 1.0)
        return false;
      rdParam = s;
      return true;
    }

    /// <summary>
    /// A point of the face's plane: on the nearest vertex within tolerance, else on the
    /// nearest edge within tolerance, else on the face when inside an odd number of its loops,
    /// else Unknown.
    /// </summary>
    private IwPolyPointClass my_classify_point(IwVector3d crPoint, double dTol)
    {
      IwPolyPointClass sClass = default;
      sClass.Init();
      double dBest = double.MaxValue;
      foreach (var pVertex in EnumerateVertices())
      {
        double dDistance = pVertex.Point.DistanceBetween(crPoint);
        if (dDistance <= Math.Max(dTol, pVertex.Tolerance) && dDistance < dBest)
        {
          dBest = dDistance;
          sClass.PointClass = IwPolyPointClassType.OnVertex;
          sClass.ObjectUsed = pVertex;
          sClass.Deviation = dDistance;
        }
      }
      if (sClass.PointClass == IwPolyPointClassType.OnVertex)
        return sClass;
      foreach (var pEdge in EnumerateEdges())
      {
        pEdge.DropPoint(crPoint, out _, out double dDistance);
        if (dDistance <= Math.Max(dTol, pEdge.Tolerance) && dDistance < dBest)
        {
          dBest = dDistance;
          sClass.PointClass = IwPolyPointClassType.OnEdge;
          sClass.ObjectUsed = pEdge;
          sClass.Deviation = dDistance;
        }
      }
      if (sClass.PointClass == IwPolyPointClassType.OnEdge)
        return sClass;
      int lInside = 0;
      foreach (var pLoop in EnumerateLoops())
      {
        PointInLoopTest(pLoop, crPoint, 0.0, out bool bInside, out _, out _);
        if (bInside)
          lInside++;
      }
      if ((lInside & 1) == 1)
      {
        sClass.PointClass = IwPolyPointClassType.OnFace;
        sClass.ObjectUsed = this;
        sClass.Deviation = Math.Abs((crPoint - GetPoint()).Dot(GetNormal()));
      }
      return sClass;
    }
  }
}
