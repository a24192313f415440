using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
  public partial class IwPolyEdge
  {
    /// <summary>
    /// The edge as a vector from its start to its end, in the direction of its loop (counter
    /// clockwise about the face normal for an outer loop).
    /// </summary>
    public IwVector3d CCWVector => EndPoint - StartPoint;

    /// <summary>The edge against the direction of its loop.</summary>
    public IwVector3d CWVector => StartPoint - EndPoint;

    /// <summary>The edge's line: its start point and the (not unitized) vector to its end.</summary>
    public void GetLine(out IwVector3d rPoint, out IwVector3d rVector)
    {
      rPoint = StartPoint;
      rVector = CCWVector;
    }

    /// <summary>The point at the normalized parameter (0 at the start, 1 at the end).</summary>
    public void EvaluatePoint(double dNormalizedParameter, out IwVector3d rPoint)
    {
      IwVector3d start = StartPoint;
      rPoint = start + (EndPoint - start) * dNormalizedParameter;
    }

    /// <summary>
    /// The unit vector in the face's plane, perpendicular to the edge, pointing into the face
    /// (face normal cross edge direction); zero for a wire, a zero-length edge or a face without
    /// a normal.
    /// </summary>
    public IwVector3d ComputeBinormal()
    {
      IwPolyFace face = PolyFace;
      if (face == null)
        return new IwVector3d(0.0, 0.0, 0.0);
      IwVector3d binormal = face.GetNormal().CrossProduct(CCWVector);
      if (binormal.LengthSquared() < 1e-40)
        return new IwVector3d(0.0, 0.0, 0.0);
      binormal.Unitize();
      return binormal;
    }

    /// <summary>
    /// The face's corner angle at the start vertex, from this edge counter clockwise about
    /// crNormal to the previous edge reversed: below 180 degrees for a convex corner.
    /// </summary>
    public double CalculatePositiveCCWAngleDeg(IwVector3d crNormal)
    {
      IwPolyEdge previous = CWPolyEdge;
      if (previous == null)
        return 0.0;
      IwVector3d outgoing = CCWVector;
      IwVector3d incomingReversed = previous.CWVector;
      if (outgoing.LengthSquared() < 1e-40 || incomingReversed.LengthSquared() < 1e-40)
        return 0.0;
      return crNormal.CCWPositiveAngleBetweenInDegrees(outgoing, incomingReversed);
    }

    /// <summary>
    /// Whether the face's corner at the start vertex is convex about the up vector, with its
    /// angle and the length of the chord that cuts the corner off (previous start to this end).
    /// </summary>
    public bool IsConvexCorner(IwVector3d crUpVector, out double rdAngle, out double rdChordDistance)
    {
      rdAngle = CalculatePositiveCCWAngleDeg(crUpVector);
      IwPolyEdge previous = CWPolyEdge;
      rdChordDistance = previous != null ? previous.StartPoint.DistanceBetween(EndPoint) : 0.0;
      return rdAngle > 0.0 && rdAngle < 180.0 - 1e-9;
    }

    /// <summary>
    /// The axis about which the radial faces of the edge are ordered: the unit edge direction.
    /// </summary>
    public IwVector3d GetRadialOrderingDirection()
    {
      IwVector3d direction = CCWVector;
      if (direction.LengthSquared() > 1e-40)
        direction.Unitize();
      return direction;
    }

    /// <summary>
    /// Moves radial into this edge's radial ring, at its place by the angle of its face about
    /// crDirection: the ring is ordered by the counter-clockwise angle of the faces' binormals
    /// from this edge's binormal.
    /// </summary>
    public void InsertNonManifoldRadial(IwPolyEdge radial, IwVector3d crDirection)
    {
      if (radial == null || radial == this)
        return;
      // Out of its former ring first: AddRadial overwrites the radial's own links.
      IwPolyEdge formerNext = radial.m_pNextRadialE;
      if (formerNext != radial)
      {
        formerNext.m_pLastRadialE = radial.m_pLastRadialE;
        radial.m_pLastRadialE.m_pNextRadialE = formerNext;
      }
      radial.m_pNextRadialE = radial;
      radial.m_pLastRadialE = radial;

      IwVector3d reference = ComputeBinormal();
      double dNewAngle = my_radial_angle(radial, reference, crDirection);
      IwPolyEdge insertAfter = this;
      IwPolyEdge current = this;
      while (true)
      {
        IwPolyEdge next = current.m_pNextRadialE;
        if (next == this)
        {
          insertAfter = current;
          break;
        }
        if (my_radial_angle(next, reference, crDirection) > dNewAngle)
        {
          insertAfter = current;
          break;
        }
        current = next;
      }
      insertAfter.AddRadial(radial);
    }

    private static double my_radial_angle(IwPolyEdge edge, in IwVector3d crReference, in IwVector3d crDirection)
    {
      IwVector3d binormal = edge.ComputeBinormal();
      if (binormal.LengthSquared() < 1e-40 || crReference.LengthSquared() < 1e-40)
        return 0.0;
      return crDirection.CCWPositiveAngleBetweenInDegrees(crReference, binormal);
    }

    /// <summary>
    /// The normal of the start vertex within this edge's sector of faces: the sum of their
    /// normals, weighted by their corner angle at the vertex when bAngleWeighted, and unitized
    /// when bUnitize.
    /// </summary>
    public IwVector3d ComputeEdgeStartVertexNormal(bool bAngleWeighted, bool bUnitize)
    {
      var sectorEdges = new List<IwPolyEdge>();
      SectorTraversalAroundStartVertex(sectorEdges);
      IwVector3d sum = new IwVector3d(0.0, 0.0, 0.0);
      foreach (IwPolyEdge edge in sectorEdges)
      {
        IwPolyFace face = edge.PolyFace;
        if (face == null)
          continue;
        IwVector3d normal = face.GetNormal();
        double weight = 1.0;
        if (bAngleWeighted)
        {
          double angle = edge.CalculatePositiveCCWAngleDeg(normal);
          weight = angle > 180.0 ? 360.0 - angle : angle;
        }
        sum += normal * weight;
      }
      if (bUnitize && sum.LengthSquared() > 1e-40)
        sum.Unitize();
      return sum;
    }
  }
}
