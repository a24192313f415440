/*
 * Cuts a brep with trim curves, converts its geometry to plain B-splines, and adjusts edge
 * intervals and vertex tolerances so that the geometry matches the topology. TrimSurfaces merges
 * the curves onto each distinct surface as marked edges. It then uses a reference point to choose
 * faces and deletes either that region or everything else. TurnToNURBS replaces every surface and
 * curve whose exact type is not the B-spline class, and TurnToNURBSAndSubdivide builds on it by
 * raising degrees and inserting knots. UpdateVertexEdgeIntervals and my_check_edge_geometry shrink
 * or check edge ends against their vertices.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using DoubleCompare = OblaVio.MathUtilities.DoubleCompare;
using MathUtilities = OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrep : IwAObject
    {
        /// <summary>
        /// cr3DTrimCurves and crSurfaces are parallel lists: curve j is trimmed onto surface j, so
        /// cr3DTrimCurves must have at least as many entries as crSurfaces.
        /// </summary>
        public void TrimSurfaces(
                    List<IwCurve> cr3DTrimCurves,
                    List<IwSurface> crSurfaces,
                    IwVector3d crReferencePoint,
                    IwTrimType eTrimType)
        {


            EditingEnabled = true;
            List<IwSurface> apUniqueSurfaces = new List<IwSurface>();
            using var solutionsCheckout = ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> apSolutions, null);
            // Deduplicate the surfaces so that each one gets a single merge call with all of its
            // curves, rather than one call per curve.
            for (int i = 0; i < crSurfaces.Count; i++)
            {
                IwSurface pSrf = crSurfaces[i];
                if (!apUniqueSurfaces.Contains(pSrf))
                {
                    apUniqueSurfaces.Add(pSrf);
                }
            }

            // Create new splits on existing surfaces in the body
            EditingEnabled = true;
            for (int i = 0; i < apUniqueSurfaces.Count; i++)
            {
                List<IwCurve> apCurves = new List<IwCurve>();

                IwSurface pSrf = apUniqueSurfaces[i];

                // Find all the curves for a specific surface as there may be many
                // curves for the same surface

                for (int j = 0; j < crSurfaces.Count; j++)
                {
                    // For example, with surfaces [A, B, A] and curves [c0, c1, c2], surface A
                    // collects c0 and c2, and B collects c1.
                    if (crSurfaces[j] == pSrf)
                    {
                        apCurves.Add(cr3DTrimCurves[j]);
                    }
                }

                // Create the new trim edges on the brep
                List<IwFace> apFaces = new List<IwFace>();
                List<IwEdge> apEdges = new List<IwEdge>();
                MergeCurvesOnSurface(pSrf, Tolerance, apCurves,null,apFaces,apEdges);

                for (int i2 = 0; i2 < apEdges.Count; i2++)
                {
                    // Marking the new edges lets later topology steps tell the fresh trim
                    // boundaries apart from the existing edges.
                    apEdges[i2].Mark();
                }
            }

            EditingEnabled = false;

            // If Splitting then done, no need to remove brep pieces            
            if (eTrimType == IwTrimType.Split) return;

            // Trimming and deleting the point is needed to be done from here on

            // Get the Region to Deelte
            IwTopologySolver.BrepPointSolve(this, crReferencePoint, IwSolverOperationType.Minimize, IwSolutionRequestedType.Single, Tolerance, 1.7976931348623158e+307, null, apSolutions);

            // Exactly one nearest topology object is expected; any other count is treated as a
            // hard failure.
            if (apSolutions.Count != 1)
                IwAssert.Fails();

            IwSolution pRegionToDelete = apSolutions[0];

            IwFace pFaceToRemove = null;
            // The solution's variable count gives the dimension of the nearest object: 0 is a
            // vertex, 1 is an edge and 2 is a face. For a vertex or edge, the first adjacent face
            // is taken.
            switch (pRegionToDelete.m_lNumVariables)
            {
                case 0:
                    pFaceToRemove = ((IwVertex)pRegionToDelete.m_apObjects[0]).EnumerateFaces().FirstOrDefault();
                    break;
                case 1:
                    pFaceToRemove = ((IwEdge)pRegionToDelete.m_apObjects[0]).EnumerateFaces().FirstOrDefault();
                    break;
                case 2:
                    pFaceToRemove = (IwFace)pRegionToDelete.m_apObjects[0];
                    break;
            }

            // Any other variable count, or a vertex or edge with no faces, leaves this null.
            if (pFaceToRemove == null)
                IwAssert.Fails();


            EditingEnabled = true;
            // gather all face to delete
            IwTopologyTraverser pTraverser = new IwTopologyTraverser();
            List<IwFace> apFacesToDelete = new List<IwFace>();

            // The faces collected from the picked face form the region that the trim mode works
            // on.
            pTraverser.CollectFaces(pFaceToRemove, apFacesToDelete);

            // full trim remove specified face and edge and vertex then mate face and mate edge and mate vertex
            // partial trim remove non-specified faces and edge and vertex then mate face and mate edge and mate vertex
            // no errors should be reported for unmated wire edges
            if (eTrimType == IwTrimType.Trim)
            {
                // Trim keeps the collected region and deletes every other face, so the complement
                // is built by filtering all faces of the brep.
                List<IwFace> apFacesToDeleteLocal = new List<IwFace>();
                List<IwFace> apAllFaces = new List<IwFace>();

                GetFaces(apAllFaces);

                for (int i = 0; i < apAllFaces.Count; i++)
                {
                    IwFace pFace = apAllFaces[i];
                    if (!apFacesToDelete.Contains(pFace))
                        apFacesToDeleteLocal.Add(pFace);
                }

                DeleteFacesAndSurroundingWireEdgesVertices(apFacesToDeleteLocal, false, true);
            }
            else if( eTrimType == IwTrimType.DeletePoint)
            {
                // for point deletion the specified faces are deleted
                DeleteFacesAndSurroundingWireEdgesVertices(apFacesToDelete, false, true);
            }

            // Any trim type other than Split, Trim or DeletePoint reaches this point after the
            // merge without deleting any faces.
            EditingEnabled = false;
        }

        /// <summary>
        /// Returns false as soon as one conversion yields null. Replacements made before that point
        /// stay in place, so the brep can be left partly converted.
        /// </summary>
        public bool TurnToNURBS()
        {
            // Several faces can share one surface that is owned by another face. This set makes
            // sure each owning face is converted once and is the one whose surface gets replaced.
            var apSurfaceParents = new HashSet<IwFace>();

            foreach (var pFace in EnumerateFaces())
            {
                IwFace pSurfaceParent = pFace;
                var pSurface = pFace.Surface;

                if (pSurface.OwningFace != pFace)
                {
                    if (!apSurfaceParents.Add(pSurface.OwningFace)) continue;
                    pSurfaceParent = pSurface.OwningFace;
                }

                // The exact type is compared, so subclasses of IwBSplineSurface are not skipped.
                // They are copied into a plain IwBSplineSurface, and other surfaces go through
                // their spline representation.
                if (pSurface.GetType() == typeof(IwBSplineSurface)) continue;
                var pNURBSSurface = (pSurface as IwBSplineSurface != null) ? new IwBSplineSurface(pSurface as IwBSplineSurface)
                    : pSurface.GetSplineRepresentation();

                if (pNURBSSurface == null) return false;

                // Notifications are copied before the replacement, while the old surface is still
                // attached.
                pSurface.CopyNotification(pNURBSSurface);

                using var editScoper = new IwAObject.EditScoper(pSurfaceParent, false);
                // The edit scope is held for the replace call and disposed at the end of this loop
                // iteration.
                ReplaceSurface(pSurfaceParent, pNURBSSurface, false, null, false, true, true);
            }


            // Edges follow the same owner rule as faces: a curve shared by several edges is
            // converted once, through its owning edge.
            var apCurveParents = new HashSet<IwEdge>();
            foreach (var pEdge in EnumerateEdges())
            {
                var pCurve = pEdge.Curve;
                var pCurveParent = pEdge;

                if (pCurve.OwningEdge != pEdge)
                {
                    if (!apCurveParents.Add(pCurve.OwningEdge)) continue;
                    pCurveParent = pCurve.OwningEdge;
                }

                if (pCurve.GetType() == typeof(IwBSplineCurve)) continue;
                var pNURBSCurve = (pCurve as IwBSplineCurve != null) ? new IwBSplineCurve(pCurve as IwBSplineCurve) : pCurve.GetNURBS(false);

                if (pNURBSCurve == null) return false;

                pCurve.CopyNotification(pNURBSCurve);

                using var editScoper = new IwAObject.EditScoper(pCurveParent, false);
                // Ownership moves in this order: the old curve is detached, the new curve is tied
                // to the owner, and then it is installed.
                pCurve.OwningEdge = null;
                pNURBSCurve.OwningEdge = pCurveParent;
                pCurveParent.Curve = pNURBSCurve;
                // A composite edge shares its curve with its child edges, so each child edge is
                // pointed at the new curve too.
                if (pCurveParent is IwCEdge pCEdge)
                {
                    foreach (var pE in pCEdge.EnumerateEdges())
                    {
                        pE.Curve = pNURBSCurve;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Calls TurnToNURBS and returns early if it fails, so the casts below can assume every
        /// curve is already a plain B-spline.
        /// </summary>
        public void TurnToNURBSAndSubdivide(int lDegree, double dKnotSpacing)
        {
            if (!TurnToNURBS()) return;
            // Capacity 256 only presizes the lists and places no limit on their size.
            var pCurves = new List<IwCurve>(256);
            var pSurfaces = new List<IwSurface>(256);
            GetCurves(pCurves);
            for (var i = 0; i < pCurves.Count; i++)
            {
                var pBSCurve = (IwBSplineCurve)pCurves[i];
                IwAssert.NotNull(pBSCurve);

                if (pBSCurve.Degree < lDegree)
                {
                    pBSCurve.DegreeElevate(lDegree);
                }

                // Curves get knots at one tenth of the given spacing, while surfaces below use the
                // full spacing. For example, a spacing of 5.0 gives curve knots about 0.5 apart.
                pBSCurve.InsertKnotsByDistance(dKnotSpacing / 10);
            }
            GetSurfaces(pSurfaces);
            for (var i = 0; i < pSurfaces.Count; i++)
            {
                // Surfaces are not cast. They are fetched through their spline representation and
                // raised in degree separately in U and V.
                var pBSSrf = pSurfaces[i].GetSplineRepresentation();
                IwAssert.NotNull(pBSSrf);


                if (pBSSrf.GetDegree(IwSrfParamType.UDirection) < lDegree)
                {
                    pBSSrf.DegreeElevate(IwSrfParamType.UDirection, lDegree);
                }

                if (pBSSrf.GetDegree(IwSrfParamType.VDirection) < lDegree)
                {
                    pBSSrf.DegreeElevate(IwSrfParamType.VDirection, lDegree);
                }

                pBSSrf.InsertKnotsByDistance(IwSrfParamType.UDirection, dKnotSpacing);
                pBSSrf.InsertKnotsByDistance(IwSrfParamType.VDirection, dKnotSpacing);
            }
        }

        /// <summary>
        /// For each edge at the vertex, moves the interval end that touches the vertex to the curve
        /// parameter nearest the vertex point, but only when that brings the curve closer. The
        /// vertex tolerance is then reset from the remaining gaps.
        /// </summary>
        public void UpdateVertexEdgeIntervals(IwVertex pVertex)
        {
            // Holds the largest gap or UV trim error seen; it starts at zero, so a vertex with no
            // edges ends with tolerance 0.
            var dLargestDistance = 0.0;
            foreach (var pEdge in pVertex.EnumerateEdges())
            {
                var pCurve = pEdge.Curve;

                IwVector3d oPoint;

                var dEdgeDistance = 0.0;
                var bModified = false;
                var dEvalPoint = 0.0;
                var dParam = 0.0;
                // A closed edge whose start and end are both this vertex is handled only by this
                // start branch, because the end check is in an else.
                if (pEdge.StartVertex == pVertex)
                {
                    dEvalPoint = pEdge.Interval.Min;

                    pCurve.EvaluatePoint(dEvalPoint, out oPoint);
                    dEdgeDistance = oPoint.DistanceBetween(pVertex.Point);
                    var bLowerLimit = false;

                    // The current interval end is passed as the starting guess for projecting the
                    // vertex point onto the curve. dParam receives the projected parameter.
                    pCurve.DropPoint(pCurve.NaturalInterval,
                                                pVertex.Point,
                                                null,
                                                pVertex.Tolerance,
                                                dEvalPoint,
                                                out bLowerLimit,
                                                out dParam,
                                                out var dParamTol);

                    var dNewTolerance = pCurve.CalculateParamTolerance(dParam, pVertex.Tolerance);
                    // The interval changes only if the distance reported by the projection is
                    // smaller than the current gap at the interval end.
                    if (dParamTol < dEdgeDistance)
                    {
                        // The new start must stay below the interval end by more than the
                        // parameter tolerance, so the edge cannot collapse or invert.
                        if (DoubleCompare.Less(dParam, pEdge.Interval.Max, dNewTolerance))
                        {
                            using var editScoper = new IwAObject.EditScoper(pEdge, false);

                            bModified = true;
                            var NewInterval = new IwExtent1d(dParam, pEdge.Interval.Max);
                            pEdge.Interval = NewInterval;
                            dEdgeDistance = dParamTol;
                        }
                    }
                }
                else if (pEdge.EndVertex == pVertex)
                {
                    var dCurveParam = pEdge.Interval.Max;
                    pCurve.EvaluatePoint(dCurveParam, out oPoint);
                    dEdgeDistance = oPoint.DistanceBetween(pVertex.Point);
                    pCurve.DropPoint(pCurve.NaturalInterval,
                                                pVertex.Point,
                                                null,
                                                pVertex.Tolerance,
                                                dCurveParam,
                                                out var bLowerLimit,
                                                out dParam,
                                                out var dParamTol);

                    var dNewParamTolerance = pCurve.CalculateParamTolerance(dParam, pVertex.Tolerance);
                    if (dParamTol < dEdgeDistance)
                    {
                        // This mirrors the start case: the new end must stay above the interval
                        // start by more than the parameter tolerance.
                        if (DoubleCompare.Greater(dParam, pEdge.Interval.Min, dNewParamTolerance))
                        {
                            using var editScoper = new IwAObject.EditScoper(pEdge, false);

                            bModified = true;
                            var NewInterval = new IwExtent1d(pEdge.Interval.Min, dParam);
                            pEdge.Interval = NewInterval;
                            dEdgeDistance = dParamTol;
                        }
                    }
                }

                // Changing the interval makes the existing UV trim curves stale. Only edgeuses
                // that already have one get it rebuilt, and each rebuild error counts toward the
                // tolerance.
                if (bModified)
                {
                    foreach (var edgeuse in pEdge.EnumerateEdgeuses())
                    {
                        var pTrimCurve = edgeuse.UVTrimCurve;
                        if (pTrimCurve != null)
                        {
                            edgeuse.CreateUVTrimCurve(out var dTrimError, out pTrimCurve);
                            edgeuse.SetUVTrimCurve(pTrimCurve, dTrimError);
                            dLargestDistance = System.Math.Max(dLargestDistance, dTrimError);
                        }
                    }
                }

                dLargestDistance = System.Math.Max(dLargestDistance, dEdgeDistance);
            }

            // The tolerance is doubled as a margin. For example, edge gaps of 0.001 and 0.003 with
            // a trim error of 0.002 give 0.003 × 2 = 0.006.
            pVertex.Tolerance = dLargestDistance * 2.0;
        }

        /// <summary>
        /// Checks that the curve ends at the edge's interval bounds lie within tolerance of their
        /// vertices and that the interval fits inside the curve's natural interval. Gaps are only
        /// reported as messages, while an unowned curve or an out-of-range interval fails hard.
        /// </summary>
        public void my_check_edge_geometry(IwEdge pE)
            {
                var pEdgeuse = pE.PrimaryEdgeuse;
                // An edgeuse with the same orientation is used, so that its vertex is the one
                // sitting at the interval minimum.
                if (pEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
                {
                    pEdgeuse = pEdgeuse.Mate;
                }


                var pVertex0 = pEdgeuse.Vertexuse.Vertex;
                var pVertex1 = pE.GetOtherVertex(pVertex0);
                var pCurve = pE.Curve;

                if (pCurve.OwningEdge == null)
                {
                    IwAssert.Fails();
                }

                IwVector3d vPoint0 = default;
                IwVector3d vPoint1 = default;
                pCurve.EvaluatePoint(pE.Interval.Min, out vPoint0);
                pCurve.EvaluatePoint(pE.Interval.Max, out vPoint1);

                // Vertex 0 is compared with the point at the interval minimum, and vertex 1 with
                // the point at the interval maximum.
                if (vPoint0.DistanceBetween(pVertex0.Point) > pVertex0.Tolerance)
                {
                    IwAssert.Message("Big Gap Found");
                }
                if (vPoint1.DistanceBetween(pVertex1.Point) > pVertex1.Tolerance)
                {
                    IwAssert.Message("Big Gap Found");
                }

                if (!pE.Interval.IsContainedBy(pCurve.NaturalInterval))
                {
                    IwAssert.Fails();
                }
            }
    }
}
