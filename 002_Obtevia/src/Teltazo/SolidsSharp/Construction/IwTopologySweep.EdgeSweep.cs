using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
  public partial class IwTopologySweep
  {
    /// <summary>
    /// Sweeps one edge into a face of the region: the geometry creator gives the swept surface
    /// and its trimming loop (start curve, vertex paths, swept curve), oriented to the normal of
    /// the edge's face at its start vertex, and the face is made from them. The face is the
    /// edge's higher image; its side on the swept curve is the edge's same image
    /// (rpSweptEdgeSame), on the start curve the edge's lower copy (rpSweptEdgeLower, also the
    /// planar edge when the face is planar), and the start vertex's path its higher edge
    /// (rpSweptEdgeHigher). The swept curve's vertices are the vertices' same images.
    /// </summary>
    public void SweepEdgeHigh(IwRegion pRegion, IwEdge pEdge, out IwFace rpSweptFace, out IwEdge rpSweptEdgeSame,
      out IwEdge rpSweptEdgeLower, out IwEdge rpSweptEdgeHigher, out IwEdge rpPlanarEdge, out IwVertex rpSweptStartVertex,
      out IwVertex rpSweptEndVertex)
    {
      rpSweptEdgeSame = null;
      rpSweptEdgeLower = null;
      rpSweptEdgeHigher = null;
      rpPlanarEdge = null;
      rpSweptStartVertex = null;
      rpSweptEndVertex = null;
      IwBrep rBrep = pRegion.Brep;
      IwVertex pStartVertex = pEdge.StartVertex;
      IwVertex pEndVertex = pEdge.GetOtherVertex(pStartVertex);

      // The normal the swept face should agree with: the edge's face at the start vertex.
      IwVector3d vNormal = IwVector3d.Zero;
      if (pEdge.PrimaryEdgeuse?.Face != null)
      {
        pEdge.PrimaryEdgeuse.EvaluateBinormal(pEdge.Interval.Min, false, out _, out _, out _, out vNormal);
      }
      var trims3D = new List<IwCurve>();
      var trimsUV = new List<IwCurve>();
      var orients = new List<IwOrientationType>();
      m_pGeometryCreation.EdgeSweepHigher(pEdge, out IwSurface pSurface, out double dFaceTol, out IwCurve pStartCurve,
        out double dStartTol, out IwCurve pStartVertexCurve, out double dSVTol, out IwCurve pEndVertexCurve, out double dEVTol,
        out IwCurve pNewEdgeCurve, out double dNewTol, trims3D, trimsUV, orients, vNormal);
      bool bAllUV = !trimsUV.Contains(null);
      rBrep.MakeFaceWithCurves(pRegion, new List<int> { trims3D.Count }, trims3D, bAllUV ? trimsUV : null, orients,
        new List<IwVector3d>(), pSurface, pSurface.NaturalUVDomain, IwOrientationType.SameOrientation, out _, out _, out rpSweptFace);
      rpSweptFace.Tolerance = dFaceTol;
      SetHigher(pEdge, rpSweptFace);

      if (pStartCurve?.OwningEdge != null)
      {
        rpSweptEdgeLower = pStartCurve.OwningEdge;
        rpSweptEdgeLower.Tolerance = dStartTol;
        if (pSurface is IwPlane)
        {
          rpPlanarEdge = rpSweptEdgeLower;
        }
      }
      if (pStartVertexCurve?.OwningEdge != null)
      {
        rpSweptEdgeHigher = pStartVertexCurve.OwningEdge;
        rpSweptEdgeHigher.Tolerance = dSVTol;
        SetHigher(pStartVertex, rpSweptEdgeHigher);
      }
      if (pEndVertexCurve?.OwningEdge != null)
      {
        pEndVertexCurve.OwningEdge.Tolerance = dEVTol;
        SetHigher(pEndVertex, pEndVertexCurve.OwningEdge);
      }
      if (pNewEdgeCurve?.OwningEdge != null)
      {
        rpSweptEdgeSame = pNewEdgeCurve.OwningEdge;
        rpSweptEdgeSame.Tolerance = dNewTol;
        SetSame(pEdge, rpSweptEdgeSame);
        rpSweptStartVertex = rpSweptEdgeSame.StartVertex;
        rpSweptEndVertex = rpSweptEdgeSame.GetOtherVertex(rpSweptStartVertex);
        SetSame(pStartVertex, rpSweptStartVertex);
        if (pEndVertex != pStartVertex)
        {
          SetSame(pEndVertex, rpSweptEndVertex);
        }
      }
    }
  }
}
