using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;
using Obtevia;

/*
 * IwOffsetGeometryCreation is used to create surfaces, curves, and points that 
 * represent an offset brep. The offset brep could be only partially offset/intersected.
 * Whether the brep is an offset brep on only part of a larger brep depends on the
 * instantiation of an OffsetExecutive subclass, which either operates on the whole
 * brep or only on a region of the brep defined in some way. 
 */


namespace Teltazo.SolidsSharp.BrepOperations
{
    public partial class IwOffsetGeometryCreation
    {
        protected double m_dOffsetDistance;
        protected double m_dApproximationTol;
        protected double m_dTangencyTolRadians;
        protected bool m_bMakeAnalytics;

        public IwOffsetGeometryCreation(double dOffsetDistance, double dApproximationTol)
        {
            m_dOffsetDistance = dOffsetDistance;
            m_dApproximationTol = dApproximationTol;
            m_bMakeAnalytics = true;
            m_dTangencyTolRadians = 2.0 * Math.PI / 180.0; // 2 degrees (let's not introduce too much error)
        }

        //Query Functions
        public double GetApproximationTol()
        {
            return m_dApproximationTol;
        }

        public double GetTangencyTolRadians()
        {
            return m_dTangencyTolRadians;
        }

        public double GetTangencyTolDegrees()
        {
            return m_dTangencyTolRadians * 180.0 / Math.PI;
        }

        public double GetOffsetDistance()
        {
            return m_dOffsetDistance;
        }

        public void SetOffsetDistance(double dOffsetDistance)
        {
            m_dOffsetDistance = dOffsetDistance;
        }

        /// <summary>
        /// Whether the face's other edge at the end vertex of pEdge (bStart: its start) runs on
        /// in line with the edge's old curve there and does not pass through vNewEnd.
        /// </summary>
        private static bool RunsOnInLine(IwEdge pEdge, IwCurve pOldCurve, bool bStart, IwVector3d vNewEnd)
        {
            IwVertex pVertex = bStart ? pEdge.StartVertex : pEdge.EndVertex;
            Span<IwVector3d> vOld = stackalloc IwVector3d[2];
            Span<IwVector3d> vNext = stackalloc IwVector3d[2];
            pOldCurve.Evaluate(bStart ? pEdge.Interval.Min : pEdge.Interval.Max, 1, true, vOld);
            foreach (IwEdge pNext in pVertex.EnumerateEdges())
            {
                if (pNext == pEdge)
                    continue;
                pNext.Curve.Evaluate(pNext.StartVertex == pVertex ? pNext.Interval.Min : pNext.Interval.Max, 1, true, vNext);
                pNext.ClosestPoint(vNewEnd, out bool bOn, out _, out double dGap);
                if (vOld[1].CrossProduct(vNext[1]).Length() <= 1.0e-6 * vOld[1].Length() * vNext[1].Length() && !(bOn && dGap <= pNext.Tolerance))
                    return true;
            }
            return false;
        }

