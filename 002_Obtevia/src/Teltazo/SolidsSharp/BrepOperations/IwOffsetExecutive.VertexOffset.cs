using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public partial class IwOffsetExecutive
    {
        /// <summary>
        /// The corner patch of an offset at a vertex where the edge blends meet: a sphere of the
        /// offset distance around the vertex, bounded by the end cross sections of the blends of
        /// the vertex's edges (the blend faces' boundary edges lying on the sphere), chained into
        /// one closed loop counterclockwise about the sphere's outward direction there (rCurves,
        /// with each curve's orientation along the loop). No patch (null) where the ends do not
        /// close a loop, as at a vertex whose edges are not all blended (concave edges meet by
        /// trimming instead).
        /// </summary>
        public void BuildOffsetOfVertex(IwVertex pVertex, List<IwCurve> rCurves, List<IwOrientationType> rOrientations,
            out IwSurface pBlendSurface)
        {
            pBlendSurface = null;
            rCurves.Clear();
            rOrientations.Clear();
            double dOffset = m_rGeometryCreation.GetOffsetDistance();
            double dRadius = Math.Abs(dOffset);
            if (dRadius <= 0.0)
            {
                return;
            }
            IwVector3d vCenter = pVertex.Point;
            double dTol = Math.Max(m_rGeometryCreation.GetApproximationTol(), m_pOffsetBrep.Tolerance);
            // The blends' cross sections approximate circles, so the sphere test allows for that.
            double dSphereTol = Math.Max(10.0 * dTol, 1.0e-3 * dRadius);

            var arcs = new List<IwEdge>();
            var edges = new List<IwEdge>();
            pVertex.GetEdges(edges);
            var faces = new List<IwFace>();
            var faceEdges = new List<IwEdge>();
            foreach (IwEdge pEdge in edges)
            {
                faces.Clear();
                m_vEToF.GetSeconds(pEdge, faces);
                foreach (IwFace pFace in faces)
                {
                    faceEdges.Clear();
                    pFace.GetEdges(faceEdges);
                    foreach (IwEdge pFaceEdge in faceEdges)
                    {
                        if (!arcs.Contains(pFaceEdge) && LiesOnSphere(pFaceEdge, vCenter, dRadius, dSphereTol))
                        {
                            arcs.Add(pFaceEdge);
                        }
                    }
                }
            }
            if (arcs.Count < 2)
            {
                return;
            }

            // Chain the arcs end to start.
            double dJoinTol = Math.Max(10.0 * dTol, 1.0e-6 * dRadius);
            var loop = new List<(IwEdge Edge, bool Forward)>(arcs.Count);
            var unused = new List<IwEdge>(arcs);
            loop.Add((unused[0], true));
            unused.RemoveAt(0);
            IwVector3d vLoopStart = loop[0].Edge.StartVertex.Point;
            IwVector3d vCurrent = loop[0].Edge.EndVertex.Point;
            while (vCurrent.DistanceBetween(vLoopStart) > dJoinTol)
            {
                int lFound = -1;
                bool bForward = true;
                for (int i = 0; i < unused.Count; i++)
                {
                    if (unused[i].StartVertex.Point.DistanceBetween(vCurrent) <= dJoinTol)
                    {
                        lFound = i;
                        bForward = true;
                        break;
                    }
                    if (unused[i].EndVertex.Point.DistanceBetween(vCurrent) <= dJoinTol)
                    {
                        lFound = i;
                        bForward = false;
                        break;
                    }
                }
                if (lFound < 0)
                {
                    return;
                }
                IwEdge pNext = unused[lFound];
                unused.RemoveAt(lFound);
                loop.Add((pNext, bForward));
                vCurrent = bForward ? pNext.EndVertex.Point : pNext.StartVertex.Point;
            }
            if (loop.Count < 2)
            {
                return;
            }

            // Counterclockwise about the mean outward direction of the loop.
            IwVector3d vAxis = IwVector3d.Zero;
            var corners = new List<IwVector3d>(loop.Count);
            foreach (var (pEdge, bForward) in loop)
            {
                IwVector3d vFrom = bForward ? pEdge.StartVertex.Point : pEdge.EndVertex.Point;
                corners.Add(vFrom);
                vAxis = vAxis + (pEdge.EvaluatePoint(0.5) - vCenter);
            }
            double dTurn = 0.0;
            for (int i = 0; i < loop.Count; i++)
            {
                IwEdge pEdge = loop[i].Edge;
                IwVector3d vMid = pEdge.EvaluatePoint(0.5) - vCenter;
                IwVector3d vFrom = corners[i] - vCenter;
                IwVector3d vTo = corners[(i + 1) % corners.Count] - vCenter;
                dTurn += vFrom.CrossProduct(vMid).Dot(vAxis) + vMid.CrossProduct(vTo).Dot(vAxis);
            }
            if (dTurn < 0.0)
            {
                loop.Reverse();
                for (int i = 0; i < loop.Count; i++)
                {
                    loop[i] = (loop[i].Edge, !loop[i].Forward);
                }
            }
            foreach (var (pEdge, bForward) in loop)
            {
                rCurves.Add(pEdge.CreateNURBSTrimmedCurve());
                rOrientations.Add(bForward ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation);
            }

            // The sphere's poles and seam lie away from the patch: the seam half-meridian (u = 0)
            // points against the loop's axis and the poles lie across it.
            IwVector3d vX = (vAxis.IsZeroVector() ? new IwVector3d(0.0, 0.0, 1.0) : vAxis.Unit()) * -1.0;
            IwVector3d vZ = Math.Abs(vX.z) < 0.9 ? new IwVector3d(0.0, 0.0, 1.0) : new IwVector3d(1.0, 0.0, 0.0);
            vZ = (vZ - vX * vZ.Dot(vX)).Unit();
            IwVector3d vY = vZ.CrossProduct(vX);
            var domain = new IwPeriodicUVDomain(new IwVector2d(0.0, -90.0), new IwVector2d(360.0, 90.0));
            // The patch faces the way the offset moved the faces: outwards for a positive offset.
            pBlendSurface = new IwSphere(vCenter, vX, vY, domain, dRadius, false, dOffset < 0.0);
        }

        /// <summary>Whether the edge's ends and middle lie on the sphere within the tolerance.</summary>
        private static bool LiesOnSphere(IwEdge pEdge, IwVector3d vCenter, double dRadius, double dTol)
        {
            for (int k = 0; k <= 2; k++)
            {
                if (Math.Abs(pEdge.EvaluatePoint(0.5 * k).DistanceBetween(vCenter) - dRadius) > dTol)
                {
                    return false;
                }
            }
            return pEdge.StartVertex.Point.DistanceBetween(pEdge.EndVertex.Point) > dTol;
        }
    }
}
