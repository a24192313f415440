/*
 * Cuts a B-rep with a plane given as a point and a normal. MergeIntersection computes each face's
 * planar section curves and merges them into the B-rep. It then splits wire edges where their
 * curves cross the plane. Composite creation is switched on for the whole operation and restored
 * afterwards.
 */
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.BrepOperations
{

    public partial class IwPlaneCutter : IwCutter
    {
        /// <summary>
        /// A point on the cutting plane.
        /// </summary>
        private IwVector3d m_vPlanePoint;
        /// <summary>
        /// Unit normal of the cutting plane, normalized in the constructor.
        /// </summary>
        private IwVector3d m_vPlaneNormal;

        public IwPlaneCutter(IwVector3d crPlanePoint, IwVector3d crPlaneNormal)
        {
            m_vPlanePoint = crPlanePoint;
            m_vPlaneNormal = crPlaneNormal;
            // Rejects a normal whose squared length is 1e-20 or less, since such a vector cannot
            // be unitized reliably.
            IwAssert.IsTrue((m_vPlaneNormal.LengthSquared() > 1e-20));
            m_vPlaneNormal.Unitize();
        }

        public override void MergeIntersection(IwBrep pBrepToCut, double d3DTolerance)
        {
            // The flag is forced on for the whole cut and restored in finally, even when an
            // exception escapes.
            bool bComposites = pBrepToCut.MakeComposites;
            pBrepToCut.MakeComposites = true;
            try
            {
                List<IwFace> pFacesToCut = new List<IwFace>();
                // The face list is taken before any merging, so faces created by the merges are
                // not cut again.
                pBrepToCut.GetFaces(pFacesToCut);
                List<IwEdge> pEdgesInCommon = new List<IwEdge>();

                for (int iFace = 0; iFace < pFacesToCut.Count; iFace++)
                {
                    IwFace pFaceToCut = pFacesToCut[iFace];

                    IwExtent2d sPatchUVDomain2 = pFaceToCut.UVDomain;

                    IwSurface surface = pFaceToCut.Surface;

                    List<IwCurve> r3DCurves = new List<IwCurve>();
                    List<IwCurve> rSurfUVCurves = new List<IwCurve>();

                    // Section curves are limited to the face's UV domain and come back as matching
                    // 3D and UV lists.
                    surface.CreatePlanarSectionCurves(sPatchUVDomain2, m_vPlanePoint, m_vPlaneNormal, d3DTolerance, 0.0, r3DCurves, rSurfUVCurves);
                    // The UV curves are copied into a fresh list, which is passed as the second
                    // curve list.
                    List<IwCurve> r3DCurves2 = new List<IwCurve>();
                    for (int i = 0; i < rSurfUVCurves.Count; i++)
                        r3DCurves2.Add(rSurfUVCurves[i]);
                    List<IwFace> rCreatedFaces = new List<IwFace>();
                    // pEdgesInCommon is shared by all faces, so edges from earlier merges stay in
                    // it.
                    pBrepToCut.MergeCurvesOnSurface(surface, d3DTolerance, r3DCurves, r3DCurves2, rCreatedFaces, pEdgesInCommon, false, false, false);
                }
                List<IwEdge> pEdges = new List<IwEdge>();
                // Edges are gathered after every face is merged, so the list includes edges the
                // merges created.
                pBrepToCut.GetEdges(pEdges);

                for (int iEdge = 0; iEdge < pEdges.Count; iEdge++)
                {
                    IwEdge pEdge = pEdges[iEdge];

                    if (pEdge.IsWire())
                    {

                        using var solutionsCheckout = Obtevia.ObjectPool.CheckoutList<IwSolution>(16, out var aSolutions);

                        {
                            var curve = pEdge.Curve;
                            // The plane is n·x + d = 0 with d = -p·n. Example: point (0,0,5) and
                            // normal (0,0,1) give d = -5, the plane z = 5.
                            var constant = (-m_vPlanePoint.Dot(m_vPlaneNormal));
                            var tolerance = (d3DTolerance + pEdge.Tolerance);

                            curve.GlobalPropertyAnalysis(pEdge.Interval, IwCurvePropertyType.PlaneIntersection, constant, m_vPlaneNormal, tolerance, aSolutions);
                        }

                        for (int i = 0; i < aSolutions.Count; i++)
                        {
                            IwVertex pStartVertex, pEndVertex;

                            pStartVertex = pEdge.Vertex;
                            pEndVertex = pEdge.GetOtherVertex(pStartVertex);

                            IwSolution pSolution = aSolutions[i];
                            IwVector3d sPoint = default;

                            // m_vStart[0] is the curve parameter of the crossing.
                            pEdge.Curve.EvaluatePoint(pSolution.m_vStart[0], out sPoint);

                            IwVector3d startVertexPoint = pStartVertex.Point;
                            // An edge is split only when the crossing lies farther than the cut
                            // tolerance plus the vertex tolerance from both ends, so a crossing at
                            // an existing vertex changes nothing.
                            if (sPoint.DistanceBetween(startVertexPoint) > (d3DTolerance + pStartVertex.Tolerance))
                            {
                                IwVector3d point = pEndVertex.Point;
                                if (sPoint.DistanceBetween(point) > (d3DTolerance + pEndVertex.Tolerance))
                                {



                                    pBrepToCut.MakeVertexSplitEdge(pEdge, pSolution.m_vStart[0], out _, out IwEdge pNewEdge, out IwVertex pNewVertex);
                                    pNewVertex.Tolerance = d3DTolerance;
                                    // Later crossings are checked against the new edge from the
                                    // split, whose end vertices are read again at the top of the
                                    // loop.
                                    pEdge = pNewEdge;

                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                pBrepToCut.MakeComposites = bComposites;
            }
        }
    }

}