        public void ReplaceEdgeCurves
    (
    IwEdgeuse pEdgeuse,
    IwCurve p3DCurve,
    IwCurve pUVCurve,
    IwEdgeuse cpOptOrigEdgeuse,
    bool bKeepInLineVertices = false
    )
        {
            IwEdge pEdge = pEdgeuse.Edge;
            var vJoints = new List<double>();
            if (p3DCurve != null)
            {
                IwCurve pOldCurve = pEdgeuse.Edge.Curve;
                Span<IwVector3d> vOldPointAndTangent = stackalloc IwVector3d[2];
                Span<IwVector3d> vCurPointAndTangent = stackalloc IwVector3d[2];
                IwVector3d vOldPoint = new IwVector3d();
                IwVector3d vOldEndPoint = new IwVector3d();
                IwVector3d vNewPoint = new IwVector3d();
                IwVector3d vNewEndPoint = new IwVector3d();
                pOldCurve.EvaluatePoint(pEdge.Interval.Min, out vOldPoint);
                pOldCurve.EvaluatePoint(pEdge.Interval.Max, out vOldEndPoint);
                p3DCurve.EvaluatePoint(p3DCurve.NaturalInterval.Min, out vNewPoint);
                p3DCurve.EvaluatePoint(p3DCurve.NaturalInterval.Max, out vNewEndPoint);
                // Both ends of the new curve lie within edge tolerance of the old ends in the same
                // order, so the old curve is kept and the new 3D and UV curves are unlinked.
                if (vOldPoint.DistanceBetween(vNewPoint) < pEdge.Tolerance
                && vOldEndPoint.DistanceBetween(vNewEndPoint) < pEdge.Tolerance
                )
                {
                    p3DCurve.Unlink();
                    pUVCurve.Unlink();
                    return;
                }
                // Same test with the ends swapped: a new curve that only runs the other way
                // between the same endpoints is also dropped rather than swapped in.
                if (vOldPoint.DistanceBetween(vNewEndPoint) < pEdge.Tolerance
                && vOldEndPoint.DistanceBetween(vNewPoint) < pEdge.Tolerance
                )
                {
                    p3DCurve.Unlink();
                    pUVCurve.Unlink();
                    return;
                }

                //now make sure the parameterizations match
                int iNumReversedCount = 0;
                // Samples run at t = 1/20 .. 19/20, so 19 interior points are checked and both
                // ends, where tangents are least reliable, are skipped.
                int iNumSpotChecks = 20;
                for (int indA = 1; indA < iNumSpotChecks; indA++)
                {
                    double dT = (indA * 1.0) / iNumSpotChecks;
                    pOldCurve.Evaluate(pEdge.Interval.Evaluate(dT), 1, true, vOldPointAndTangent);
                    // When the original edgeuse is given, its point and tangent overwrite the ones
                    // just taken from the old offset curve.
                    if (cpOptOrigEdgeuse != null)
                    {
                        //use the 3D from the original to reduce chance we travelling a self-intersection
                        cpOptOrigEdgeuse.Edge.Curve.Evaluate(
                        cpOptOrigEdgeuse.Edge.Interval.Evaluate(dT),
                        1,
                        true,
                        vOldPointAndTangent
                        );
                    }
                    using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> rvSolutions))
                    {
                        p3DCurve.GlobalPointSolve(
                        p3DCurve.NaturalInterval,
                        IwSolverOperationType.Minimize,
                        vOldPointAndTangent[0],
                        pEdge.Tolerance,
                        null,
                        null,
                        IwSolutionRequestedType.Single,
                        rvSolutions
                        );
                        // If the point solve finds nothing, the midpoint of the new curve's
                        // natural interval is used so the tangent comparison still runs.
                        double dNewParam = p3DCurve.NaturalInterval.Evaluate(0.5);
                        if (rvSolutions.Count > 0)
                        {
                            IwSolution pSolution = rvSolutions[0];
                            dNewParam = pSolution.m_vStart[0];
                        }
                        p3DCurve.Evaluate(dNewParam, 1, true, vCurPointAndTangent);
                        // A negative dot product means the tangents point more than 90 degrees
                        // apart at this sample.
                        if (vOldPointAndTangent[1].Dot(vCurPointAndTangent[1]) < 0.0)
                        {
                            iNumReversedCount++;
                        }
                    }
                }
                // With 20 checks the threshold is 10, so 10 or more reversed samples out of 19
                // flip both curves; the 3D and UV curves are always reversed together so they stay
                // matched.
                if (iNumReversedCount >= (iNumSpotChecks / 2))
                {
                    //reverse new curve's parameterization so it is the same direction as the old one
                    IwExtent1d vInterval = p3DCurve.NaturalInterval;
                    IwExtent1d vTmp = new IwExtent1d();
                    p3DCurve.ReverseParameterization(vInterval, ref vTmp);
                    IwExtent1d vInterval2 = pUVCurve.NaturalInterval;
                    pUVCurve.ReverseParameterization(vInterval2, ref vTmp);
                }
                // An end vertex that the mate of the face's other edge there has already moved
                // (it lies at neither the old nor the new end: the two mates end apart, as on the
                // third face at the end of a blended edge) stays where it is, and the new curves
                // get a straight piece from it; the merge trims the face back to the blend. So does,
                // in a rounded offset, a vertex at the old end whose other edge runs on in line (a
                // blended edge continuing this one along a straight boundary): moved, it would leave
                // that edge. The edge is split where the piece joins (below), so that no edge has a
                // corner.
                foreach (bool bStart in new[] { true, false })
                {
                    IwVertex pEndVertex = bStart ? pEdge.StartVertex : pEdge.EndVertex;
                    double dEnd = bStart ? p3DCurve.NaturalInterval.Min : p3DCurve.NaturalInterval.Max;
                    p3DCurve.EvaluatePoint(dEnd, out IwVector3d vEnd);
                    pUVCurve.EvaluatePoint(dEnd, out IwVector3d vUVEnd);
                    if (pEndVertex.Point.DistanceBetween(vEnd) > pEdge.Tolerance && (pEndVertex.Point.DistanceBetween(bStart ? vOldPoint : vOldEndPoint) > pEdge.Tolerance || (bKeepInLineVertices && RunsOnInLine(pEdge, pOldCurve, bStart, vEnd))))
                    {
                        IwVector2d vUV = pEdgeuse.Face.Surface.DropPoint(pEndVertex.Point).Value;
                        IwVector3d vUVVertex = new IwVector3d(vUV.x, vUV.y, 0.0);
                        var pPiece = IwBSplineCurve.CreateLineSegment(3, bStart ? pEndVertex.Point : vEnd, bStart ? vEnd : pEndVertex.Point);
                        var pUVPiece = IwBSplineCurve.CreateLineSegment(2, bStart ? vUVVertex : vUVEnd, bStart ? vUVEnd : vUVVertex);
                        vJoints.Add(bStart ? pPiece.NaturalInterval.Max : p3DCurve.NaturalInterval.Max);
                        p3DCurve = IwBSplineCurve.CreateByJoining(bStart ? new List<IwBSplineCurve> { pPiece, p3DCurve.GetNURBS(false) } : new List<IwBSplineCurve> { p3DCurve.GetNURBS(false), pPiece });
                        pUVCurve = IwBSplineCurve.CreateByJoining(bStart ? new List<IwBSplineCurve> { pUVPiece, pUVCurve.GetNURBS(false) } : new List<IwBSplineCurve> { pUVCurve.GetNURBS(false), pUVPiece });
                    }
                }

                // The old curve is unlinked only when this edge owns it; if another edge owns it,
                // that edge must be an IwCEdge and this edge is removed from it.
                if (pOldCurve.OwningEdge == pEdge)
                {
                    pOldCurve.Unlink();
                }
                else
                {
                    IwCEdge? pCOwner = pOldCurve.OwningEdge as IwCEdge;
                    IwAssert.NotNull(pCOwner);
                    pCOwner.RemoveEdge(pEdge);

                }
                pEdge.Curve = p3DCurve;
                p3DCurve.OwningEdge = pEdge;
                // The edge interval must follow the new curve, because the vertex moves below
                // evaluate the edgeuse at normalized 0 and 1.
                pEdge.Interval = p3DCurve.NaturalInterval;
            }
            // The UV trim curve is set even when p3DCurve is null, so callers may pass only a new
            // UV curve.
            pEdgeuse.SetUVTrimCurve(pUVCurve, pEdge.Tolerance);
            // Vertices are moved only after the 3D curve and UV trim are both in place; this
            // edgeuse's start vertex and its mate's start vertex take the new end points.
            if (p3DCurve != null)
            {
                IwVertex pVertex = pEdgeuse.Vertexuse.Vertex;
                //move the vertices to the new edge end points
                pEdgeuse.NormalizedEvaluate(0.0, false, out IwVector3d vNewEdgePoint);
                pVertex.Point = vNewEdgePoint;
                pVertex = pEdgeuse.Mate.Vertexuse.Vertex;
                pEdgeuse.NormalizedEvaluate(1.0, false, out vNewEdgePoint);
                pVertex.Point = vNewEdgePoint;
                // A moved vertex that still lies on all its edges (one of them a blended edge of
                // the same face, along which the vertex moved) cuts those edges back to it; the
                // vertex keeps its tolerance.
                foreach (IwVertex pMoved in new[] { pEdgeuse.Vertexuse.Vertex, pVertex })
                {
                    if (pMoved.EnumerateEdges().All(e => { e.ClosestPoint(pMoved.Point, out bool bOn, out _, out double dGap); return bOn && dGap <= e.Tolerance; }))
                    {
                        double dVertexTol = pMoved.Tolerance;
                        pEdge.Brep.UpdateVertexEdgeIntervals(pMoved);
                        pMoved.Tolerance = dVertexTol;
                    }
                }
                var vParts = new List<IwEdge> { pEdge };
                foreach (double dJoint in vJoints)
                {
                    pEdge.Brep.MakeVertexSplitEdge(vParts.Find(e => e != null && e.Interval.ContainsValue(dJoint)), dJoint, out IwEdge pPart1, out IwEdge pPart2, out _);
                    vParts.Add(pPart1);
                    vParts.Add(pPart2);
                }
            }
            return;
        }

        /// <summary>
        /// Intersects the extended surfaces of two neighbouring offset faces and gives both offset
        /// edgeuses the intersection curve; the second edgeuse gets a copy, since one curve can
        /// have only one owning edge.
        /// </summary>
        public void MateEdges
        (
        IwOffsetExecutive cpOffsetExecutive,
        IwEdgeuse pEdgeuse,
        IwEdgeuse pOtherEdgeuse,
        IwEdgeuse pOffsetEdgeuse,
        IwEdgeuse pOtherOffsetEdgeuse
        )

        {

            IwExtent2d vOffsetUVDomain = new IwExtent2d();
            IwExtent2d vOtherOffsetUVDomain = new IwExtent2d();
            IwAssert.NotNull(pOffsetEdgeuse);
            cpOffsetExecutive.GetCreateExtendedSurface(pOffsetEdgeuse.Face.Surface, ref vOffsetUVDomain, out IwSurface? pExtendedSurface);
            IwAssert.NotNull(pOtherOffsetEdgeuse);
            cpOffsetExecutive.GetCreateExtendedSurface(pOtherOffsetEdgeuse.Face.Surface, ref vOtherOffsetUVDomain, out IwSurface? pOtherExtendedSurface);
            // A looser angle than the 2-degree tangency tolerance, so that near-tangent
            // neighbouring surfaces still produce an intersection.
            double dAngleTol = 10.0 * Math.PI / 180.0;  // give it a 10 degree tolerance
            List<IwCurve> voNew3DCurves = new List<IwCurve>();
            List<IwCurve> voNewUVCurves1 = new List<IwCurve>();
            List<IwCurve> voNewUVCurves2 = new List<IwCurve>();
            bool[] continuity = { true, true };
            // A quarter of the brep tolerance keeps intersection error well inside the edge
            // tolerance later used by ReplaceEdgeCurves.
            double distTol = pEdgeuse.Edge.Brep.Tolerance / 4.0;
            pExtendedSurface.GlobalSurfaceIntersect(vOffsetUVDomain, pOtherExtendedSurface, vOtherOffsetUVDomain, continuity, distTol, dAngleTol, voNew3DCurves, voNewUVCurves1, voNewUVCurves2, null, null);

            // now trim back to nice region near edge ( curve solves get screwed up if we go too far out)
            IwCurve? pNew3DCurve = null;
            IwBSplineCurve? pNewUVCurve1 = null;
            IwBSplineCurve? pNewUVCurve2 = null;
            double dSmallestDist = 1.7976931348623158e+307;
            // 99999 marks "no curve chosen"; the test after the loop depends on this value.
            int iBestInt = 99999;
            IwExtent1d vTrimInterval = new IwExtent1d();
            for (int indx = 0; indx < voNew3DCurves.Count; indx++)
            {
                if (voNewUVCurves1[indx] == null)
                {
                    IwAssert.Fails();
                }
                if (voNewUVCurves2[indx] == null)
                {
                    IwAssert.Fails();
                }
                IwBSplineCurve pCurve1 = (IwBSplineCurve)voNewUVCurves1[indx];
                IwAssert.NotNull(pCurve1);
                IwBSplineCurve pCurve2 = (IwBSplineCurve)voNewUVCurves2[indx];
                IwAssert.NotNull(pCurve2);
                IwCurve p3Dcurve = voNew3DCurves[indx];

                // there are some extended surface intersections that are just on the seam that we don't want
                // so here we'll filter them out by trimming to the size of the original cross grain curve
                TrimExtendedEdge(
                cpOffsetExecutive,
                pEdgeuse,
                pOtherEdgeuse,
                pOffsetEdgeuse,
                pOtherOffsetEdgeuse,
                p3Dcurve,
                pCurve1,
                pCurve2,
                out bool bValidCurve,
                out IwExtent1d? cvNewTrimExtent);
                if (bValidCurve && cvNewTrimExtent.HasValue)
                {
                    // With several intersection curves, the one whose trimmed midpoint lies
                    // closest to the midpoint of pEdgeuse.Mate.Mate wins; a single valid curve is
                    // taken without measuring.
                    if (voNew3DCurves.Count > 1)
                    {
                        //project the mid-point of the result curve onto the mate edge and save the edge with the closest value
                        p3Dcurve.EvaluatePoint(cvNewTrimExtent.Value.Evaluate(0.5), out IwVector3d vCrv);
                        pEdgeuse.Mate.Mate.NormalizedEvaluate(0.5, false, out IwVector3d vMate);
                        double dDist = vCrv.DistanceBetween(vMate);
                        if (dDist < dSmallestDist)
                        {
                            iBestInt = indx;
                            dSmallestDist = dDist;
                            vTrimInterval = cvNewTrimExtent.Value;
                        }
                    }
                    else
                    {
                        vTrimInterval = cvNewTrimExtent.Value;
                        iBestInt = 0;
                    }
                }
            }
            if (iBestInt < 99999)
            {
                pNew3DCurve = voNew3DCurves[iBestInt];
                // The chosen curves are taken out of the lists so that what remains holds only the
                // unused intersection results.
                voNew3DCurves.RemoveAt(iBestInt);
                pNewUVCurve1 = (IwBSplineCurve)voNewUVCurves1[iBestInt];
                IwAssert.NotNull(pNewUVCurve1);
                voNewUVCurves1.RemoveAt(iBestInt);
                pNewUVCurve2 = (IwBSplineCurve)voNewUVCurves2[iBestInt];
                IwAssert.NotNull(pNewUVCurve2);
                voNewUVCurves2.RemoveAt(iBestInt);

                // The 3D and both UV curves are trimmed with the same interval, so they must share
                // one parameterization.
                pNew3DCurve.Trim(ref vTrimInterval);
                pNewUVCurve1.Trim(ref vTrimInterval);
                pNewUVCurve2.Trim(ref vTrimInterval);
            }

            if (pNew3DCurve == null)
            {
                IwAssert.Fails();
            }
            // The copy is made after trimming so both offset edges receive the same trimmed
            // geometry.
            pNew3DCurve.Copy(out IwCurve pNew3DCurveCopy);

            ReplaceEdgeCurves(
            pOffsetEdgeuse,
            pNew3DCurve,
            pNewUVCurve1,
            pEdgeuse, !cpOffsetExecutive.ExtendConvexEdgesFlag);
            ReplaceEdgeCurves(
            pOtherOffsetEdgeuse,
            pNew3DCurveCopy,
            pNewUVCurve2,
            pOtherEdgeuse, !cpOffsetExecutive.ExtendConvexEdgesFlag);
        }

        public void SetMakeAnalytics
        (
        bool bMakeAnalytics  // If set to false offsets are non-analytic, i.e. they have a b-spline rep
        )
        {
            m_bMakeAnalytics = bMakeAnalytics;
        }

        /// <summary>
        /// Resets the face's UV domain from its trim curves and replaces its surface with a copy of
        /// the extended surface when the trims reach outside the natural domain.
        /// </summary>
        public void UpdateFaceSurfaceDomain
        (
        IwFace pFace,
        IwSurface pExtendedSurface
        )
        {
            // update offset face's domain
            pFace.CalculateUVDomainFromTrimCurves(out IwExtent2d vNewUVDomain);
            IwExtent2d vUVDom = pFace.Surface.NaturalUVDomain;
            IwVector2d vNewMin = vNewUVDomain.Min;
            IwVector2d vNewMax = vNewUVDomain.Max;
            // Bounds within 1e-10 of the surface's natural domain are snapped onto it, so
            // round-off does not push the domain just outside and force a needless surface
            // replacement.
            double dEpsilon = 1.0e-10;
            if (Math.Abs(vNewMin.x - vUVDom.Min.x) < dEpsilon)
            {
                vNewMin.x = vUVDom.Min.x;
            }
            if (Math.Abs(vNewMin.y - vUVDom.Min.y) < dEpsilon)
            {
                vNewMin.y = vUVDom.Min.y;
            }
            if (Math.Abs(vNewMax.x - vUVDom.Max.x) < dEpsilon)
            {
                vNewMax.x = vUVDom.Max.x;
            }
            if (Math.Abs(vNewMax.y - vUVDom.Max.y) < dEpsilon)
            {
                vNewMax.y = vUVDom.Max.y;
            }

            vNewUVDomain = new IwExtent2d(vNewMin, vNewMax, false);
            pFace.UVDomain = vNewUVDomain;
            // Inside the natural domain the current surface can stay as it is.
            if (vNewUVDomain.IsContainedBy(vUVDom, dEpsilon))
            {
                IwSurface pFaceSrf = pFace.Surface;
            }
            else
            {
                pExtendedSurface.Copy(out IwSurface? pFaceSurfaceClone);
                IwAssert.NotNull(pFaceSurfaceClone);
                // we replace the surface, as the offset region's boundaries
                // are replacing (trimming) the ones encompassing the original
                // surface (edges and vertices)
                pFace.Brep.ReplaceSurface(pFace,
                pFaceSurfaceClone, false, null,
                               /**bUpdateAllFaces:*/false, /**bReverseFaceSurface:*/ true, /**bUpdateLoopUVs:*/ true);
            }
        }

        public virtual void FaceuseOffset
            (
            IwFaceuse pOriginalFaceuse,
            bool bSkipSelfIntersection,
            List<IwSurface> rNewSurfaces,
            IwSSIData rSelfIntersections
            )
        {
            rNewSurfaces.Clear();
            rSelfIntersections.m_v3DCurves.Clear();
            rSelfIntersections.m_vUVCurves1.Clear();
            rSelfIntersections.m_vUVCurves2.Clear();
            rSelfIntersections.m_vCurveTypes.Clear();
            rSelfIntersections.m_vDeviations.Clear();
            // The sign follows the faceuse orientation: an opposite-oriented faceuse offsets the
            // other way, e.g. distance 2.0 becomes -2.0.
            double dOffsetDistance = 1.0;
            if (pOriginalFaceuse.Orientation == IwOrientationType.OppositeOrientation)
            {
                dOffsetDistance = -1.0;
            }
            pOriginalFaceuse.Face.Surface.CreateOffsetSurface(
            dOffsetDistance * m_dOffsetDistance, m_dApproximationTol, rNewSurfaces);
            if (m_bMakeAnalytics)
            {
                for (int indx = 0; indx < rNewSurfaces.Count; indx++)
                {
                    rNewSurfaces[indx].CopyAndAddAnalytics(out IwSurface pSurface);
                    IwOffsetSurface?
                    pAsOffsetSurface = pSurface as IwOffsetSurface;
                    // Extension is turned off on analytic offset surfaces; extended versions are
                    // requested through the offset executive instead.
                    if (!(pAsOffsetSurface is null))
                    {
                        pAsOffsetSurface.SetAllowExtension(false);
                    }
                    rNewSurfaces[indx] = pSurface;
                }
            }
            //Report self-intersection info
            if (rNewSurfaces.Count == 1 && !bSkipSelfIntersection)
            {
                // The surface is intersected with itself over its whole natural domain, with a
                // 20-degree angle bound.
                double dAngleBound = 20.0 * Math.PI / 180.0;
                bool[] continuity = new bool[2];
                IwSurface pNewSurface = rNewSurfaces[0];
                IwExtent2d vUVDomain = pNewSurface.NaturalUVDomain;
                pNewSurface.GlobalSurfaceIntersect(vUVDomain, pNewSurface, vUVDomain, continuity,
                                                       m_dApproximationTol,
                                                       dAngleBound,
                                                       rSelfIntersections.m_v3DCurves,
                                                       rSelfIntersections.m_vUVCurves1,
                                                       rSelfIntersections.m_vUVCurves2,
                                                       rSelfIntersections.m_vCurveTypes,
                                                       rSelfIntersections.m_vDeviations);
            }
        }

        // this function trims an extended location edge in the places where it intersects its mate or orig trim
        public void ExtendTrimEdges
        (
        IwOffsetExecutive cpOffsetExecutive,
        IwEdgeuse pEdgeuse,
        IwEdgeuse pOtherEdgeuse,
        IwEdgeuse pOffsetEdgeuse,
        IwEdgeuse pOtherOffsetEdgeuse)
        {
            // Only the second pooled list is read; the first is checked out and returned unused.
            using var solutions1 = ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> _);
            using var solutions2 = ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> solutions2List);

            // Get the extended trim curve.
            // We get the SHORTEST trim.  In some tests, we saw a locating
            // edge's project being bigger than orig edge's 2d (and less skewed);
            // since we're using a minimum, that is accounted for.
            IwCurve pMinDomainTrim = pEdgeuse.UVTrimCurve;
            IwCurve? pMaxDomainTrim = null;
            bool bFlipped = false;
            IwVector3d vInteriorPoint = new IwVector3d();
            // A lamina edge has no radial mate, so there is no second trim or interior point and
            // pMaxDomainTrim stays null.
            if (!pEdgeuse.Edge.IsLamina())
            {
                IwCurve pMateTrim = pEdgeuse.Radial.UVTrimCurve;
                IwExtent3d? cvBBox = pMinDomainTrim.CalculateBoundingBox(false);
                IwExtent3d? cvMateBBox = pMateTrim.CalculateBoundingBox(false);
                if (!(cvBBox.HasValue && cvMateBBox.HasValue))
                {
                    return;
                }
                var diagonalA = cvBBox.Value.DiagonalVector;
                var diagonalB = cvMateBBox.Value.DiagonalVector;
                var diagonalDomain = Math.Min(diagonalA.x, diagonalA.y);
                // The trim whose bounding box has the smaller short side is taken as the
                // minimum-domain trim; the 1e-10 margin keeps near-equal boxes unflipped. bFlipped
                // records that the roles of the two offset edgeuses are swapped.
                if (Math.Min(diagonalB.x, diagonalB.y) < diagonalDomain - 1E-10)
                {
                    pMaxDomainTrim = pMinDomainTrim;
                    pMinDomainTrim = pMateTrim;
                    bFlipped = true;
                }
                else
                {
                    pMaxDomainTrim = pMateTrim;
                }
                IwExtent1d vEdgeInterval = pMaxDomainTrim.NaturalInterval;
                // The midpoint of the other trim is kept as the reference used later to choose
                // among several candidate curves.
                pMaxDomainTrim.EvaluatePoint(vEdgeInterval.Evaluate(0.5), out vInteriorPoint);
            }


            IwExtent1d vOrigExCurveExtent = pMinDomainTrim.NaturalInterval;
            const int iNum = 10;
            // Despite their names, dAxisMaxI extends the start and dAxisMinI extends the end, each
            // by ten interval lengths: for interval [0,1] the extended curve covers [-10,11].
            double dAxisMaxI = vOrigExCurveExtent.Min - (iNum * vOrigExCurveExtent.Length);
            double dAxisMinI = vOrigExCurveExtent.Max + (iNum * vOrigExCurveExtent.Length);
            IwCurve? pNewOffsetTrim =
            pMinDomainTrim.CreateExtendedCurve(
            dAxisMaxI,
            IwContinuityType.GeometricContinuity1And2,
            /*bAllowQuadraticExtensions*/false)
            .CreateExtendedCurve(dAxisMinI,
            IwContinuityType.GeometricContinuity1And2,
            /*bAllowQuadraticExtensions*/false);
            IwExtent1d vNewOffsetTrimExtent = pNewOffsetTrim.NaturalInterval;
            //remove the extra knots near the ends to keep the knot spacing ok
            IwBSplineCurve? pNewBsplineOffsetTrim = pNewOffsetTrim as IwBSplineCurve;
            // Only B-spline results get knot removal; other curve types are used as they are.
            pNewBsplineOffsetTrim?.RemoveExtraKnots(1.0e-07);

            IwSurface? pOffsetExtendedSurface = null;
            IwExtent2d vOffsetUVDomain = new IwExtent2d();
            IwSurface? pOtherOffsetExtendedSurface = null;
            IwExtent2d vOtherOffsetUVDomain = new IwExtent2d();
            // When flipped, the extended surfaces are swapped too, so pOffsetExtendedSurface
            // always belongs to the face that owns pMinDomainTrim.
            if (!bFlipped)
            {
                cpOffsetExecutive.GetCreateExtendedSurface(pOffsetEdgeuse.Face.Surface,
                ref vOffsetUVDomain, out pOffsetExtendedSurface);
                if (!pEdgeuse.Edge.IsLamina() && pOtherOffsetEdgeuse != null)
                {
                    cpOffsetExecutive.GetCreateExtendedSurface(pOtherOffsetEdgeuse.Face.Surface,
                    ref vOtherOffsetUVDomain, out pOtherOffsetExtendedSurface);
                }
            }
            else
            {
                if (pOffsetEdgeuse != null)
                {
                    cpOffsetExecutive.GetCreateExtendedSurface(pOffsetEdgeuse.Face.Surface,
                    ref vOtherOffsetUVDomain, out pOtherOffsetExtendedSurface);
                }
                if (pOtherOffsetEdgeuse != null)
                {
                    cpOffsetExecutive.GetCreateExtendedSurface(pOtherOffsetEdgeuse.Face.Surface,
                    ref vOffsetUVDomain, out pOffsetExtendedSurface);
                }
            }


            IwExtent1d vTrimAxisI = new IwExtent1d();
            // The extended UV trim is cut back to the piece that contains the original midpoint
            // and stays inside the extended UV domain; beyond that it cannot be lifted.
            IwSurface.FindUVCurveTrimInDomain(pNewOffsetTrim, vNewOffsetTrimExtent,
            vOrigExCurveExtent.Evaluate(0.5), vOffsetUVDomain, ref vTrimAxisI);
            pNewOffsetTrim.Trim(ref vTrimAxisI);
            vNewOffsetTrimExtent = pNewOffsetTrim.NaturalInterval;
            // A third of the edge tolerance leaves room for the further drop and trim steps on the
            // lifted curve.
            pOffsetExtendedSurface.LiftCurve(
            vOffsetUVDomain,
            pNewOffsetTrim,
            vNewOffsetTrimExtent,
            pEdgeuse.Edge.Tolerance / 3.0,
            out _, out IwCurve? p3DNewEdgeCurve, true);

            // sometimes the offseting process creates the "extended mate" edge going all the way accross the
            // surface. This causes trouble because it tends to wrap around and intersect the extended curve accros
            // its own face rather than the mate face. Apparently we can always pick the right one by choosing
            // the one with the closest 3d midpoint
            if (pOtherOffsetExtendedSurface is not null)
            {
                List<IwCurve> voNew3DCurves = new List<IwCurve>();
                IwSurface pNewMateExtendedSurface = pOtherOffsetExtendedSurface;
                IwExtent1d vEdgeCurveExtent = p3DNewEdgeCurve.NaturalInterval;

                pNewMateExtendedSurface.DropAndTrimCurve(vOtherOffsetUVDomain,
                p3DNewEdgeCurve, vEdgeCurveExtent, pOffsetEdgeuse.Edge.Tolerance / 3.0,
                out _, out _, voNew3DCurves);
                int iBestInt = 0;
                // With several pieces, the one closest to the interior point of the other trim
                // wins; clearing the list slot keeps the chosen curve out of the leftovers.
                if (voNew3DCurves.Count != 0)
                {
                    if (voNew3DCurves.Count > 1)
                    {
                        double dSmallestDist = 1.7976931348623158e+307;
                        for (int indx = 0; indx < voNew3DCurves.Count; indx++)
                        {
                            IwCurve pTmpCurve = voNew3DCurves[indx];
                            pTmpCurve.GlobalPointSolve(pTmpCurve.NaturalInterval,
                            IwSolverOperationType.Minimize,
                            vInteriorPoint,
                            1.0e-5,
                            null, null, IwSolutionRequestedType.Single,
                            solutions2List);
                            IwSolution pSolution = solutions2List[0];
                            if (pSolution.m_vStart.m_dSolutionValue < dSmallestDist)
                            {
                                iBestInt = indx;
                                dSmallestDist = pSolution.m_vStart.m_dSolutionValue;
                            }
                        }
                    }
                    pMaxDomainTrim = voNew3DCurves[iBestInt];
                    // When flipped, the dropped curve belongs to the offset edgeuse, so the two
                    // trims are swapped back before they are assigned.
                    if (bFlipped)
                    {
                        pMaxDomainTrim = pNewOffsetTrim;
                        pNewOffsetTrim = voNew3DCurves[iBestInt];
                    }
                    voNew3DCurves[iBestInt] = null;
                }
                else
                {
                    // With no dropped curve, a copy of the existing mate trim is used, so the edge
                    // it belongs to keeps its own curve.
                    pMaxDomainTrim.Copy(out pMaxDomainTrim);
                    if (bFlipped)
                    {
                        IwCurve pTmpCurve = pMaxDomainTrim;
                        pMaxDomainTrim = pNewOffsetTrim;
                        pNewOffsetTrim = pTmpCurve;
                    }
                }
            }
            TrimExtendedEdge(cpOffsetExecutive,
            pEdgeuse,
            pOtherEdgeuse,
            pOffsetEdgeuse,
            pOtherOffsetEdgeuse,
            p3DNewEdgeCurve,
            pNewOffsetTrim, pMaxDomainTrim,
            out bool bValidCurve,
            out IwExtent1d? cvNewTrimExtent);
            if (bValidCurve && cvNewTrimExtent.HasValue)
            {
                // The 3D curve and both trims are trimmed with one interval, which assumes they
                // share a parameterization.
                IwExtent1d vNewTrimExtent = cvNewTrimExtent ?? new IwExtent1d();

                p3DNewEdgeCurve.Trim(ref vNewTrimExtent);
                pNewOffsetTrim.Trim(ref vNewTrimExtent);
                // The clone is taken after trimming so the second edge gets the same trimmed
                // geometry with its own curve object.
                p3DNewEdgeCurve.Copy(out IwCurve p3DNewEdgeCurveCopy);
                IwBSplineCurve pNew3DEdgeCurveClone = (IwBSplineCurve)p3DNewEdgeCurveCopy;

                // No original edgeuse is passed, so the direction check compares against the old
                // offset curve itself.
                ReplaceEdgeCurves(
                pOffsetEdgeuse, p3DNewEdgeCurve, pNewOffsetTrim, /*cpOptOrigEdgeuse:*/ null);
                if (pOtherOffsetEdgeuse != null)
                {
                    if (pMaxDomainTrim == null)
                    {
                        IwAssert.Fails();
                    }
                    pMaxDomainTrim.Trim(ref vNewTrimExtent);

                    ReplaceEdgeCurves(
                    pOtherOffsetEdgeuse, pNew3DEdgeCurveClone, pMaxDomainTrim, null);
                }
            }
            else
            {
                IwAssert.Fails();
            }
        }

        // return true if the sampled points on the offset extended curve are an unacceptable distance from the mate and curves
        public bool HaveTangentGaps
        (
        int lNumSamples, // if there are gaps between the trim region and the extended trim curves, return true
        IwEdgeuse cpOffsetEdgeuse,
        IwEdgeuse cpOtherOffsetEdgeuse
        )
        {
            IwEdge pEdge = cpOffsetEdgeuse.Edge;
            double dTol = pEdge.Tolerance;
            for (int indx = 0; indx < (lNumSamples + 1); indx++)
            {
                double dParam = indx * 1.0 / (lNumSamples * 1.0);
                cpOtherOffsetEdgeuse.NormalizedEvaluate(dParam, false, out IwVector3d vMid0);
                pEdge.ClosestPoint(
                vMid0,
                out bool bClosestPointIsEndPoint,
                out _, out double dDistance);
                // A sample counts as a gap only when its closest point on this edge is an end
                // point and lies farther away than the edge tolerance.
                if (bClosestPointIsEndPoint && dDistance > dTol)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Geometry creation for a local operation: offset surfaces are given in advance for each face
    /// instead of being computed.
    /// </summary>
    public class IwLocalOperationGeometryCreation : IwOffsetGeometryCreation
    {
        private List<IwFace> m_vFaces = new List<IwFace>();
        private List<IwSurface> m_vSurfaces = new List<IwSurface>();

        /// <summary>
        /// rFaces and rSurfaces are matched by index, so they must have the same length and order.
        /// </summary>
        public IwLocalOperationGeometryCreation(double dOffsetDistance, double dApproximationTol, List<IwFace> rFaces, List<IwSurface> rSurfaces)
        : base(dOffsetDistance, dApproximationTol)
        {
            // Analytics are off, so the given surfaces are handed back unchanged unless a caller
            // turns analytics on again.
            m_bMakeAnalytics = false;
            m_vFaces.AddRange(rFaces);
            m_vSurfaces.AddRange(rSurfaces);
        }

        public override void FaceuseOffset
        (
        // returns the offset surface in the list of offset surfaces that correspond to this face (in the rOffsets list from IwGeometryCreation) ; if
        // input bSkipSelfIntersection is set to false, the function also returns the curves or points of selfintersection on the face.
        IwFaceuse pOriginalFaceuse,
        bool bSkipSelfIntersection, // if true, we skip selfintersection curves/points calculations
        List<IwSurface> rNewSurfaces,
        IwSSIData rSelfIntersections
        )
        {


            rNewSurfaces.Clear();
            rSelfIntersections.m_v3DCurves.Clear();
            rSelfIntersections.m_vUVCurves1.Clear();
            rSelfIntersections.m_vUVCurves2.Clear();
            rSelfIntersections.m_vCurveTypes.Clear();
            rSelfIntersections.m_vDeviations.Clear();
            IwFace pFace = pOriginalFaceuse.Face;
            IwSurface pSurface = pFace.Surface;
            // The face must be in the list given to the constructor; otherwise IndexOf returns -1
            // and the lookup throws.
            int iFaceIndex = m_vFaces.IndexOf(pFace);
            rNewSurfaces.Add(m_vSurfaces[iFaceIndex]);
            // No self-intersection data is computed here, whatever bSkipSelfIntersection is; the
            // lists are only cleared.
            if (m_bMakeAnalytics)
            {
                for (int indx = 0; indx < rNewSurfaces.Count; indx++)
                {
                    rNewSurfaces[indx].CopyAndAddAnalytics(out IwSurface pNewSurface);
                    IwOffsetSurface?
                    pNewAsOffsetSurface = pNewSurface as IwOffsetSurface;
                    if (!(pNewAsOffsetSurface is null))
                    {
                        pNewAsOffsetSurface.SetAllowExtension(false);
                    }
                    rNewSurfaces[indx] = pNewSurface;
                }
            }
        }
    }
}
