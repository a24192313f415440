/*
 * Models a trimmed boundary-representation face: a surface, a UV domain within it, a tolerance and
 * two mated faceuses whose loopuses hold the trim loops. Most queries start at the upward faceuse
 * in m_pFU, which is asserted to be SameOrientation, and walk down through loopuses and edgeuses
 * to edges and vertices. Trim-aware work goes through CurveOnClassify or the Global* wrappers;
 * their FaceTrimCacheScoper lets the surface reach the face's lazily built trim cache, and
 * PreEditNotification drops that cache before edits. ReadFields reads in WriteFields' order, and
 * OnInitReferences must follow it to relink the faceuses and their mates.
 */
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.QColor;
using OblaVio.SurfaceAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwFace : IwTopology, IIntrusiveListNode<IwFace, IwBrep>
    {
        /// <summary>
        /// Reference setter that ReadFields hands to the reader for the first faceuse reference;
        /// the as cast stores null when the resolved object is not an IwFaceuse.
        /// </summary>
        private static Action<IwObject, IwObject> _setFU = (face, obj) => ((IwFace)face).m_pFU = obj as IwFaceuse;

        /// <summary>
        /// Setter for the second faceuse reference; the value waits in _tmpMateFaceuse until
        /// OnInitReferences makes it the mate of m_pFU and clears the field.
        /// </summary>
        private static Action<IwObject, IwObject> _setTmpMateFaceuse =
            (face, obj) => ((IwFace)face)._tmpMateFaceuse = obj as IwFaceuse;

        /// <summary>
        /// Setter for the surface reference, the third reference ReadFields reads; OnInitReferences
        /// later makes this face the surface's owner if the surface has no owner.
        /// </summary>
        private static Action<IwObject, IwObject> _setSurface = (face, obj) => ((IwFace)face).m_pSurface = obj as IwSurface;
        /// <summary>
        /// Intrusive list membership: the list that holds the face and its neighbours in that list,
        /// released by IntrusiveListExtensions.Dispose when the face is disposed.
        /// </summary>
        public IntrusiveList<IwFace, IwBrep> List { get; set; }

        public IwFace NextListNode { get; set; }

        public IwFace PreviousListNode { get; set; }
        
        #region privatefields

        /// <summary>
        /// Upward faceuse. UpwardFaceuse asserts that it is non-null and SameOrientation.
        /// FlipFaceOrientation and SwapUV replace it with its mate and exchange the two
        /// orientations, so that rule still holds afterwards.
        /// </summary>
        internal IwFaceuse m_pFU;

        /// <summary>
        /// Set through SetIsNaturallyTrimmed. When true, TessellateUVIsoCurve and
        /// DrawIsoParametericCurve run iso curves across the whole UV domain instead of classifying
        /// them against the trim loops.
        /// </summary>
        internal bool m_bNaturalTrimming;

        internal IwSurface m_pSurface;
        /// <summary>
        /// Part of the surface parameter space that the face occupies; bounding boxes, hatch lines,
        /// point classification and every Global* solve are limited to it.
        /// </summary>
        internal IwExtent2d m_vUVDomain;
        /// <summary>
        /// Face tolerance. Bounding boxes are padded by it when requested, and many classification
        /// steps use it as the singularity and solver tolerance.
        /// </summary>
        internal double m_dTol;
        /// <summary>
        /// Holds a value only between ReadFields and OnInitReferences.
        /// </summary>
        private IwFaceuse _tmpMateFaceuse;


        /// <summary>
        /// Created on the first GetTrimCache call and reused after that; ClearTrimCache empties the
        /// cache but keeps this holder.
        /// </summary>
        private ICacheHolder<IwTrimSrfCacheRef> _trimCacheHolder;
        #endregion
        
        public IwFace() : base()
        {
        }

        /// <summary>
        /// Releases the surface only when this face owns it, so a surface owned elsewhere stays
        /// linked. The face then leaves its intrusive list before the base teardown runs.
        /// </summary>
        public override void Dispose()
        {
            // A second Dispose call does nothing.
            if (IsDisposed) return;

            if (m_pSurface != null && m_pSurface.OwningFace == (IwTopology) this) m_pSurface.Unlink();
            m_pSurface = null;
            m_pFU = null;
            IntrusiveListExtensions.Dispose<IwFace, IwBrep>(this);
            base.Dispose();
        }

        /// <summary>
        /// Builds iso curves for display. Both outputs are cleared. lNumU evenly spaced U values
        /// are placed strictly inside the domain found from the trim curves; when bDisplayKnots is
        /// set and the surface has more than two U knots, the knots are used instead. Each value
        /// gives a constant-U segment across the surface's natural V range, passed to
        /// ExtractUVCurves, and only non-degenerate results are kept. V is handled the same way.
        /// The method also refreshes the natural-trimming flag and may replace UVDomain, so it
        /// changes face state.
        /// </summary>
        public void
            BuildUVCurveGrid(int lNumU, int lNumV, bool bDisplayKnots, List<IwBSplineCurve> rUCurves, List<IwBSplineCurve> rVCurves)
        {
            rUCurves.Clear();
            rVCurves.Clear();

            var lIsoValueArray = new List<double>();
            var adIsoValue = new List<double>(); //distinct knot vector entries
            var alInterval = new List<int>();
            var pCurvesResult = new List<IwBSplineCurve>();

            IwFace pFace = this;
            // CalculateUVDomainFromTrimCurves rebuilds the trim curves first, so this call also
            // refreshes them.
            pFace.CalculateUVDomainFromTrimCurves(out var vNaturalUVDomain);
            IwExtent2d newUVDomain = pFace.Surface.NaturalUVDomain;
            IwExtent2d temp;
            temp = default;
            //Check for naturaltrimming
            pFace.FindIfNaturallyTrimmed(out temp, out var bNaturalTrimming);
            pFace.SetIsNaturallyTrimmed(bNaturalTrimming);
            if (bNaturalTrimming) pFace.UVDomain = temp;

            // Dividing by lNumU + 1 keeps the values off the domain ends. A U range of [0, 1] with
            // lNumU = 3 gives a step of 0.25 and the values 0.25, 0.5 and 0.75.
            double dIsoIncU = vNaturalUVDomain.Max.x - vNaturalUVDomain.Min.x;
            dIsoIncU /= lNumU + 1;

            lIsoValueArray.Clear();
            double dIsoValueU;
            for (int i = 0; i < lNumU; i++)
            {
                dIsoValueU = vNaturalUVDomain.Min.x + (i + 1) * dIsoIncU;
                lIsoValueArray.Add(dIsoValueU);
            }

            if (bDisplayKnots)
            {
                pFace.Surface.GetKnots(IwSrfParamType.UDirection, adIsoValue);
                // A knot list with only two entries adds nothing beyond the domain ends, so the
                // evenly spaced values are kept.
                if (adIsoValue.Count > 2)
                {
                    lIsoValueArray.Clear();
                    lIsoValueArray.AddRange(adIsoValue);
                }
            }

            IwVector2d sUVStart, sUVEnd;

            // Each segment spans the surface's natural V range, not the trimmed one. Results are
            // read from pCurvesResult after each extraction.
            for (int i = 0; i < lIsoValueArray.Count; i++)
            {
                double dIsoValue = lIsoValueArray[i];
                sUVStart = new IwVector2d(dIsoValue, newUVDomain.Min.y);
                sUVEnd = new IwVector2d(dIsoValue, newUVDomain.Max.y);
                pFace.ExtractUVCurves(pFace.Surface, sUVStart, sUVEnd, 0.00, 0.00, alInterval,
                    null, pCurvesResult);
                for (int j = 0; j < pCurvesResult.Count; j++)
                {
                    IwBSplineCurve pNewCurve = pCurvesResult[j];
                    if (!pNewCurve.IsDegenerate())
                        rUCurves.Add(pNewCurve);
                }
            }

            // V values are built the same way: a V range of [2, 5] with lNumV = 2 gives a step of
            // 1 and the values 3 and 4.
            double dIsoIncV = vNaturalUVDomain.Max.y - vNaturalUVDomain.Min.y;
            dIsoIncV /= lNumV + 1;
            lIsoValueArray.Clear();
            for (int i = 0; i < lNumV; i++)
            {
                double dIsoValueV = vNaturalUVDomain.Min.y + (i + 1) * dIsoIncV;
                lIsoValueArray.Add(dIsoValueV);
            }

            if (bDisplayKnots)
            {
                pFace.Surface.GetKnots(IwSrfParamType.VDirection, adIsoValue);
                if (adIsoValue.Count > 2)
                {
                    lIsoValueArray.Clear();
                    lIsoValueArray.AddRange(adIsoValue);
                }
            }

            for (int i = 0; i < lIsoValueArray.Count; i++)
            {
                double dIsoValue = lIsoValueArray[i];
                sUVStart = new IwVector2d(newUVDomain.Min.x, dIsoValue);
                sUVEnd = new IwVector2d(newUVDomain.Max.x, dIsoValue);
                pFace.ExtractUVCurves(pFace.Surface, sUVStart, sUVEnd, 0.00, 0.00, alInterval,
                    null, pCurvesResult);
                for (int j = 0; j < pCurvesResult.Count; j++)
                {
                    IwBSplineCurve pNewCurve = pCurvesResult[j];
                    if (!pNewCurve.IsDegenerate())
                        rVCurves.Add(pNewCurve);
                }
            }
        }

        /// <summary>
        /// Shorthand that asks for a loose box and allows the vertex-and-edge path for ruled
        /// surfaces.
        /// </summary>
        public IwExtent3d? CalculateBoundingBox(bool withTolerance = true)
        {
            return CalculateBoundingBox(false, true, withTolerance);
        }

        #region BoundingBox

        /// <summary>
        /// Bounds the face in 3D. When either surface direction has degree 1, the box is the union
        /// of the vertex points and the edge boxes, and null is returned if
        /// bComputeEdgesAndVertices is false. Any other surface uses the surface box over UVDomain.
        /// The result is padded by Tolerance when withTolerance is set, else by zero.
        /// </summary>
        public IwExtent3d? CalculateBoundingBox(bool tightBBox, bool bComputeEdgesAndVertices, bool withTolerance)
        {
            var pSurface = Surface;

            int lUDegree = pSurface.GetDegree(IwSrfParamType.UDirection);
            int lVDegree = pSurface.GetDegree(IwSrfParamType.VDirection);

            IwExtent3dBuilder extentBuilder = new IwExtent3dBuilder();

            if (lUDegree == 1 || lVDegree == 1)
            {
                //Ruled surface bounding box is only box of vertices and edges
                if (!bComputeEdgesAndVertices) return null;
                foreach(IwVertex vertex in EnumerateVertices())
                {
                    IwVector3d point = vertex.Point;
                    extentBuilder.AddPoint(in point);
                }

                foreach(var edge in EnumerateEdges())
                {
                    var edgeExtent = edge.CalculateBoundingBox(tightBBox, false);
                    extentBuilder.AddExtent(in edgeExtent);
                }
            }
            else
            {
                // For a tight box, the trim cache scoper is active while the surface box is
                // computed. A using statement over a null expression is legal in C# and disposes
                // nothing.
                using(tightBBox ? new FaceTrimCacheScoper(this): null)
                {
                    var surfaceExtent = pSurface.CalculateBoundingBox(UVDomain, tightBBox);
                    extentBuilder.AddExtent(in surfaceExtent);
                }
                
            }

            return extentBuilder.ToExtent(withTolerance ? Tolerance : 0);
        }

        /// <summary>
        /// Takes the basis derived from the surface and UV domain, then delegates to the overload
        /// that accepts an explicit basis.
        /// </summary>
        public IwPseudoBox? CalculatePseudoBox(bool tightBBox, bool computeEdgesAndVertices, bool withTolerance)
        {
            bool computeTightBBox = tightBBox;
            bool computeEdgesAndVerticesW = computeEdgesAndVertices;
            bool withToleranceW = withTolerance;
            var basis = GetPseudoBoxBasis();
            return CalculatePseudoBox(computeTightBBox, computeEdgesAndVerticesW, withToleranceW, in basis);
        }

        /// <summary>
        /// Same branching as CalculateBoundingBox, but everything is collected in the given basis.
        /// Degree 1 in either direction uses the vertices and edge boxes and returns null without
        /// computeEdgesAndVertices. Any other surface uses its own pseudo box over UVDomain, inside
        /// the trim cache scoper when tightBBox is set.
        /// </summary>
        public IwPseudoBox? CalculatePseudoBox(bool tightBBox, bool computeEdgesAndVertices, bool withTolerance,
            in IwBasis basis)
        {
            IwPseudoBoxBuilder builder = new IwPseudoBoxBuilder(in basis);

            var lUDegree = Surface.GetDegree(IwSrfParamType.UDirection);
            var lVDegree = Surface.GetDegree(IwSrfParamType.VDirection);

            if (lUDegree == 1 || lVDegree == 1)
            {
                //Ruled surface bounding box is only box of vertices and edges
                if (!computeEdgesAndVertices) return null;
                foreach (IwVertex vertex in EnumerateVertices())
                {
                    IwVector3d point = vertex.Point;
                    builder.AddPoint(in point);
                }

                foreach (var edge in EnumerateEdges())
                {
                    var pb = edge.CalculatePseudoBox(tightBBox, false, in basis);
                    builder.AddAlignedBox(in pb);
                }
            }
            else
            {
                using (tightBBox ? new FaceTrimCacheScoper(this): null)
                {
                    var pb = Surface.CalculatePseudoBox(UVDomain, tightBBox, in basis);
                    builder.AddAlignedBox(in pb);
                }
            }

            return builder.ToPseudoBox(withTolerance? Tolerance : 0);
        }

        /// <summary>
        /// Reads the raw m_vUVDomain field, the same value UVDomain returns.
        /// </summary>
        public IwBasis GetPseudoBoxBasis()
        {
            return Surface.GetPseudoBoxBasis(m_vUVDomain);
        }
        #endregion

        /// <summary>
        /// Finds the part of UVDomain that the trim loops actually enclose. Trim curves are
        /// recreated first and their statistics discarded. The UV boxes of all upward loopuses are
        /// then unioned and clipped to UVDomain. The current UVDomain is returned unchanged when
        /// the face has no loops, when any loopuse fails the closure check or throws while being
        /// boxed, or when the clipped box is empty.
        /// </summary>
        public void CalculateUVDomainFromTrimCurves(out IwExtent2d rNewFaceDomain)
        {
            CreateTrimCurves(false, null, null, out _, out _, out _, out _, out _, out _);
            IwFace pFace = this;

            if (pFace.UpwardFaceuse.LoopuseList.Count == 0)
            {
                rNewFaceDomain = pFace.UVDomain;
                return;
            }

            var builder = new IwExtent2dBuilder();

            foreach (var loopuse in EnumerateUpwardLoopuses())
            {
                IwExtent2d loopUVExtent = default;

                try
                {
                    loopuse.CalculateUVBoundingBox(ref loopUVExtent);
                    loopuse.IsClosed(out bool bCanStopRightNow, out bool bWasModified, out bool bWasAllocated);
                    // A loopuse is accepted only when IsClosed reports both flags true; a single
                    // failing loop stops the whole computation.
                    if (bCanStopRightNow != true || bWasModified != true)
                    {
                        rNewFaceDomain = pFace.UVDomain;
                        return;
                    }
                }
                catch
                {
                    IwAssert.Warning("UVBoundingBox computation failure");
                    rNewFaceDomain = pFace.UVDomain;
                    return;
                }

                builder.AddExtent(in loopUVExtent);
            }

            var newFaceDomain = builder.ToExtent();
            // Intersect yields null when the union of loop boxes and UVDomain do not overlap.
            newFaceDomain = newFaceDomain?.Intersect(pFace.UVDomain);

            if (newFaceDomain is null)
            {
                rNewFaceDomain = pFace.UVDomain;
                return;
            }

            rNewFaceDomain = newFaceDomain.Value;
        }

        /// <summary>
        /// Checks that loop orientations agree with their roles. The head of the upward loopuse
        /// list must not be OppositeOrientation unless it is periodic, and any other non-periodic
        /// loopuse must not be SameOrientation. With bComputeLoopOrientations, orientations are
        /// recomputed and stored before the test. A periodic head needs a periodic partner: alone
        /// it leaves the count at 1 and the method returns false, while a second periodic loop
        /// raises the count to 2 and passes.
        /// </summary>
        public bool HasConsistentTrimming(bool bComputeLoopOrientations)
        {
            bool bHasSeen2dPeriodicLoop = false;
            int lNumPeriodicLoops = 0;
            IwOrientationType eLoopOrient;

            foreach (var loopuse in EnumerateUpwardLoopuses())
            {
                eLoopOrient = loopuse.Orientation;
                if (bComputeLoopOrientations)
                {
                    ComputeLoopOrientation(loopuse.Loop, out eLoopOrient, out bool bZeroAreaLoop);
                    loopuse.SetOrientation(eLoopOrient);
                }

                // The list head plays the role of the outer loop.
                if (loopuse == UpwardFaceuse.LoopuseList.ListHead)
                {
                    if (loopuse.Loop.IsPeriodic)
                    {
                        bHasSeen2dPeriodicLoop = true;
                        lNumPeriodicLoops += 1;
                    }
                    else if (eLoopOrient == IwOrientationType.OppositeOrientation)
                    {
                        return false;
                    }
                }
                else if (loopuse.Loop.IsPeriodic)
                {
                    // Counts a partner only for a periodic head. Periodic inner loops after a
                    // non-periodic head are accepted without being counted.
                    if (bHasSeen2dPeriodicLoop && lNumPeriodicLoops == 1) lNumPeriodicLoops += 1;
                }
                else if (eLoopOrient == IwOrientationType.SameOrientation) return false;
            }

            if (bHasSeen2dPeriodicLoop && lNumPeriodicLoops == 1) return false;
            return true;
        }

        /// <summary>
        /// Decides whether a loop wraps around a periodic direction. A non-periodic surface gives
        /// false, and a vertex loop is periodic when its point lies on a singularity. For each
        /// junction where consecutive edgeuses share a vertex, the UV end of the earlier edgeuse is
        /// compared with the UV start of the next. A jump that differs from the U period (or the V
        /// period when U is not periodic) by less than a tenth of that period counts as one
        /// crossing. An odd count means the loop wraps. A junction on a singularity returns false
        /// at once.
        /// </summary>
        public bool IsLoopPeriodic(IwLoop pLoop)
        {
            var pSurface = Surface;
            var pPeriodicUVDomain = pSurface.PeriodicUVDomain;
            if (pPeriodicUVDomain.IsPeriodicU == false && pPeriodicUVDomain.IsPeriodicV == false) return false;

            IwVector2d vUV;

            if (pLoop.m_pLU.IsVertexLoopuse())
            {
                var vertex = (pLoop.m_pLU.m_pEUorVU as IwVertexuse)!.Vertex;

                pSurface.DropPoint(vertex.Point, out vUV);
                if (pSurface.IsSingularity(vUV, Tolerance, out IwSrfParamType eSingularitySide))
                    return true;
                return false;
            }

            ComputeLoopOrientation(pLoop, out var eLoopOrient, out bool bZeroAreaLoop);

            var edgeuses = new List<IwEdgeuse>();
            pLoop.m_pLU.GetEdgeuses(edgeuses);
            int lNumEdgeUses = edgeuses.Count;
            int lTimesSeen = 0;

            // j trails i by one and starts at the last index, so the pair (last, first) closes the
            // loop.
            for (int i = 0, j = lNumEdgeUses - 1; i < lNumEdgeUses; j = i++)
            {
                var pPreEU = edgeuses[j];
                var pEU = edgeuses[i];

                // The far vertex of the previous edgeuse must be the start vertex of this one;
                // other junctions are skipped.
                var pPreEV = pPreEU.Edge.GetOtherVertex(pPreEU.Vertexuse.Vertex);

                var pEV = pEU.Vertexuse.Vertex;

                if (pPreEV != pEV) continue;

                // The true flag gives parameter-space points here, as it does where this file
                // builds 2D lines from such points, so the distance below is a jump in UV.
                pPreEU.NormalizedEvaluate(1.0, true, out var sPreEnd);
                pEU.NormalizedEvaluate(0.0, true, out var sStart);
                double d3DDist = sStart.DistanceBetween(sPreEnd);
                if (pPeriodicUVDomain.IsPeriodicU)
                {
                    if (pSurface.IsSingularity(new IwVector2d(sStart), Tolerance, out _))
                        return false;
                    // With a U period of 2π ≈ 6.283, a jump of 6.2 differs by 0.083, which is
                    // under the 0.628 limit, so it counts as a crossing; a jump of 3.0 does not.
                    if (Math.Abs(d3DDist - (double) pPeriodicUVDomain.UPeriod! ) <
                        (double) pPeriodicUVDomain.UPeriod / 10)
                        lTimesSeen += 1;
                }
                else
                {
                    if (pSurface.IsSingularity(new IwVector2d(sStart), Tolerance, out _))
                        return false;
                    if (Math.Abs(d3DDist - (double) pPeriodicUVDomain.VPeriod! ) < (double) pPeriodicUVDomain.VPeriod / 10)
                        lTimesSeen += 1;
                }
            }

            if (lTimesSeen % 2 == 1) return true;
            return false;
        }

        /// <summary>
        /// A loop of exactly two edgeuses whose edge curves both pass the line test at their own
        /// edge tolerance is taken to enclose no area.
        /// </summary>
        private static bool IsObviousZeroLoop(List<IwEdgeuse> edgeuses)
        {
            return (edgeuses.Count == 2 && edgeuses[0].Edge.Curve.IsApproxLine(10, edgeuses[0].Edge.Tolerance, out _, out _) &&
                   edgeuses[1].Edge.Curve.IsApproxLine(10, edgeuses[1].Edge.Tolerance, out _, out _));
        }

        /// <summary>
        /// Computes a loop's orientation. A vertex loop is OppositeOrientation. So is a loop whose
        /// every edge occurs twice in this face with none being a seam. Otherwise the loop's
        /// boundary is built from parameter-space curves in loop order, and the closure check on
        /// its loopuse settles some cases early. The rest take the orientation of those curves
        /// projected along Z. bZeroAreaLoop reports either a two-line loop or a zero-area result
        /// from the projection.
        /// </summary>
        public void ComputeLoopOrientation(IwLoop pLoop, out IwOrientationType reLoopOrient, out bool bZeroAreaLoop)
        {
            bZeroAreaLoop = false;
            IwAssert.NotNull(pLoop);

            pLoop.GetLoopuses(out var firstLoopuse, out _);

            if (firstLoopuse.IsVertexLoopuse())
            {
                reLoopOrient = IwOrientationType.OppositeOrientation;
                return;
            }

            var aEdgeusesOfLoop = new List<IwEdgeuse>(256);
            firstLoopuse.GetEdgeuses(aEdgeusesOfLoop);
            bool ZeroEdge = true;

            for (var i = 0; i < aEdgeusesOfLoop.Count; i++)
            {
                var pEdge = aEdgeusesOfLoop[i].Edge;

                // An edge met twice, such as both sides of a slit, keeps the loop a candidate for
                // the zero-area case; an edge met once ends the scan.
                if (pEdge.GetNumberFaceOccurances(this) != 2)
                {
                    ZeroEdge = false;
                    break;
                }

                if (pEdge.IsSeam(this.Surface, true))
                {
                    ZeroEdge = false;
                    break;
                }
            }

            if (ZeroEdge)
            {
                reLoopOrient = IwOrientationType.OppositeOrientation;
                return;
            }

            // The pooled lists return to the pool when the method exits. Using declarations are
            // disposed in reverse order, so the curve checkouts gathered in checkouts are disposed
            // through ListDisposer before their list is returned.
            using var loopCurvesCheckout = ObjectPool.CheckoutList<int>(m_pFU.LoopuseList.Count, out var curveLoops);
            int lNumCurvesInFace = UpwardFaceuse.EdgeusesCount();

            using var curvesCheckout = ObjectPool.CheckoutList<IwCurve>(lNumCurvesInFace, out var pOrderedCurves);
            using var pulses2Checkout =
                ObjectPool.CheckoutList<ManagedObjectPool.Checkout>(lNumCurvesInFace, out var checkouts);
            using var pChepouts = new ListDisposer<ManagedObjectPool.Checkout>(checkouts);

            CreateLoopOrientedTrimBoundary(pLoop, true, true, curveLoops, pOrderedCurves, out _, checkouts);

            pLoop.GetLoopuses(out var closedCheckLoopuse, out _);
            closedCheckLoopuse.IsClosed(out bool bCanStopRightNow, out var wasModified, out var bWasAllocated);

            bZeroAreaLoop = IsObviousZeroLoop(aEdgeusesOfLoop);

            // Closure outcomes: allocated but not modified gives OppositeOrientation, and none of
            // the three flags set gives UnknownOrientation.
            if (!wasModified && bWasAllocated)
            {
                reLoopOrient = IwOrientationType.OppositeOrientation;
                return;
            }

            if (!bCanStopRightNow && !wasModified && !bWasAllocated)
            {
                reLoopOrient = IwOrientationType.UnknownOrientation;
                return;
            }

            // The out value is set before the throw so that it is assigned on this path too.
            if (pOrderedCurves.Count == 0)
            {
                reLoopOrient = IwOrientationType.OppositeOrientation;
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }

            // Every curve is marked forward because the boundary builder has already ordered and
            // oriented the curves along the loop.
            using var isSigned = ObjectPool.CheckoutList<bool>(pOrderedCurves.Count, out var sList);
            for (int i = 0; i < pOrderedCurves.Count; i++) sList.Add(true); 
            bool bLocalZeroAreaLoop = bZeroAreaLoop;

            // The UV curves lie in the XY plane, so projecting along Z measures their winding in
            // parameter space.
            IwCompositeCurve.ComputeProjectedLoopOrientation(pOrderedCurves, sList, IwVector3d.UnitZ,
                out reLoopOrient, out bZeroAreaLoop);
            // A true result from the two-line test is kept even if the projection reports false.
            if (bLocalZeroAreaLoop && !bZeroAreaLoop) bZeroAreaLoop = bLocalZeroAreaLoop;
        }

        /// <summary>
        /// Computes area, volume, barycenter and moments on a copy: the face is copied into a new
        /// brep, so a UV swap does not touch this face. For zero thickness, the chosen faceuse is
        /// the upward one when its shell lies in the brep's infinite region, else its mate. If that
        /// faceuse is OppositeOrientation, the copy's UV is swapped before the brep computation
        /// runs.
        /// </summary>
        public void ComputeProperties(IwVector3d crOriginOfComputation, out double rdDeltaArea, out double rdDeltaVolume,
            out IwVector3d rDeltaBarycenter, List<IwVector3d> aDeltaMoments, double dFaceThickness, double dMaxSideSize)
        {
            var pBrep = new IwBrep();
            List<IwFace> solFaces = new List<IwFace> {this};
            Brep.CopyFaces(solFaces, pBrep, null);

            if (dFaceThickness == 0)
            {
                var pFU = UpwardFaceuse;
                var containingFaceuse = pFU.Shell.Region != this.Brep!.InfiniteRegion ? pFU.OtherFaceuse : pFU;
                if (containingFaceuse.Orientation == IwOrientationType.OppositeOrientation)
                {
                    pBrep.EnumerateFaces().First().SwapUV();
                }
            }

            pBrep.ComputeProperties(crOriginOfComputation, dFaceThickness, dMaxSideSize, out rdDeltaArea, out rdDeltaVolume,
                out rDeltaBarycenter, aDeltaMoments);
        }

        /// <summary>
        /// Replaces a B-spline surface with an equivalent analytic surface when
        /// SurfaceIdentification finds one; other surfaces and failed conversions return unchanged.
        /// The UV domain is mapped linearly between the two periodic domains: shift by the old
        /// minimum, scale each axis by the ratio of the diagonals, then shift by the new minimum.
        /// For example, with an old domain of [0, 1] × [0, 1] and a new one of [0, 2π] × [0, 1], a
        /// face U range of [0.25, 0.5] becomes [π/2, π].
        /// </summary>
        public void ConvertSurfaceToAnalytics()
        {
            if (!(Surface is IwBSplineSurface bsplineSurface)) return;

            var analyticSurface = SurfaceIdentification.ConvertToAnalyticSurface(bsplineSurface);
            if (analyticSurface == null) return;

            var oldSurfacePeriods = Surface.PeriodicUVDomain;
            var analyticSurfacePeriods = analyticSurface.PeriodicUVDomain;

            var oldScale = oldSurfacePeriods.DiagonalVector;
            var analyticScale = analyticSurfacePeriods.DiagonalVector;

            var scale = new IwVector2d(analyticScale.x / oldScale.x, analyticScale.y / oldScale.y);
            
            var uvExtents = UVDomain;

            IwVector2d min = uvExtents.Min;
            IwVector2d max = uvExtents.Max;

            min -= oldSurfacePeriods.Min;
            max -= oldSurfacePeriods.Min;

            min.x *= scale.x;
            max.x *= scale.x;
            min.y *= scale.y;
            max.y *= scale.y;
            
            min += analyticSurfacePeriods.Min;
            max += analyticSurfacePeriods.Min;

            // If the mapping leaves min past max in a periodic direction, min moves back one
            // period so the range stays increasing: min 6.0 and max 1.0 with period 2π give min ≈
            // -0.283.
            if(min.x > max.x && analyticSurfacePeriods.IsPeriodicU)
                min.x -= analyticSurfacePeriods.UPeriod!.Value;
            
            if(min.y > max.y && analyticSurfacePeriods.IsPeriodicV)
                min.y -= analyticSurfacePeriods.VPeriod!.Value;
            
            IwExtent2d newUVDomain = new IwExtent2d(in min, in max);
            
            // Trim curves are removed before the swap because they are expressed in the old
            // surface's parameters. The new surface's owner is then set to this face.
            RemoveParameterSpaceCurves();
            Surface = analyticSurface;
            analyticSurface.OwningFace = this;
            UVDomain = newUVDomain;

        }

        /// <summary>
        /// Builds one 3D composite curve per edge loop of the SameOrientation faceuse; vertex loops
        /// add nothing. Each curve is reparameterized to [0, 1] and flagged false when its edgeuse
        /// is OppositeOrientation. rComposites is cleared first.
        /// </summary>
        public void CreateComposites(List<IwCompositeCurve> rComposites)
        {
            rComposites.Clear();
            var pCurveLoops = new List<int>();
            var p3DCurves = new List<IwCurve>();
            var pOrients = new List<IwOrientationType>();
            var vPoints = new List<IwVector3d>();

            CreateCurvesFromFace(IwOrientationType.SameOrientation, pCurveLoops, p3DCurves, null, pOrients, vPoints);

            var sOrientList = new List<bool>();
            var apCurves = new List<IwCurve>();
            var orientIndex = 0;
            foreach (var lNumCurvesInLoop in pCurveLoops)
            {
                sOrientList.Clear();
                apCurves.Clear();
                for (var i = 0; i < lNumCurvesInLoop; i++)
                {
                    // Curves are taken from the front in the order CreateCurvesFromFace produced
                    // them, so each loop takes exactly its own count. No gap lines are added,
                    // because UV curves are not requested.
                    var pCrv = p3DCurves[0];
                    p3DCurves.RemoveAt(0);
                    var bOrient = true;
                    if (pOrients[orientIndex++] == IwOrientationType.OppositeOrientation) bOrient = false;
                    var sParam = new IwExtent1d(0.0, 1.0);
                    pCrv.EditParameterization(sParam);
                    apCurves.Add(pCrv);
                    sOrientList.Add(bOrient);
                }

                var pNewComposite = createNewComp(apCurves, sOrientList); 
                rComposites.Add(pNewComposite);
            }
        }

        /// <summary>
        /// Builds a 3D composite from the curves and their per-curve direction flags.
        /// </summary>
        private static IwCompositeCurve createNewComp(List<IwCurve> apCurves, List<bool> sOrientList)
        {
            byte bDimension = 3;  
            return new IwCompositeCurve(bDimension, apCurves, true, sOrientList, (List<double>)null);
        }

        /// <summary>
        /// Keeps the parts of curves that lie on the face. Each curve is classified with
        /// CurveOnClassify, and every interval whose midpoint is on the face or on an edge is
        /// copied and trimmed. With UV curves given, classification uses the 3D curve at the same
        /// index unless bForceUVClassify is set or no 3D list exists, and UV and optional 3D
        /// results are produced together. Without UV curves only 3D results are produced. The
        /// tolerance is the larger of the face tolerance and the optional one.
        /// </summary>
        public void CreateCurvesByTrimming(double? cpdOpt3DCurveTolerance, List<IwCurve> cpOpt3DCurvesToTrim,
            List<IwCurve> cpOptUVCurvesToTrim, List<IwCurve> pOptNew3DCurves, List<IwCurve> pOptNewUVCurves,
            bool bForceUVClassify)
        {
            IwAssert.IsTrue(cpOpt3DCurvesToTrim != null || cpOptUVCurvesToTrim != null);
            IwAssert.IsTrue(pOptNew3DCurves != null || pOptNewUVCurves != null);

            var pInNew3DCurves = new List<IwCurve>(100);
            var pInNewUVCurves = new List<IwCurve>(100);

            var dTol = this.Tolerance;
            if (cpdOpt3DCurveTolerance != null) dTol = Math.Max(dTol, (double) cpdOpt3DCurveTolerance);

            if (cpOptUVCurvesToTrim != null)
            {
                IwAssert.IsTrue(pOptNewUVCurves != null);
                
                for (var i = 0; i < cpOptUVCurvesToTrim.Count; i++)
                {
                    var curveToClassify = cpOptUVCurvesToTrim[i];
                    var pCurveToUse = curveToClassify;

                    
                    // The 3D list is read at the same index as the UV list, so the two lists must
                    // line up.
                    if (cpOpt3DCurvesToTrim != null && !bForceUVClassify)
                        pCurveToUse = cpOpt3DCurvesToTrim[i];

                    if (pCurveToUse == null || pCurveToUse.IsDegenerate())
                        continue;

                    var pClassification = new IwCurveClass(pCurveToUse, pCurveToUse.NaturalInterval, curveToClassify, dTol);
                    CurveOnClassify(true, pClassification, false, null);

                    for (var j = 0; j < pClassification.Intervals.Count; j++)
                    {
                        var pCurveInterval = pClassification.Intervals[j];
                        // Intervals shorter than 1e-10 × (1 + |max|) are dropped: with a max of 3,
                        // intervals under 4e-10 go.
                        var dLength = 1.0 + Math.Abs(pCurveInterval.Interval.Max);
                        if (pCurveInterval.Interval.Max - pCurveInterval.Interval.Min < 1.0e-10 * dLength)
                            continue;

                        var pClass = pCurveInterval.MidPointClass;
                        if (!(pClass.PointClass == IwPointClassType.Face || pClass.PointClass == IwPointClassType.Edge))
                            continue;

                        if (pOptNew3DCurves != null && cpOpt3DCurvesToTrim != null)
                        {
                            cpOpt3DCurvesToTrim[i].Copy(out var pInNee3DCurve);
                            pInNee3DCurve.Trim(ref pCurveInterval.Interval);
                            pInNew3DCurves.Add(pInNee3DCurve);
                        }

                        var pCurve = cpOptUVCurvesToTrim[i];
                        if (pCurve != null)
                        {
                            pCurve.Copy(out var pInNew);
                            pInNew.Trim(ref pCurveInterval.Interval);
                            pInNewUVCurves.Add(pInNew);
                        }
                        else
                        {
                            // A null entry keeps the UV output in step with the 3D output when the
                            // UV curve is missing.
                            pInNewUVCurves.Add(null);
                        }
                    }
                }
            }
            else
            {
                // The 3D-only path applies no minimum length filter.
                IwAssert.IsTrue(pOptNew3DCurves != null);

                for (var i = 0; i < cpOpt3DCurvesToTrim.Count; i++)
                {
                    if (cpOpt3DCurvesToTrim[i].IsDegenerate())
                        continue;

                    var pClassification = new IwCurveClass(cpOpt3DCurvesToTrim[i], cpOpt3DCurvesToTrim[i].NaturalInterval, null, dTol);

                    CurveOnClassify(true, pClassification, false, null);
                    for (var j = 0; j < pClassification.Intervals.Count; j++)
                    {
                        var pCurveInterval = pClassification.Intervals[j];

                        var pClass = pCurveInterval.MidPointClass;
                        if (!(pClass.PointClass == IwPointClassType.Face || pClass.PointClass == IwPointClassType.Edge))
                            continue;

                        cpOpt3DCurvesToTrim[i].Copy(out var pInNew);
                        pInNew.Trim(ref pCurveInterval.Interval);
                        pInNew3DCurves.Add(pInNew);
                    }
                }
            }

            // Outputs are filled only after every input has been read, so an output list may also
            // be an input list.
            if (pOptNewUVCurves != null)
            {
                pOptNewUVCurves.Clear();
                pOptNewUVCurves.AddRange(pInNewUVCurves);
            }

            if (pOptNew3DCurves != null)
            {
                pOptNew3DCurves.Clear();
                pOptNew3DCurves.AddRange(pInNew3DCurves);
            }
        }

        /// <summary>
        /// Extracts the trim curves of the faceuse whose orientation matches eOrientation, either
        /// the upward one or its mate. A vertex loop adds its point to rLoopPoints. An edge loop
        /// adds its edgeuse count to rCurveLoops, plus each edgeuse's orientation, a copy of its UV
        /// trim curve and a trimmed copy of its 3D edge curve. When only UV curves are requested, a
        /// straight 2D line bridges any gap between consecutive UV curves longer than a hundredth
        /// of the UV domain diagonal.
        /// </summary>
        public void CreateCurvesFromFace(IwOrientationType eOrientation, List<int> rCurveLoops, List<IwCurve> pOpt3DCurves,
            List<IwCurve> pOptUVCurves, List<IwOrientationType> rCurveOrients, List<IwVector3d> rLoopPoints)
        {
            if (pOpt3DCurves is null && pOptUVCurves is null) IwAssert.Fails();

            rCurveLoops.Clear();
            pOpt3DCurves?.Clear();
            pOptUVCurves?.Clear();
            rCurveOrients.Clear();
            rLoopPoints.Clear();

            var aEdgeuses = new List<IwEdgeuse>(64);
            var pFU = UpwardFaceuse;
            if (pFU.Orientation != eOrientation) pFU = pFU.OtherFaceuse;

            var sUVRegion = UVDomain.DiagonalVector;
            // A UV domain of 3 by 4 has a diagonal of 5, so gaps over 0.05 are bridged.
            double dSmallLength = sUVRegion.Length() / 100.00;

            foreach (var pLUse in pFU.EnumerateLoopuses())
            {
                if (pLUse.IsVertexLoopuse())
                {
                    rLoopPoints.Add(pLUse.EnumerateVertexuses().First().Vertex.Point);
                }
                else
                {
                    pLUse.GetEdgeuses(aEdgeuses);
                    rCurveLoops.Add(aEdgeuses.Count);
                    // sEnd starts at the end of the last edgeuse, so the first gap tested is the
                    // one that closes the loop.
                    aEdgeuses[^1].NormalizedEvaluate(1.0, true, out var sEnd);

                    for (var i = 0; i < aEdgeuses.Count; i++)
                    {
                        var pEdgeUse = aEdgeuses[i];

                        pEdgeUse.NormalizedEvaluate(0.0, true, out var vStart);

                        if (pOptUVCurves != null && pOpt3DCurves == null)
                        {
                            if (sEnd.DistanceBetween(vStart) > dSmallLength)
                            {
                                var pCurve = IwCurve.CreateLineSegment((byte) 2, true, sEnd, vStart);
                                pOptUVCurves.Add(pCurve);
                                rCurveOrients.Add(IwOrientationType.SameOrientation);
                                // The bridge counts toward its loop and is recorded as
                                // SameOrientation.
                                rCurveLoops[^1] += 1;
                            }
                        }

                        pEdgeUse.NormalizedEvaluate(1.0, true, out sEnd);
                        rCurveOrients.Add(pEdgeUse.Orientation);

                        if (pOptUVCurves != null)
                        {
                            var pCurve = pEdgeUse.UVTrimCurve;
                            if (pCurve == null)
                            {
                                // The caller gets either a newly created curve or a copy of the
                                // stored one, so the stored trim curve is not handed out.
                                pEdgeUse.CreateUVTrimCurve(out _, out pCurve, null);
                            }
                            else
                            {
                                pCurve.Copy(out var pCopyCurve);
                                IwAssert.NotNull(pCopyCurve);
                                pCurve = pCopyCurve;
                            }

                            IwAssert.NotNull(pCurve);
                            pOptUVCurves.Add(pCurve);
                        }

                        if (pOpt3DCurves != null)
                        {
                            var pCurve = pEdgeUse.Edge.Curve;
                            var sParam = pEdgeUse.Edge.Interval;
                            // The edge curve is copied before trimming so the edge keeps its full
                            // curve.
                            pCurve.Copy(out pCurve);
                            pCurve.Trim(ref sParam);
                            pOpt3DCurves.Add(pCurve);
                        }
                    }
                }
            }
        }

        #region large method

        /// <summary>
        /// Lists which sides of the surface's periodic domain a UV point lies on within dTolerance,
        /// with the matching distances. The codes are 0 for U min, 1 for V min, 2 for U max and 3
        /// for V max. For example, (0, 1e-9) in [0, 1] × [0, 1] with tolerance 1e-6 gives codes 0
        /// and 1.
        /// </summary>
        private void GetBoundariesOfPoint(IwVector3d sPoint, double dTolerance, List<int> alCurveBoundaries,
            List<double> adCurveDists)
        {
            alCurveBoundaries.Clear();
            adCurveDists.Clear();

            var pPeriodicUVDomain = m_pSurface.PeriodicUVDomain;
            double dDist = Math.Abs(sPoint.x - pPeriodicUVDomain.Min.x);
            if (dDist < dTolerance)
            {
                alCurveBoundaries.Add(0);
                adCurveDists.Add(dDist);
            }

            dDist = Math.Abs(sPoint.y - pPeriodicUVDomain.Min.y);
            if (dDist < dTolerance)
            {
                alCurveBoundaries.Add(1);
                adCurveDists.Add(dDist);
            }

            dDist = Math.Abs(sPoint.x - pPeriodicUVDomain.Max.x);
            if (dDist < dTolerance)
            {
                alCurveBoundaries.Add(2);
                adCurveDists.Add(dDist);
            }

            dDist = Math.Abs(sPoint.y - pPeriodicUVDomain.Max.y);
            if (dDist < dTolerance)
            {
                alCurveBoundaries.Add(3);
                adCurveDists.Add(dDist);
            }
        }

        /// <summary>
        /// Builds the sort key for a curve end lying on a side: the position along the side, the
        /// tangent component along the side, then 0 when bCurveStart is true and 1 otherwise. Sides
        /// 0 and 2 run along V, so they use y; sides 1 and 3 use x.
        /// </summary>
        private double[] MakeKey(int lBoundary, IwVector3d sEndPoint, IwVector3d sEndTangent, bool bCurveStart)
        {
            double[] key = new double[3];

            if (lBoundary == 0 || lBoundary == 2)
            {
                key[0] = sEndPoint.y;
                key[1] = sEndTangent.y;
            }
            else
            {
                key[0] = sEndPoint.x;
                key[1] = sEndTangent.x;
            }

            key[2] = !bCurveStart ? 1 : 0;

            return key;
        }

        /// <summary>
        /// Picks one side for a curve end that touches several. With more than two candidates the
        /// farthest is dropped, and with four the second farthest as well, leaving two. With two,
        /// the corner of sides 0 and 3 gives 3 when bCurveStart is true and 0 otherwise. Any other
        /// pair gives the first listed side when bCurveStart is true and the second otherwise;
        /// sides 0 and 1 give 0 or 1 respectively.
        /// </summary>
        private int SelectBoundaryOfCurve(List<int> alCurveBoundaries, List<double> adDistFromBoundary, bool bCurveStart)
        {
            int lUseBoundary = alCurveBoundaries[0];

            if (alCurveBoundaries.Count > 2)
            {
                Span<double> adMax = stackalloc double[2];
                // Starts below any distance so that the first comparison replaces it.
                adMax[0] = -1.7976931348623158e+307;
                adMax[1] = -1.7976931348623158e+307;

                Span<int> adMaxIndex = stackalloc int[2]; //{ -1, -1 };
                adMaxIndex[0] = -1;
                adMaxIndex[1] = -1;

                for (int i = 0; i < alCurveBoundaries.Count; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        // Tracks the two largest distances, moving the old largest to second place
                        // when a new largest appears.
                        if (adDistFromBoundary[i] > adMax[j])
                        {
                            if (j == 0 && adMaxIndex[0] != -1)
                            {
                                adMax[1] = adMax[0];
                                adMaxIndex[1] = adMaxIndex[0];
                            }

                            adMax[j] = adDistFromBoundary[i];
                            adMaxIndex[j] = i;
                            break;
                        }
                    }
                }

                if (alCurveBoundaries.Count == 4) alCurveBoundaries.RemoveAt(adMaxIndex[1]);
                alCurveBoundaries.RemoveAt(adMaxIndex[0]);
            }

            if (alCurveBoundaries.Count == 2)
            {
                //If two casess are upper corners.
                if (bCurveStart)
                {
                    if (alCurveBoundaries[0] == 0 && alCurveBoundaries[1] == 3) lUseBoundary = 3;
                    else lUseBoundary = alCurveBoundaries[0];
                }
                else
                {
                    if (alCurveBoundaries[0] == 0 && alCurveBoundaries[1] == 3) lUseBoundary = 0;
                    else lUseBoundary = alCurveBoundaries[1];
                }
            }

            return lUseBoundary;
        }

        /// <summary>
        /// Sorts the ends of UV composite curves that touch the periodic domain boundary, with one
        /// sorted list per side. The comparers order sides 1 and 2 ascending and sides 0 and 3
        /// descending, which walks the rectangle counterclockwise: V min by increasing U, U max by
        /// increasing V, V max by decreasing U, then U min by decreasing V. Each end lying on a
        /// side is inserted under its key, and the side of each curve's second end is also
        /// recorded.
        /// </summary>
        private void
            SortCompositesAlongBoundaries(List<IwUVCompositeCurve> pComposites,
                out SortedList<double[], IwUVCompositeCurve>[] pUVCCOrder,
                out Dictionary<IwUVCompositeCurve, int> pEndBoundaryOfCurve)
        {
            var pPeriodicUVDomain = m_pSurface.PeriodicUVDomain;
            pUVCCOrder = new SortedList<double[], IwUVCompositeCurve>[4];
            pUVCCOrder[0] = new SortedList<double[], IwUVCompositeCurve>(IwFace.DescendingComparer.Instance);
            pUVCCOrder[1] = new SortedList<double[], IwUVCompositeCurve>(IwFace.AscendingComparer.Instance);
            pUVCCOrder[2] = new SortedList<double[], IwUVCompositeCurve>(IwFace.AscendingComparer.Instance);
            pUVCCOrder[3] = new SortedList<double[], IwUVCompositeCurve>(IwFace.DescendingComparer.Instance);

            pEndBoundaryOfCurve = new Dictionary<IwUVCompositeCurve, int>();

            var lUseBoundary = new List<int>(4);
            var adDistFromBoundary = new List<double>(4);

            foreach (IwUVCompositeCurve pCurveUV in pComposites)
            {
                IwVector3d sTemp, sTangent;
                bool bLocalCurveStart;
                // i = 0 evaluates the start of the natural interval and i = 1 the end; the flag
                // passed is false for the start and true for the end.
                for (int i = 0; i < 2; i++)
                {
                    if (i == 0) bLocalCurveStart = false;
                    else bLocalCurveStart = true;

                    pCurveUV.Evaluate1st(pCurveUV.NaturalInterval.Evaluate(i), bLocalCurveStart, out sTemp, out sTangent);
                    // A zero tangent is retried slightly inside the interval, at normalized 0.01
                    // or 0.99; a second zero tangent triggers an assertion.
                    if (sTangent.IsZeroVector(1.0e-10))
                    {
                        const double dDeltaT = 0.01;
                        double dTemp;
                        if (i != 0) dTemp = i - dDeltaT;
                        else dTemp = i + dDeltaT;

                        pCurveUV.Evaluate1st(pCurveUV.NaturalInterval.Evaluate(dTemp), bLocalCurveStart, out sTemp,
                            out sTangent);
                        if (sTangent.IsZeroVector(1.0e-10)) IwAssert.Fails();
                    }

                    sTangent.Unitize();
                    // The end tangent is reversed so that both tangents point from their end into
                    // the curve.
                    if (i == 1) sTangent = -sTangent;

                    var dHead = pCurveUV.Components[0].Tolerance;
                    var components = pCurveUV.Components;
                    // The boundary tolerance is the larger of the first and last component
                    // tolerances.
                    double dTol = Math.Max(dHead, components[components.Count - 1].Tolerance);

                    GetBoundariesOfPoint(sTemp, dTol, lUseBoundary, adDistFromBoundary);
                    if (lUseBoundary.Count > 0)
                    {
                        int lBoundary = SelectBoundaryOfCurve(lUseBoundary, adDistFromBoundary, i == 0);
                        var key = MakeKey(lBoundary, sTemp, sTangent, i == 0);
                        // SortedList.Add throws when the comparer reports an equal key, and
                        // AscendingComparer asserts before reporting equality. The dictionary Add
                        // likewise throws if a composite appears twice.
                        pUVCCOrder[lBoundary].Add(key, pCurveUV);

                        if (i == 1)
                            pEndBoundaryOfCurve.Add(pCurveUV, lBoundary);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Collects iso-curve polylines for hatch or knot display. Lines are placed at each knot
        /// value in both directions, spanning the surface's knot range. In cross-hatch and
        /// distance-hatch modes, the knot lists are replaced by the face's UV domain ends. Between
        /// consecutive values, hatchLines evenly spaced lines are added, except in SurfaceKnots
        /// mode or when the list reaches three times the hatch count. TessellateUVIsoCurve clears
        /// its own lists on each call, so results are appended after every line.
        /// </summary>
        public void CreateXHatch(DisplayParameters displayParameters, List<int> curvePointCounts, List<IwVector3d> curvePoints)
        {
            curvePointCounts.Clear();
            curvePoints.Clear();

            List<int> curvePointsLocal = new List<int>();
            List<IwVector3d> curvePointsGLocal = new List<IwVector3d>();

            int uHatchLines = displayParameters.m_UHatchLines;
            int vHatchLines = displayParameters.m_VHatchLines;

            IwSurface surface = Surface;
            List<double> adUKnotVector = new List<double>();
            surface.GetKnots(IwSrfParamType.UDirection, adUKnotVector);
            IwExtent1d sUKnotVectorDomain = new IwExtent1d(adUKnotVector[0], adUKnotVector[^1]);
            List<double> adVKnotVector = new List<double>();
            surface.GetKnots(IwSrfParamType.VDirection, adVKnotVector);
            IwExtent1d sVKnotVectorDomain = new IwExtent1d(adVKnotVector[0], adVKnotVector[^1]);

            if (displayParameters.m_curveDisplay == CurveDisplayType.SurfaceDistanceHatch)
            {
                surface.ApproximateUVSize(out var vDims);
                // Distance hatching derives the counts from the surface size, capped at 20: a U
                // size of 10 with a hatch distance of 2 gives 1 + 5 = 6 lines.
                uHatchLines = (int) (1.0 + vDims.x / displayParameters.m_hatchDistance);
                vHatchLines = (int) (1.0 + vDims.y / displayParameters.m_hatchDistance);

                if (uHatchLines > 20) uHatchLines = 20;
                if (vHatchLines > 20) vHatchLines = 20;
            }

            if (displayParameters.m_curveDisplay == CurveDisplayType.SurfaceCrossHatch ||
                displayParameters.m_curveDisplay == CurveDisplayType.SurfaceDistanceHatch)
            {
                const int dimension = 2;
                // Resizing to 2 and overwriting both entries makes the loops below use only the
                // face's UV domain ends.
                adUKnotVector.SetSize(dimension);
                adVKnotVector.SetSize(dimension);
                adUKnotVector[0] = m_vUVDomain.Min.x;
                adUKnotVector[1] = m_vUVDomain.Max.x;
                adVKnotVector[0] = m_vUVDomain.Min.y;
                adVKnotVector[1] = m_vUVDomain.Max.y;
            }

            // Each V value gives a constant-V line spanning the full U knot range;
            // TessellateUVIsoCurve then keeps only the parts inside the face.
            for (var j = 0; j < adVKnotVector.Count; j++)
            {
                double dValue = adVKnotVector[j];

                IwVector2d sUVStart = new IwVector2d(sUKnotVectorDomain.Min, dValue);
                IwVector2d sUVEnd = new IwVector2d(sUKnotVectorDomain.Max, dValue);

                TessellateUVIsoCurve(surface,
                    sUVStart,
                    sUVEnd,
                    displayParameters.m_curveChordHeight,
                    displayParameters.m_curveAngleTolDeg,
                    curvePointsLocal,
                    curvePointsGLocal);
                curvePointCounts.AddRange(curvePointsLocal);
                curvePoints.AddRange(curvePointsGLocal);

                if ((displayParameters.m_curveDisplay != CurveDisplayType.SurfaceKnots) && (j > 0) &&
                    (adVKnotVector.Count < vHatchLines * 3))
                {
                    IwExtent1d sKnotSrfDomain = new IwExtent1d(adVKnotVector[j - 1], adVKnotVector[j]);
                    for (int k = 1; k <= vHatchLines; k += 1)
                    {
                        // With 6 hatch lines, the values sit at k/7 of each knot span for k = 1 to
                        // 6.
                        dValue = sKnotSrfDomain.Evaluate(k / (double) (vHatchLines + 1));
                        sUVStart = new IwVector2d(sUKnotVectorDomain.Min, dValue);
                        sUVEnd = new IwVector2d(sUKnotVectorDomain.Max, dValue);
                        TessellateUVIsoCurve(surface,
                            sUVStart,
                            sUVEnd,
                            displayParameters.m_curveChordHeight,
                            displayParameters.m_curveAngleTolDeg,
                            curvePointsLocal,
                            curvePointsGLocal);
                        curvePointCounts.AddRange(curvePointsLocal);
                        curvePoints.AddRange(curvePointsGLocal);
                    }
                }
            }

            for (var j = 0; j < adUKnotVector.Count; j++)
            {
                double dValue = adUKnotVector[j];

                IwVector2d sUVStart = new IwVector2d(dValue, sVKnotVectorDomain.Min);
                IwVector2d sUVEnd = new IwVector2d(dValue, sVKnotVectorDomain.Max);
                TessellateUVIsoCurve(surface,
                    sUVStart,
                    sUVEnd,
                    displayParameters.m_curveChordHeight,
                    displayParameters.m_curveAngleTolDeg,
                    curvePointsLocal,
                    curvePointsGLocal);
                curvePointCounts.AddRange(curvePointsLocal);
                curvePoints.AddRange(curvePointsGLocal);

                if ((displayParameters.m_curveDisplay != CurveDisplayType.SurfaceKnots) && (j > 0) &&
                    (adUKnotVector.Count < uHatchLines * 3))
                {
                    IwExtent1d sKnotSrfDomain = new IwExtent1d(adUKnotVector[j - 1], adUKnotVector[j]);
                    for (int k = 1; k <= uHatchLines; k += 1)
                    {
                        dValue = sKnotSrfDomain.Evaluate(k / (double) (uHatchLines + 1));
                        sUVStart = new IwVector2d(dValue, sVKnotVectorDomain.Min);
                        sUVEnd = new IwVector2d(dValue, sVKnotVectorDomain.Max);
                        TessellateUVIsoCurve(surface,
                            sUVStart,
                            sUVEnd,
                            displayParameters.m_curveChordHeight,
                            displayParameters.m_curveAngleTolDeg,
                            curvePointsLocal,
                            curvePointsGLocal);
                        
                        curvePointCounts.AddRange(curvePointsLocal);
                        curvePoints.AddRange(curvePointsGLocal);
                    }
                }
            }
        }

        /// <summary>
        /// Collects the 3D curves of each edge loop in loop order. Every edge curve is copied and
        /// trimmed to the edge interval, and copies for OppositeOrientation edgeuses are reversed,
        /// so each loop runs in the direction of its upward loopuse. rLoops receives the curve
        /// count of each loop; vertex loops are skipped.
        /// </summary>
        public void CreateOriented3DTrimBoundary(List<int> rLoops, List<IwCurve> rTrimBoundary)
        {
            var pSurface = Surface;

            rLoops.Clear();
            rTrimBoundary.Clear();
            var pFU = UpwardFaceuse;

            foreach (var pLUse in EnumerateUpwardLoopuses())
            {
                if (!pLUse.IsVertexLoopuse())
                {
                    int lNumCurvesInLoop = 0;
                    foreach (var pEdgeUse in pLUse.EnumerateEdgeuses())

                    {
                        if (pEdgeUse.Orientation == IwOrientationType.SameOrientation)
                        {
                            var pCurve = pEdgeUse.Edge.Curve;
                            IwAssert.NotNull(pCurve);
                            pCurve.Copy(out pCurve);
                            var sParam = pEdgeUse.Edge.Interval;
                            pCurve.Trim(ref sParam);
                            rTrimBoundary.Add(pCurve);
                            lNumCurvesInLoop += 1;
                        }
                        else
                        {
                            var pCurve = pEdgeUse.Edge.Curve;
                            IwAssert.NotNull(pCurve);
                            pCurve.Copy(out pCurve);
                            var sParam = pEdgeUse.Edge.Interval;
                            pCurve.Trim(ref sParam);
                            var sNewParameterization = pCurve.NaturalInterval;
                            pCurve.ReverseParameterization(sNewParameterization, ref sNewParameterization);
                            rTrimBoundary.Add(pCurve);
                            lNumCurvesInLoop += 1;
                        }
                    }

                    rLoops.Add(lNumCurvesInLoop);
                }
            }
        }

        /// <summary>
        /// Forwards to CreateLoopOrientedTrimBoundary without naming a specific loop.
        /// </summary>
        public void CreateOrientedTrimBoundary(bool bCreateParameterSpaceCurves, bool bMakeExtraParameterCurvesForSingularities, List<int> rLoops, List<IwCurve> rTrimBoundary, out Dictionary<IwEdgeuse, IwCurve> edgeuseToCurveMap,
            List<ManagedObjectPool.Checkout> optCurveCheckouts = null)
        {
            CreateLoopOrientedTrimBoundary(null, bCreateParameterSpaceCurves, bMakeExtraParameterCurvesForSingularities, rLoops, rTrimBoundary, out edgeuseToCurveMap,
                optCurveCheckouts);
        }

        /// <summary>
        /// Recreates the trim curves of every upward loopuse and merges their gap statistics. Means
        /// are weighted by the number of approximations each loop reports, and maxima are running
        /// maxima. A loop reporting zero approximations leaves the figures untouched, which also
        /// avoids dividing by a zero total. A loop that reports failure returns Error at once, and
        /// so does an exception; in both cases the figures cover only the earlier loops.
        /// </summary>
        public IwStatus CreateTrimCurvesWithError(bool bAdjustTolerances, List<IwCurve> cpOptUVCurves,
            List<IwOrientationType> cpOptOrientations, out double rdMeanCurveSurfaceGap, out double rdMaxCurveSurfaceGap,
            out double rdMean3DVertexGap, out double rdMax3DVertexGap, out double rdMeanPSCurveCurveGap,
            out double rdMaxPSCurveCurveGap)
        {
            var eStatus = IwStatus.Success;
            rdMeanCurveSurfaceGap = 0.0;
            rdMaxCurveSurfaceGap = 0.0;
            rdMean3DVertexGap = 0.0;
            rdMax3DVertexGap = 0.0;
            rdMeanPSCurveCurveGap = 0.0;
            rdMaxPSCurveCurveGap = 0.0;

            int lApproxTotal = 0;
            try
            {
                foreach (var loopUse in EnumerateUpwardLoopuses())
                {
                    double dMeanDev = 0.0, dMaxDev = 0.0, dMean3DV = 0.0, dMax3DV = 0.0, dMeanPCG = 0.0, dMaxPCG = 0.0;
                    int lApprox = 0;
                    loopUse.CreateTrimCurves(bAdjustTolerances, cpOptUVCurves, cpOptOrientations,
                        out lApprox, out dMeanDev, out dMaxDev, out dMean3DV, out dMax3DV, out dMeanPCG,
                        out dMaxPCG,
                        out bool status);
                    if (status != true)
                        return IwStatus.Error;

                    if (lApprox != 0)
                    {
                        lApproxTotal += lApprox;

                        // A first loop with 3 approximations and mean 0.2 gives fraction 1 and
                        // mean 0.2. A second loop with 1 approximation and mean 0.6 gives fraction
                        // 0.25 and mean 0.6 × 0.25 + 0.2 × 0.75 = 0.3, the weighted mean of all
                        // four.
                        var fraction = (double) lApprox / (double) lApproxTotal;
                        rdMeanCurveSurfaceGap = dMeanDev * fraction + rdMeanCurveSurfaceGap * (1 - fraction);
                        rdMaxCurveSurfaceGap = Math.Max(dMaxDev, rdMaxCurveSurfaceGap);
                        rdMean3DVertexGap = dMean3DV * fraction + rdMean3DVertexGap * (1 - fraction);
                        rdMax3DVertexGap = Math.Max(dMax3DV, rdMax3DVertexGap);
                        rdMeanPSCurveCurveGap = dMeanPCG * fraction + rdMeanPSCurveCurveGap * (1 - fraction);
                        rdMaxPSCurveCurveGap = Math.Max(dMaxPCG, rdMaxPSCurveCurveGap);
                    }
                }
            }
            catch
            {
                eStatus = IwStatus.Error;
                IwAssert.Message("CreateTrimCurves Fails");
            }

            return eStatus;
        }

        /// <summary>
        /// Same merge as CreateTrimCurvesWithError, but the per-loop status is not checked, and an
        /// exception only logs a message, so the figures gathered up to that loop are returned.
        /// </summary>
        public void CreateTrimCurves(bool bAdjustTolerances, List<IwCurve> cpOptUVCurves, List<IwOrientationType> cpOptOrientations,
            out double rdMeanCurveSurfaceGap, out double rdMaxCurveSurfaceGap, out double rdMean3DVertexGap,
            out double rdMax3DVertexGap, out double rdMeanPSCurveCurveGap, out double rdMaxPSCurveCurveGap)
        {
            rdMeanCurveSurfaceGap = 0.0;
            rdMaxCurveSurfaceGap = 0.0;
            rdMean3DVertexGap = 0.0;
            rdMax3DVertexGap = 0.0;
            rdMeanPSCurveCurveGap = 0.0;
            rdMaxPSCurveCurveGap = 0.0;
            int lApproxTotal = 0;
            try
            {
                foreach (var pLoopUse in EnumerateUpwardLoopuses())
                {
                    double dMeanDev = 0.0, dMaxDev = 0.0, dMean3DV = 0.0, dMax3DV = 0.0, dMeanPCG = 0.0, dMaxPCG = 0.0;
                    int lApprox = 0;
                    pLoopUse.CreateTrimCurves(bAdjustTolerances, cpOptUVCurves, cpOptOrientations,
                        out lApprox, out dMeanDev, out dMaxDev, out dMean3DV, out dMax3DV,
                        out dMeanPCG, out dMaxPCG, out var status);
                    if (lApprox != 0)
                    {
                        lApproxTotal += lApprox;
                        var fraction = lApprox / (double) lApproxTotal;
                        rdMeanCurveSurfaceGap = dMeanDev * fraction + rdMeanCurveSurfaceGap * (1 - fraction);
                        rdMaxCurveSurfaceGap = Math.Max(dMaxDev, rdMaxCurveSurfaceGap);
                        rdMean3DVertexGap = dMean3DV * fraction + rdMean3DVertexGap * (1 - fraction);
                        rdMax3DVertexGap = Math.Max(dMax3DV, rdMax3DVertexGap);
                        rdMeanPSCurveCurveGap = dMeanPCG * fraction + rdMeanPSCurveCurveGap * (1 - fraction);
                        rdMaxPSCurveCurveGap = Math.Max(dMaxPCG, rdMaxPSCurveCurveGap);
                    }
                }
            }
            catch
            {
                IwAssert.Message("CreateTrimCurves Fails");
            }
        }

        /// <summary>
        /// Classifies without projection and without a temporary surface.
        /// </summary>
        public void CurveOnClassify(bool bDoPointClassify, IwCurveClass rCurveClassification)
        {
            CurveOnClassify(bDoPointClassify, rCurveClassification, false, null);
            rCurveClassification.OriginatingSurface = this.Surface;
        }

        /// <summary>
        /// Splits a curve into intervals and classifies them against the face. A face with no
        /// edges, asserted to be a sphere, torus or surface of revolution, puts the whole interval
        /// on the face. A 2D curve is clipped against the trim boundary in UV with a tolerance
        /// scaled to the domain. A 3D curve is intersected with the face's vertices and then with
        /// its edges. Afterwards, degenerate curves copy their start class to mid and end, and
        /// every interval with an unknown midpoint goes to ClassifyFaceInterval.
        /// </summary>
        public void CurveOnClassify(bool bDoPointClassify, IwCurveClass rCurveClassification,
            bool bUseProjection, IwSurface pTempSurface = null)
        {
            rCurveClassification.OriginatingSurface = this.Surface;
            if (!this.EnumerateEdges().Any())
            {
                var pSurface = this.Surface;
                IwAssert.IsTrue(pSurface is IwSphere || pSurface is IwTorus || pSurface is IwSurfOfRevolution);
                var pPeriodicUVDomain = pSurface.PeriodicUVDomain;
                var pCurveInterval = new IwCurveInterval(rCurveClassification.Interval);
                pCurveInterval.MidPointClass.ObjectUsed = this;
                pCurveInterval.MidPointClass.Deviation = 0.0;
                pCurveInterval.MidPointClass.PointClass = IwPointClassType.Face;
                rCurveClassification.InsertCurveInterval(pCurveInterval);
                return;
            }

            if (rCurveClassification.Curve.Dimension == 2)
            {
                var dTol = rCurveClassification.Tolerance;
                var domD = this.UVDomain.DiagonalVector;
                // A 2π by π domain gives 1e-6 × (1 + 6.283 + 3.142) ≈ 1.04e-5. The caller's
                // tolerance is restored after the boundary intersection.
                var dNewTol = 1.0e-06 * (1.0 + domD.x + domD.y);
                rCurveClassification.Tolerance = dNewTol;
                rCurveClassification.IntersectTSBound(this);
                rCurveClassification.Tolerance = dTol;
            }
            else
            {
                var apVertices = new List<IwVertex>();
                GetVertices(apVertices);
                var pSurface = this.Surface;
                rCurveClassification.IntersectVertices(apVertices, pSurface, bUseProjection, null);
                var apEdges = new List<IwEdge>();
                GetEdges(apEdges);
                rCurveClassification.IntersectEdges(apEdges, pSurface, bUseProjection, pTempSurface, false);
            }

            var lNumIntervals = rCurveClassification.Intervals.Count;

            for (var i = 0; i < rCurveClassification.Intervals.Count; i++)
            {
                var pIntervalInfo = rCurveClassification.Intervals[i];
                if (rCurveClassification.Curve.IsDegenerate())
                {
                    pIntervalInfo.MidPointClass = pIntervalInfo.StartPointClass;
                    pIntervalInfo.EndPointClass = pIntervalInfo.StartPointClass;
                }

                // Without point classification, the first interval whose start and end are both
                // unknown ends the pass, leaving it and all later intervals unclassified.
                if (!bDoPointClassify)
                {
                    if (pIntervalInfo.StartPointClass.PointClass == IwPointClassType.Unknown &&
                        pIntervalInfo.EndPointClass.PointClass == IwPointClassType.Unknown) return;
                }

                if (pIntervalInfo.MidPointClass.PointClass == IwPointClassType.Unknown)
                    rCurveClassification.ClassifyFaceInterval(i, bDoPointClassify, bUseProjection, this, null);
            }
        }

        /// <summary>
        /// Returns false only for the Unknown class and true for every other class.
        /// </summary>
        internal static bool IsKnownPointClass(IwCurveClass curveClass, double curveParam, IwPointClass testPointClass)
        {
            if (testPointClass.PointClass == IwPointClassType.Unknown) return false;
            _ = curveClass.CurveUV;
            return true;
        }

        /// <summary>
        /// Tests whether a curve leaving a point on an edge enters this face. Each edgeuse of the
        /// edge on this face's upward faceuse is tested with SectorClassifyCurveOn, using that
        /// edgeuse as both sector sides with opposite orientations. The first positive test sets
        /// the outputs and returns. rbPossibleProblem is raised if any test flags a problem. A 2D
        /// curve is first wrapped as a curve on this face's surface.
        /// </summary>
        public void EdgeCurveOnClassify(IwEdge cpEdge, double dEdgeParam, IwCurve crCurve, IwExtent1d crCurveInterval,
            IwOrientationType eCurveOrientation, double d3dTolerance, out bool rbIsInsideFace, out IwEdgeuse pEdgeuseFound,
            out bool rbPossibleProblem)
        {
            IwAssert.NotNull(cpEdge);
            rbPossibleProblem = false;
            pEdgeuseFound = null;
            rbIsInsideFace = false;
            var edgeuses = new List<IwEdgeuse>();
            cpEdge.GetEdgeuses(edgeuses);
            bool bIsInsideThis;
            bool bPossibleProblem;

            var pFU = UpwardFaceuse;
            var testCurve = crCurve;
            var curvOnSurf = new IwCrvOnSurf(crCurve, this.Surface);
            if (testCurve.Dimension == 2) testCurve = curvOnSurf;

            for (var i = 0; i < edgeuses.Count; i++)
            {
                var testEdgeuse = edgeuses[i];
                if (testEdgeuse.Face != this || testEdgeuse.Faceuse != pFU) continue;

                double dIgnoreTol = cpEdge.Tolerance;

                SectorClassifyCurveOn(testEdgeuse, dEdgeParam, dIgnoreTol,
                    IwOrientationType.SameOrientation,
                    testEdgeuse, dEdgeParam, dIgnoreTol,
                    IwOrientationType.OppositeOrientation,
                    testCurve, crCurveInterval, eCurveOrientation, d3dTolerance,
                    false, new IwVector2d(0.0, 0.0), out bIsInsideThis, out bPossibleProblem);

                if (bPossibleProblem) rbPossibleProblem = true;

                if (bIsInsideThis)
                {
                    pEdgeuseFound = testEdgeuse;
                    rbIsInsideFace = true;
                    return;
                }
            }
        }

        #region Fillet / FaceCutter

        /// <summary>
        /// Detects whether the face is a fillet between two rail faces. Only B-spline surfaces are
        /// tested, and if TestForFilletSurface agrees, iso boundaries are built along the rail
        /// direction. Each manifold edge with a tangent sector leads to its neighbour face. The
        /// edge midpoint is dropped onto both boundaries: a neighbour near boundary 0 is placed
        /// first, a neighbour near boundary 1 is appended. At least two rail faces make a fillet.
        /// rRailFaces is not cleared, so entries already in it also count.
        /// </summary>
        public void ExtractFillet(double d3DTolerance, double dTangencyTolDeg, out bool rbIsFillet,
            out int rlFilletCrossSection, out int rlFilletSolverType, out IwSrfParamType reFilletRailDirection,
            out bool rbNormalIsOutward, List<IwBSplineCurve> rUVRailsCurves, List<IwFace> rRailFaces)
        {
            rbIsFillet = false;
            rlFilletCrossSection = 0;
            rlFilletSolverType = 0;
            reFilletRailDirection = IwSrfParamType.UDirection;
            rbNormalIsOutward = false;
            var pThisSurface = Surface;

            if (!(pThisSurface is IwBSplineSurface)) return;

            var pBSplineSurface = pThisSurface.GetSplineRepresentation();
            IwAssert.NotNull(pBSplineSurface);
            pBSplineSurface.TestForFilletSurface(d3DTolerance, out bool bIsFillet,
                out rlFilletCrossSection, out rlFilletSolverType, out reFilletRailDirection, out rbNormalIsOutward);
            if (!bIsFillet) return;

            pBSplineSurface.CreateIsoBoundaries(reFilletRailDirection, d3DTolerance,
                out var sBoundary0, out var sBoundary1);
            var pEdges = new List<IwEdge>(32);
            var pTestFaces = new List<IwFace>(32);
            GetEdges(pEdges);
            for (var i = 0; i < pEdges.Count; i++)
            {
                var pEdge = pEdges[i];
                if (!pEdge.IsManifold()) continue;

                if (!pEdge.PrimaryEdgeuse.IsTangentSector(dTangencyTolDeg)) continue;

                pEdge.GetFaces(pTestFaces);

                IwFace? pTestFace = null;
                for (var j = 0; j < pTestFaces.Count; j++)
                    if (pTestFaces[j] != this)
                    {
                        pTestFace = pTestFaces[j];
                        break;
                    }

                // No neighbour other than this face was found, so the edge is skipped.
                if (pTestFace == null) continue;

                pEdge.PrimaryEdgeuse.NormalizedEvaluate(0.5, false, out var sPoint);

                // The drop tolerance is ten times the edge tolerance.
                sBoundary0.DropPoint(sBoundary0.NaturalInterval, sPoint, null, pEdge.Tolerance * 10, null,
                    out bool bDroppedPoint, out _, out _);
                if (bDroppedPoint) rRailFaces.Insert(0, pTestFace);

                sBoundary1.DropPoint(sBoundary1.NaturalInterval, sPoint, null, pEdge.Tolerance * 10, null,
                    out bDroppedPoint, out _, out _);
                if (bDroppedPoint == true) rRailFaces.Add(pTestFace);
            }

            if (rRailFaces.Count >= 2) rbIsFillet = true;
		}

		#endregion


	    #region Large Methods


        public void ExtractUVCurves(IwSurface pSurface, IwVector2d sUVStart, IwVector2d sUVEnd, double dChordHeightTolerance,
	        double dAngleToleranceDeg, List<int> rCurves, List<IwVector3d>? pOptPoints, List<IwBSplineCurve>? pOptCurves)
        {
        }


		#endregion


		#region VertexClassification

		/// <summary>
		/// Finds the vertexuse of cpVertex on the upward faceuse into which a curve leaves. The
		/// leaving part runs from the vertex parameter to the end for SameOrientation, else from
		/// the start to the vertex. No vertexuse gives null. A single vertexuse is returned unless
		/// bValidateSector is set, and a single strut vertexuse is returned even then. A loop
		/// vertexuse or a one-edge sector is returned as soon as it is met. Otherwise each sector
		/// is tested, and among several matches the one nearest in UV to the curve's start wins.
		/// </summary>
		public void FindVertexSector(IwVertex cpVertex, IwCurve cr3DCurve, IwCurve cpUVCurve, double dCurveParameterAtVertex,
            IwOrientationType eCurveOrientation, double dCurveTolerance, bool bValidateSector, out IwVertexuse rpVUOfSector,
            out bool rbPossibleProblem)
		{
			IwAssert.NotNull(cpVertex);

			IwCurve pCrOnS = cr3DCurve;
			if (pCrOnS.Dimension == 2)
				pCrOnS = new IwCrvOnSurf(cr3DCurve, Surface);
			
			var aUpwardVertexUsesOnVertex = new List<IwVertexuse>();
			var apVersOnSectorFace = new List<IwVertexuse>();
			var apVersInSector = new List<IwVertexuse>();

			rpVUOfSector = null;
			rbPossibleProblem = false;
			var sInterval = cr3DCurve.NaturalInterval;
			// A curve over [0, 10] that leaves the vertex at 4 uses [4, 10] for SameOrientation
			// and [0, 4] otherwise.
			if (eCurveOrientation == IwOrientationType.SameOrientation) //compute curve segment
				sInterval = new IwExtent1d(dCurveParameterAtVertex, sInterval.Max);
			else
				sInterval = new IwExtent1d(sInterval.Min, dCurveParameterAtVertex);


			var pUpFU = UpwardFaceuse;
			cpVertex.GetVertexuses(aUpwardVertexUsesOnVertex);

			for (var i = 0; i < aUpwardVertexUsesOnVertex.Count; i++)
			{
				var pVU = aUpwardVertexUsesOnVertex[i];
				var pChkFU = pVU.Faceuse;
				if (pVU.Faceuse == pUpFU)
					apVersOnSectorFace.Add(pVU);
			}

			if (apVersOnSectorFace.Count == 0) 
				return;
			if (apVersOnSectorFace.Count == 1 && !bValidateSector)
			{
				rpVUOfSector = apVersOnSectorFace[0]; //only vertexuse on this face - required
				return;
			}

			if (apVersOnSectorFace.Count == 1)
			{
				var pChkVU = apVersOnSectorFace[0];
				if (pChkVU.IsStrutVertexuse())
				{
					rpVUOfSector = pChkVU; //single strut vertexuse on this face
					return;
				}
			}

			var sUVExtent = UVDomain;
			var sUVRegion = sUVExtent.DiagonalVector;
			double dSmallLength = Math.Min(sUVRegion.x, sUVRegion.y); 
			for (var i = 0; i < apVersOnSectorFace.Count; i++)
			{
				var pVU = apVersOnSectorFace[i];
				double dIgnoreTol = cpVertex.Tolerance;
				if (pVU.IsLoopVertexuse())
				{
					rpVUOfSector = pVU;
					return;
				}

                
                var testEdgeUse = pVU.Edgeuse;
                var edgeBefore = testEdgeUse.Edge;

                // These are the edge parameters at the vertex. The edgeuse starts there, at the
                // interval minimum when it runs with its edge; the clockwise neighbour ends there,
                // at the maximum when it runs with its edge.
                var dParamBeforeVertex =(testEdgeUse.Orientation == IwOrientationType.SameOrientation) ? edgeBefore.Interval.Min : edgeBefore.Interval.Max;
 

                var testEdgeUseAfter = testEdgeUse.CWEdgeuse;
                var edgeAfter = testEdgeUseAfter.Edge;
               
                var dParamAfterVertex = (testEdgeUseAfter.Orientation == IwOrientationType.SameOrientation) ? edgeAfter.Interval.Max : edgeAfter.Interval.Min;
                var testEdgeRadial = testEdgeUse.Radial;
                // When the radial mate is the clockwise neighbour, only one edge meets the vertex
                // on this side, so the sector is found.
                if (testEdgeRadial == testEdgeUseAfter)
                {
					rpVUOfSector = pVU; //only single, radial edge at this vertex
					return; //vertex sector located.
				}

				var bLoop = false;
				var sActualPt = new IwVector2d(0.0, 0.0);

				if (testEdgeUse.UVTrimCurve != null) /*at vertex*/
				{
					testEdgeUse.NormalizedEvaluate(0.0, true, out var s3DActualPt);
					sActualPt.x = s3DActualPt.x; sActualPt.y = s3DActualPt.y;
					// A start that lies on the UV domain boundary within 1e-5 and is also a
					// surface singularity sets bLoop for the sector test and flags a possible
					// problem.
					if (sUVExtent.IsPoint2dOnBoundary(sActualPt, 1.0e-5) &&
					    Surface.IsSingularity(sActualPt, Tolerance, out _))
					{
						bLoop = true; //periodic surface edge
						rbPossibleProblem = true;
						sActualPt = new IwVector2d(s3DActualPt.x, s3DActualPt.y);
					}
				}
				else
				{
					var pSurface = Surface;
					// Without a UV trim curve, the UV domain corners Min and then Max are tried as
					// the vertex location, by evaluating the surface there and comparing the
					// result with the vertex point within the vertex tolerance.
					sActualPt = sUVExtent.Min;
					pSurface.EvaluatePoint(sActualPt, out var sP);

					if (sP.DistanceBetween(cpVertex.Point) < cpVertex.Tolerance)
					{
						if (pSurface.IsSingularity(sActualPt, Tolerance, out _))
						{
							bLoop = true; //periodic surface edge
							rbPossibleProblem = true;
						}
					}
					else
					{
						sActualPt = sUVExtent.Max;
						pSurface.EvaluatePoint(sActualPt, out sP);
						if (sP.DistanceBetween(cpVertex.Point) < cpVertex.Tolerance)
						{
							if (pSurface.IsSingularity(sActualPt, Tolerance, out _))
							{
								bLoop = true; //periodic surface edge
								rbPossibleProblem = true;
							}
						}
					}
				}

				bool bDummyPossProb = false;
				SectorClassifyCurveOn(testEdgeUse, dParamBeforeVertex, dIgnoreTol, IwOrientationType.SameOrientation,
					testEdgeUseAfter, dParamAfterVertex, dIgnoreTol, IwOrientationType.OppositeOrientation,
					pCrOnS, sInterval, eCurveOrientation, dCurveTolerance, bLoop, sActualPt, out var bIsInsideThis,
					out bDummyPossProb);
				if (bDummyPossProb) rbPossibleProblem = true;
				if (bIsInsideThis)
					apVersInSector.Add(pVU);
			}

			if (apVersInSector.Count > 0)
			{
				rpVUOfSector = apVersInSector[0];

				// Several sectors accept the curve, so the one nearest in UV to the curve's start
				// is chosen.
				if (apVersInSector.Count > 1)
				{
					var pUVCurve = cpUVCurve;
					if (pUVCurve == null && cr3DCurve.Dimension == 2)
						pUVCurve = cr3DCurve;

					var sStartCurveTestPoint = new IwVector2d(0.0, 0.0);

					if (pUVCurve != null)
					{
						IwVector3d s3DPt = new IwVector3d();
						pUVCurve.EvaluatePoint(dCurveParameterAtVertex, out s3DPt);
						sStartCurveTestPoint.x = s3DPt.x;
						sStartCurveTestPoint.y = s3DPt.y;
					}
					else
					{
                        // Taking the point 1% into the leaving part, or 99% in the reversed case,
                        // keeps it next to the vertex on the leaving side. The point is then
                        // solved onto the surface to get its UV position.
                        const double dStartShiftToward2ndPoint = 0.01;
                        double dEvalParam = dStartShiftToward2ndPoint;

						if (eCurveOrientation != IwOrientationType.SameOrientation)
							dEvalParam = 1.0 - dEvalParam;

						var s3DPt = new IwVector3d();
						cr3DCurve.EvaluatePoint(sInterval.Evaluate(dEvalParam), out s3DPt);
						const int dimension = 4;
						using var checkout = ObjectPool.CheckoutList<IwSolution>(dimension, out var apsSolutions);
						IwSurface pSurface = Surface;								
						pSurface.GlobalPointSolve(sUVExtent, IwSolverOperationType.Minimize, s3DPt, Tolerance, null,
							IwSolutionRequestedType.Single, apsSolutions);
						
						// Without a surface solution, the first match stays selected and a
						// possible problem is reported.
						if (apsSolutions.Count == 0)
						{
							rbPossibleProblem = true;
							return; //problem classifying the UV curve.  Just return 
						}

						var pSol = apsSolutions[0];
						sStartCurveTestPoint.x = pSol.m_vStart[0];
						sStartCurveTestPoint.y = pSol.m_vStart[1];
					}

					// Starts above any distance; the search stops early once a match lies within
					// 1e-5.
					double dMinDist = 1.7976931348623158e+307;
					this.Surface.Copy(out var pSurfaceCopy);
					for (int i = 0; i < apVersInSector.Count; i++)
					{
						var pVU = apVersInSector[i];
						var sUVVersPt = new IwVector2d();
						pVU.ComputeUVPoint(ref sUVVersPt, pSurfaceCopy);
						var dTestDist = sUVVersPt.DistanceBetween(sStartCurveTestPoint);
						if (dTestDist < dMinDist)
						{
							dMinDist = dTestDist;
							rpVUOfSector = pVU;
							if (dMinDist < 1.0e-5) break; //close enough, stop the search
						}
					}
				}
			}
		}

        /// <summary>
        /// Same sector search as FindVertexSector, but the candidates are the vertexuses of the
        /// given vertexuse's vertex that sit on upward faceuses of any face whose surface equals
        /// the given vertexuse's face surface. The UV domain, surface and tolerance used in the
        /// checks are still this face's.
        /// </summary>
        public void FindVertexuseSectorOnSurfaceOfUpwardFaceuse(IwVertexuse vertexuse, 
            IwCurve cr3DCurve, IwCurve? cpUVCurve, double dCurveParameterAtVertex,
            IwOrientationType eCurveOrientation, double dCurveTolerance, bool bValidateSector, out IwVertexuse? rpVUOfSector, out bool rbPossibleProblem)
        {

            IwAssert.NotNull(vertexuse);

            IwCurve pCrOnS = cr3DCurve;
            if (pCrOnS.Dimension == 2)
                pCrOnS = new IwCrvOnSurf(cr3DCurve, Surface);

            var aUpwardVertexUsesOnVertex = new List<IwVertexuse>();
            var apVersOnSectorFace = new List<IwVertexuse>();
            var apVersInSector = new List<IwVertexuse>();

            rpVUOfSector = null;
            rbPossibleProblem = false;
            var sInterval = cr3DCurve.NaturalInterval;
            if (eCurveOrientation == IwOrientationType.SameOrientation) //compute curve segment
                sInterval = new IwExtent1d(dCurveParameterAtVertex, sInterval.Max);
            else
                sInterval = new IwExtent1d(sInterval.Min, dCurveParameterAtVertex);

            var pUpFU = vertexuse.Faceuse;
            vertexuse.Vertex.GetVertexuses(aUpwardVertexUsesOnVertex);

            for (var i = 0; i < aUpwardVertexUsesOnVertex.Count; i++)
            {
                var pVU = aUpwardVertexUsesOnVertex[i];
                var pChkFU = pVU.Faceuse;
                if (pVU.Faceuse == pVU.Faceuse.Face.UpwardFaceuse && 
                    pVU.Faceuse.Face.Surface == pUpFU.Face.Surface)
                    apVersOnSectorFace.Add(pVU);
            }

            if (apVersOnSectorFace.Count == 0)
                return;
            if (apVersOnSectorFace.Count == 1 && !bValidateSector)
            {
                rpVUOfSector = apVersOnSectorFace[0]; //only vertexuse on this face - required
                return;
            }

            if (apVersOnSectorFace.Count == 1)
            {
                var pChkVU = apVersOnSectorFace[0];
                if (pChkVU.IsStrutVertexuse())
                {
                    rpVUOfSector = pChkVU; //single strut vertexuse on this face
                    return;
                }
            }

            var sUVExtent = UVDomain;
            var sUVRegion = sUVExtent.DiagonalVector;
            double dSmallLength = Math.Min(sUVRegion.x, sUVRegion.y);
            for (var i = 0; i < apVersOnSectorFace.Count; i++)
            {
                var pVU = apVersOnSectorFace[i];
                double dIgnoreTol = vertexuse.Vertex.Tolerance;
                if (pVU.IsLoopVertexuse())
                {
                    rpVUOfSector = pVU;
                    return;
                }


                var testEdgeUse = pVU.Edgeuse;
                var edgeBefore = testEdgeUse.Edge;

                var dParamBeforeVertex = (testEdgeUse.Orientation == IwOrientationType.SameOrientation) ? edgeBefore.Interval.Min : edgeBefore.Interval.Max;

                var testEdgeUseAfter = testEdgeUse.CWEdgeuse;
                var edgeAfter = testEdgeUseAfter.Edge;

                var dParamAfterVertex = (testEdgeUseAfter.Orientation == IwOrientationType.SameOrientation) ? edgeAfter.Interval.Max : edgeAfter.Interval.Min;
                var testEdgeRadial = testEdgeUse.Radial;
                if (testEdgeRadial == testEdgeUseAfter)
                {
                    rpVUOfSector = pVU; //only single, radial edge at this vertex
                    return; //vertex sector located.
                }

                var bLoop = false;
                var sActualPt = new IwVector2d(0.0, 0.0);

                if (testEdgeUse.UVTrimCurve != null) /*at vertex*/
                {
                    testEdgeUse.NormalizedEvaluate(0.0, true, out var s3DActualPt);
                    sActualPt.x = s3DActualPt.x; sActualPt.y = s3DActualPt.y;
                    if (sUVExtent.IsPoint2dOnBoundary(sActualPt, 1.0e-5) &&
                        Surface.IsSingularity(sActualPt, Tolerance, out _))
                    {
                        bLoop = true; //periodic surface edge
                        rbPossibleProblem = true;
                        sActualPt = new IwVector2d(s3DActualPt.x, s3DActualPt.y);
                    }
                }
                else
                {
                    var pSurface = Surface;
                    sActualPt = sUVExtent.Min;
                    pSurface.EvaluatePoint(sActualPt, out var sP);

                    if (sP.DistanceBetween(vertexuse.Vertex.Point) < vertexuse.Vertex.Tolerance)
                    {
                        if (pSurface.IsSingularity(sActualPt, Tolerance, out _))
                        {
                            bLoop = true; //periodic surface edge
                            rbPossibleProblem = true;
                        }
                    }
                    else
                    {
                        sActualPt = sUVExtent.Max;
                        pSurface.EvaluatePoint(sActualPt, out sP);
                        if (sP.DistanceBetween(vertexuse.Vertex.Point) < vertexuse.Vertex.Tolerance)
                        {
                            if (pSurface.IsSingularity(sActualPt, Tolerance, out _))
                            {
                                bLoop = true; //periodic surface edge
                                rbPossibleProblem = true;
                            }
                        }
                    }
                }

                bool bDummyPossProb = false;
                SectorClassifyCurveOn(testEdgeUse, dParamBeforeVertex, dIgnoreTol, IwOrientationType.SameOrientation,
                    testEdgeUseAfter, dParamAfterVertex, dIgnoreTol, IwOrientationType.OppositeOrientation,
                    pCrOnS, sInterval, eCurveOrientation, dCurveTolerance, bLoop, sActualPt, out var bIsInsideThis,
                    out bDummyPossProb);
                if (bDummyPossProb) rbPossibleProblem = true;
                if (bIsInsideThis)
                    apVersInSector.Add(pVU);
            }

            if (apVersInSector.Count > 0)
            {
                rpVUOfSector = apVersInSector[0];

                if (apVersInSector.Count > 1)
                {
                    var pUVCurve = cpUVCurve;
                    if (pUVCurve == null && cr3DCurve.Dimension == 2)
                        pUVCurve = cr3DCurve;

                    var sStartCurveTestPoint = new IwVector2d(0.0, 0.0);

                    if (pUVCurve != null)
                    {
                        IwVector3d s3DPt = new IwVector3d();
                        pUVCurve.EvaluatePoint(dCurveParameterAtVertex, out s3DPt);
                        sStartCurveTestPoint.x = s3DPt.x;
                        sStartCurveTestPoint.y = s3DPt.y;
                    }
                    else
                    {
                        const double dStartShiftToward2ndPoint = 0.01;
                        double dEvalParam = dStartShiftToward2ndPoint;

                        if (eCurveOrientation != IwOrientationType.SameOrientation)
                            dEvalParam = 1.0 - dEvalParam;

                        var s3DPt = new IwVector3d();
                        cr3DCurve.EvaluatePoint(sInterval.Evaluate(dEvalParam), out s3DPt);
                        const int dimension = 4;
                        using var checkout = ObjectPool.CheckoutList<IwSolution>(dimension, out var apsSolutions);
                        IwSurface pSurface = Surface;
                        pSurface.GlobalPointSolve(sUVExtent, IwSolverOperationType.Minimize, s3DPt, Tolerance, null,
                            IwSolutionRequestedType.Single, apsSolutions);

                        if (apsSolutions.Count == 0)
                        {
                            rbPossibleProblem = true;
                            return; //problem classifying the UV curve.  Just return 
                        }

                        var pSol = apsSolutions[0];
                        sStartCurveTestPoint.x = pSol.m_vStart[0];
                        sStartCurveTestPoint.y = pSol.m_vStart[1];
                    }

                    double dMinDist = 1.7976931348623158e+307;
                    this.Surface.Copy(out var pSurfaceCopy);
                    for (int i = 0; i < apVersInSector.Count; i++)
                    {
                        var pVU = apVersInSector[i];
                        var sUVVersPt = new IwVector2d();
                        pVU.ComputeUVPoint(ref sUVVersPt, pSurfaceCopy);
                        var dTestDist = sUVVersPt.DistanceBetween(sStartCurveTestPoint);
                        if (dTestDist < dMinDist)
                        {
                            dMinDist = dTestDist;
                            rpVUOfSector = pVU;
                            if (dMinDist < 1.0e-5) break; //close enough, stop the search
                        }
                    }
                }
            }
        }

		#endregion

		#region DetailedMethods

        /// <summary>
        /// Reverses which side of the surface the face uses. Each loop is pointed at its other
        /// loopuse, m_pFU moves to the mate, and the two orientations are exchanged, so the new
        /// upward faceuse is SameOrientation as UpwardFaceuse requires. The surface and UV domain
        /// are unchanged.
        /// </summary>
        public void FlipFaceOrientation()
        {
            using var editScoper = new EditScoper(this);

            var pFU = UpwardFaceuse;
            IwAssert.NotNull(pFU);

            var pFUother = pFU.OtherFaceuse;
            IwAssert.NotNull(pFUother);

            var pLoops = new List<IwLoop>();

            GetLoops(pLoops);
            for (var i = 0; i < pLoops.Count; i++)
            {
                var pLoop = pLoops[i];
                IwAssert.NotNull(pLoop);
                pLoop.GetLoopuses(out var pExistFUuse, out var pOtherFUuse);
                IwAssert.NotNull(pExistFUuse);
                IwAssert.NotNull(pOtherFUuse);
                pLoop.m_pLU = pOtherFUuse;
            }

            m_pFU = pFUother;

            pFU.m_eOrientation = IwOrientationType.OppositeOrientation;
            pFUother.m_eOrientation = IwOrientationType.SameOrientation;
        }

        /// <summary>
        /// Fills the gaps around closed vertexuses in a face with straight lines joining the two gap ends.
        /// </summary>
        public void FillVertexGaps()
        {
            // Each edgeuse's start is compared with the end of its clockwise neighbour. A junction
            // is a gap only when the 3D points are farther apart than the vertex tolerance and the
            // UV points are more than 1e-5 apart. A 2D line bridges the gap and is lifted to 3D at
            // a tenth of the edge tolerance. The adjacent edge whose end lies farther from the
            // vertex is split 1% from its vertex end, and the new piece touching the vertex takes
            // the lifted curve and the UV line. A split that fails or throws skips that gap.
            IwSurface surface = Surface;
            IwExtent2d UVExtent = UVDomain;
            List<IwLoopuse> loopUses = new List<IwLoopuse>();
            List<IwEdgeuse> edgeUses = new List<IwEdgeuse>();
            
            GetUpwardLoopuses(loopUses);

            for (int k = 0; k < loopUses.Count; k++)
            {
                // The edgeuse list is taken before any split, so edges created by splits are not
                // revisited in this pass.
                loopUses[k].GetEdgeuses(edgeUses);
                if(edgeUses.Count == 0) continue;
                for (int i = 0; i < edgeUses.Count; i++)
                {
	                IwEdgeuse pEdgeuseAft = edgeUses[i];
	                IwEdgeuse pCWEdgeuse = pEdgeuseAft.CWEdgeuse;
	                pEdgeuseAft.NormalizedEvaluate(0.0, false, out var sPointAft);
	                pCWEdgeuse.NormalizedEvaluate(1.0, false, out var sPointBef);
	                IwVertex pVertex = pEdgeuseAft.Vertexuse.Vertex;
	                var dTol = pVertex.Tolerance;
	                if (sPointAft.DistanceBetween(sPointBef) < dTol)
		                continue;
	                pEdgeuseAft.NormalizedEvaluate(0.0, true, out var sPointAftSrf);
	                pCWEdgeuse.NormalizedEvaluate(1.0, true, out var sPointBefSrf);
	                if (sPointAftSrf.DistanceBetween(sPointBefSrf) < 1.0e-5)
		                continue;
	                IwCurve pNewCurveUV = IwCurve.CreateLineSegment((byte)2, true, sPointAftSrf, sPointBefSrf);

	                surface.LiftCurve(UVExtent, pNewCurveUV, pNewCurveUV.NaturalInterval, pEdgeuseAft.Edge.Tolerance / 10, out var dMaxError, out var pNew3DCurve, true);
	                var eParam = pEdgeuseAft.Edge.Interval;
	                // Composite making on the brep is switched off before the split.
	                pEdgeuseAft.Edge.Brep.MakeComposites = false;
	                IwEdge pEdge0, pEdge1;
	                IwVertex pVertex0;

	                // The edge split is the one whose end lies farther from the vertex:
	                // pEdgeuseAft when its start is farther, otherwise the clockwise neighbour.
	                if (pVertex.Point.DistanceBetween(sPointAft) > pVertex.Point.DistanceBetween(sPointBef))
	                {
		                var dParamSplit = eParam.Evaluate(0.01);

		                // pEdgeuseAft starts at the vertex, so 1% into its interval is next to the
		                // vertex for SameOrientation and 99% for OppositeOrientation. The
		                // clockwise neighbour ends at the vertex, which mirrors the choice.
		                if (pEdgeuseAft.Orientation == IwOrientationType.OppositeOrientation)
			                dParamSplit = eParam.Evaluate(0.99);

		                try
		                {
			                var status = pEdgeuseAft.Edge.Brep.MakeVertexSplitEdge(pEdgeuseAft.Edge, dParamSplit,
				                out pEdge0, out pEdge1, out pVertex0);
			                if (status != IwStatus.Success) continue;
		                }
		                catch
		                {
			                continue;
		                }
	                }
	                else
	                {
		                eParam = pCWEdgeuse.Edge.Interval;
		                var dParamSplit = eParam.Evaluate(0.99);

		                if (pCWEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
			                dParamSplit = eParam.Evaluate(0.01);

		                try
		                {
			                var status = pCWEdgeuse.Edge.Brep.MakeVertexSplitEdge(pCWEdgeuse.Edge, dParamSplit,
				                out pEdge0, out pEdge1, out pVertex0);
			                if (status != IwStatus.Success) continue;
		                }
		                catch
		                {
			                continue;
		                }
	                }

	                // The piece whose other end is the original vertex is the short piece between
	                // the vertex and the split point.
	                if (pEdge0.GetOtherVertex(pVertex0) == pVertex)
	                {
		                pEdge0.Replace3DCurve(pNew3DCurve);
		                pEdge0.PrimaryEdgeuse.SetUVTrimCurve(pNewCurveUV, dMaxError);
	                }
	                else
	                {
		                pEdge1.Replace3DCurve(pNew3DCurve);
		                pEdge1.PrimaryEdgeuse.SetUVTrimCurve(pNewCurveUV, dMaxError);
	                }
                }
            }
        }

        /// <summary>
        /// Clears rFaces and fills it from EnumerateAdjacentFaces.
        /// </summary>
        public void GetAdjacentFaces(bool useVertexAdjacencyAlso, List<IwFace> rFaces)
        {
            rFaces.Clear();

            foreach (var f in EnumerateAdjacentFaces(useVertexAdjacencyAlso))
            {
                rFaces.Add(f);
            }
        }
        
        /// <summary>
        /// Yields each face reached through a SameOrientation edgeuse of this face's edges, once
        /// per face, paired with the first edge that led to it. Unlike EnumerateAdjacentFaces, this
        /// face is not excluded in advance.
        /// </summary>
        public IEnumerable<(IwFace face, IwEdge linkingEdge)> EnumerateAdjacentFacesWithEdges()
        {
            var uniqueFaces = new HashSet<IwFace>();
            
            //Check neighbouring faces via edges
            foreach (var edge in EnumerateEdges())
            {
                foreach (var edgeuse in edge.EnumerateEdgeuses().Where(eu=>eu.Orientation == IwOrientationType.SameOrientation))
                {
                    var neighbourFace = edgeuse.Face;
                    if (neighbourFace is not null && uniqueFaces.Add(neighbourFace))
                    {
                        yield return (neighbourFace, edgeuse.Edge);
                    }
                }
            }
        }
        
        
        /// <summary>
        /// This face is added to the set first so it is never yielded. Edge neighbours come first;
        /// with useVertexAdjacencyAlso, faces meeting the start vertex of any upward edgeuse
        /// follow. Each face is yielded once, lazily, as the caller iterates.
        /// </summary>
        public IEnumerable<IwFace> EnumerateAdjacentFaces(bool useVertexAdjacencyAlso)
        {
            var uniqueFaces = new HashSet<IwFace>();
            
            //Add own face to really make sure it is not returned
            uniqueFaces.Add(this);
            //Check neighbouring faces via edges
            foreach (var edge in EnumerateEdges())
            {
                foreach (var edgeuse in edge.EnumerateEdgeuses().Where(eu=>eu.Orientation == IwOrientationType.SameOrientation))
                {
                    var neighbourFace = edgeuse.Face;
                    if (neighbourFace is not null && uniqueFaces.Add(neighbourFace))
                    {
                        yield return neighbourFace;
                    }
                }
            }
            
            if(!useVertexAdjacencyAlso)yield break;
            //Check faces via vertexuses
            foreach (var edgeuse in UpwardFaceuse.EnumerateEdgeuses())
            {
                var vertex = edgeuse.Vertexuse.Vertex;
                foreach (var vertexAdjacentFace in vertex.EnumerateFaces())
                {
                    if (vertexAdjacentFace is not null && uniqueFaces.Add(vertexAdjacentFace))
                    {
                        yield return vertexAdjacentFace;
                    }
                }
            }
        }
        

        /// <summary>
        /// Chains loose curves into loops by matching ends to starts. The first remaining curve
        /// opens a loop, and the first remaining curve whose start lies within tolerance of the
        /// current end is appended, until none matches. Curves are never reversed, so a curve that
        /// matches only end to end opens a new loop, and every recorded orientation is
        /// SameOrientation. The input is copied and left intact, and outputs are appended without
        /// clearing. For example, A from P to Q, B from R to S and C from Q to R give one loop A,
        /// C, B with count 3.
        /// </summary>
        public static void FormCurvesIntoTrimBoundary(List<IwCurve> originalCurveBag, double tolerance,
            List<int> loops, List<IwCurve> orderedCurves, List<IwOrientationType> curveOrients)
        {
            var pCrvBag = new List<IwCurve>();
            pCrvBag.AddRange(originalCurveBag);

            while (pCrvBag.Count > 0)
            {
                var pCrv = pCrvBag[0];
                pCrvBag.RemoveAt(0);

                orderedCurves.Add(pCrv);
                curveOrients.Add(IwOrientationType.SameOrientation);
                var lNumInLoop = 1;
                var bAllFound = false;
                var sPoint = pCrv.EndPoint;
                while (!bAllFound)
                {
                    IwCurve? pTestCrv = null;

                    for (var i = 0; i < pCrvBag.Count; i++)
                    {
                        var pTestCrv0 = pCrvBag[i];
                        if (pTestCrv0.StartPoint.DistanceBetween(sPoint) < tolerance)
                        {
	                        pTestCrv = pTestCrv0;
	                        pCrvBag.RemoveAt(i);
                            break;
                        }
                    }

                    if (pTestCrv == null)
                        break;

                    orderedCurves.Add(pTestCrv);
                    curveOrients.Add(IwOrientationType.SameOrientation);
                    lNumInLoop++;
                    sPoint = pTestCrv.EndPoint;
                }

                loops.Add(lNumInLoop);
            }
        }
        #endregion

        #region publicmethods

        /// <summary>
        /// Returns the upward faceuse first and its mate second, asserting that both exist.
        /// </summary>
        public void GetFaceuses(out IwFaceuse rpFaceuse1, out IwFaceuse rpFaceuse2)
        {
            IwAssert.IsTrue(m_pFU != null);
            rpFaceuse1 = m_pFU;
            rpFaceuse2 = m_pFU.OtherFaceuse;
            IwAssert.IsTrue(rpFaceuse2 != null);
        }

        /// <summary>
        /// Reached through the upward faceuse's shell, so the UpwardFaceuse assertions apply here
        /// too.
        /// </summary>
        public override IwBrep? Brep => UpwardFaceuse.Shell!.Brep;

        /// <summary>
        /// The getter asserts that a surface is set. The setter only stores the reference;
        /// ConvertSurfaceToAnalytics sets the new surface's owner itself.
        /// </summary>
        public virtual IwSurface Surface
        {
            get
            {
                IwAssert.IsTrue(m_pSurface != null);
                return m_pSurface;
            }
            set => m_pSurface = value;
        }

        public IwExtent2d UVDomain
        {
            get => m_vUVDomain;
            set => m_vUVDomain = value;
        }


        /// <summary>
        /// Asserts that the faceuse exists and is SameOrientation.
        /// </summary>
        public IwFaceuse UpwardFaceuse
        {
            get
            {
                var result = m_pFU;
                IwAssert.IsTrue(result != null);
                IwAssert.IsTrue(result.Orientation == IwOrientationType.SameOrientation);
                return result;
            }
        }

        /// <summary>
        /// The upward faceuse when the surface normal points outward, otherwise its mate.
        /// </summary>
        public IwFaceuse? OutwardFaceuse => this.SurfaceNormalIsOutward() ? UpwardFaceuse : UpwardFaceuse?.OtherFaceuse;

        /**\brief Returns an enumerable of both faceuses for the face
         */
        public IEnumerable<IwFaceuse> EnumerateFaceuses()
        {
            // Yields the upward faceuse and then its mate, lazily.
            var upwardFaceUse = UpwardFaceuse;
            yield return upwardFaceUse;
            yield return upwardFaceUse.OtherFaceuse;
        }
        
        
        public List<IwLoop> GetLoops()
        {
            var loops = new List<IwLoop>();
            GetLoops(loops);
            return loops;
        }
        /**\brief Returns the loops that exist on the face.
        \param rLoops an output reference to an existing \ref IwLoop array.
        \see IwLoop
        \see IwFace::OuterLoop
        \see IwFace::InnerLoops
         */
        public void GetLoops(List<IwLoop> rLoops)
        {
            // Clears rLoops and fills it with one loop per upward loopuse.
            rLoops.Clear();
            rLoops.AddRange(EnumerateLoops());
        }
        /// <summary>
        /// Enumerate all of the loops that exist on the face
        /// </summary>
        public IEnumerable<IwLoop> EnumerateLoops()
        {
            return m_pFU.EnumerateLoopuses().Select(lu => lu.Loop);
        }

        /**\brief Returns the number of loops this face contains.
        \return the number of loops this face contains.
        \see IwFace::GetLoops
        \see IwFace::OuterLoop
        \see IwFace::InnerLoops
         */
        public int LoopsCount()
        {
            // Counts the upward faceuse's loopuses, one per loop.
            var pLu = m_pFU.LoopuseList;
            return pLu.Count;
        }

        /**\brief Returns the outer loop of the face.
        \see IwFace::GetLoops
        \see IwFace::InnerLoops
         */
        public IwLoop? OuterLoop => m_pFU.OuterLoop;

        /**\brief Returns an enumerable of the inner loops of the face.
        \see IwFace::GetLoops
        \see IwFace::OuterLoop
         */
        public IEnumerable<IwLoop> InnerLoops => m_pFU.InnerLoops;

        /**\brief Gets or sets the tolerance of the face.
         */
        public double Tolerance { 
            get => m_dTol;
            set => m_dTol = value;
        }

        public IEnumerable<IwEdgeuse> EnumerateUpwardEdgeuses()
        {
            // Flattens the edgeuses of every upward loopuse, loop by loop.
            return m_pFU.EnumerateLoopuses().SelectMany(lu => lu.EnumerateEdgeuses());
        }

        public List<IwLoopuse> GetUpwardLoopuses()
        {
            var loopUses = new List<IwLoopuse>();
            GetUpwardLoopuses(loopUses);
            return loopUses;
        }
        public virtual void GetUpwardLoopuses(List<IwLoopuse> rLoopuses)
        {
            UpwardFaceuse.GetLoopuses(rLoopuses);
        }

        public virtual IEnumerable<IwLoopuse> EnumerateUpwardLoopuses()
        {
            return UpwardFaceuse.EnumerateLoopuses();
        }

        public IwVector3d GetNormal()
        {
            // The normal is sampled at the midpoint of UVDomain and negated when the surface
            // normal does not point outward.
            Surface.EvaluateNormal(UVDomain.Mid, true, true, out var vNormal);
            if (!SurfaceNormalIsOutward()) return -vNormal;
            return vNormal;
        }

        public bool SurfaceNormalIsOutward()
        {
            // A missing faceuse, shell or region compares unequal to false and so counts as
            // outward; only an existing region that is not a void region gives false.
            return UpwardFaceuse?.Shell?.Region?.IsVoidRegion != false;
        }

        public List<IwVertex> GetVertices()
        {
            var vertices = new List<IwVertex>();
            GetVertices(vertices);
            return vertices;
        }
        /// <summary>
        /// Vertices are not deduplicated across loops here, unlike in EnumerateVertices.
        /// </summary>
        public virtual void GetVertices(List<IwVertex> rVertices)
        {
            rVertices.Clear();

            var pFU = UpwardFaceuse;
            var apLoopuses = new List<IwLoopuse>();

            var aVertices = new List<IwVertex>();
            pFU.GetLoopuses(apLoopuses);
            for (var jLoop = 0; jLoop < apLoopuses.Count; jLoop++)
            {
                var pLU = apLoopuses[jLoop];
                {
                    pLU.GetVertices(aVertices);
                    rVertices.AddRange(aVertices);
                }
            }
        }
        
        /// <summary>
        /// Enumerates the Face's vertices
        /// </summary>
        public virtual IEnumerable<IwVertex> EnumerateVertices()
        {
            // The marker lets each vertex through once. The using inside an iterator disposes it
            // when enumeration finishes or is abandoned.
            using var marker = IwTopology.GetMarker();
            var pFU = UpwardFaceuse;
            if (pFU is null) yield break;
            foreach (var pLU in pFU.EnumerateLoopuses())
            {
                foreach (var pVU in pLU.EnumerateVertexuses())
                {
                    var pV = pVU.Vertex;
                    if (pV is not null && marker.TryMark(pV)) yield return pV;
                }
            }
        }

        public List<IwEdge> GetEdges()
        {
            var edges = new List<IwEdge>();
            GetEdges(edges);
            return edges;
        }

        public virtual void GetEdges(List<IwEdge> rEdges)
        {
            rEdges.Clear();
            rEdges.AddRange(EnumerateEdges());
        }
        
        /// <summary>
        /// Enumerates the edge's on the face.
        /// </summary>
        public virtual IEnumerable<IwEdge> EnumerateEdges()
        {
            // No deduplication happens at this level; any repeats from lu.EnumerateEdges pass
            // through.
            var pFU = UpwardFaceuse;
            foreach (var lu in pFU.EnumerateLoopuses())
            {
                foreach (var edge in lu.EnumerateEdges())
                {
                    yield return edge;
                }
            }
        }

        /** Inserts the specified loop into the correct location in the face.
        The correct location is either in the first position (if insertAtBeginning is true) or in the
        last position (if insertAtBeginning is false).
        \param pLoopToInsert the loop to insert.
        \param insertAtBeginning insert the loop at the beginning or end.
        \see IwFace::RemoveLoop
         */
        public void InsertLoop(IwLoop pLoopToInsert, bool insertAtBeginning = false)
        {
            // The first loopuse returned joins the upward faceuse's list, and its mate joins the
            // other faceuse's list at the same end, which keeps both lists parallel. Inserting at
            // the beginning makes the loop the list head, which HasConsistentTrimming treats as
            // the outer loop.
            using var editScoper = new EditScoper(this);

            pLoopToInsert.GetLoopuses(out var pFUuse, out var pFUuseMate);

            GetFaceuses(out var existFU, out var otherFU);

            if (!insertAtBeginning)
            {
                existFU.LoopuseList.PostInsert(pFUuse);
                otherFU.LoopuseList.PostInsert(pFUuseMate);
            }
            else
            {
                existFU.LoopuseList.PreInsert(pFUuse);
                otherFU.LoopuseList.PreInsert(pFUuseMate);
            }
        }

        /** Returns true if the face is flagged as naturally trimmed.
        \see IwFace::SetIsNaturallyTrimmed
        \see IwFace::FindIfNaturallyTrimmed
         */
        public bool IsNaturallyTrimmed()
        {
            // Returns only the stored flag; FindIfNaturallyTrimmed computes the value and
            // SetIsNaturallyTrimmed stores it.
            return m_bNaturalTrimming;
        }
        #endregion

        #region protectedmethods

        /**\brief Intersects two faces of arbitrary topology and determines their intersections
         */
        public unsafe void FaceIntersect(IwFace pOtherFace, double d3DApproximationTolerance, double pdAngleToleranceDeg,
            List<IwCurve> r3DCurves, List<IwCurve>? pOptThisUVCurves, List<IwCurve>? pOptOtherUVCurves,
            List<IwVector3d>? pOpt3DPoints, List<IwCurveClass>? pOptThisCrvClasses,
            List<IwCurveClass>? pOptOtherCrvClasses)
        {
            // All outputs except pOpt3DPoints are cleared; that list is appended to. The surfaces
            // are intersected over both UV domains, with the angle tolerance converted to radians
            // (1 degree becomes about 0.01745). Each raw intersection curve is classified on both
            // faces with its matching UV curve, and ExtractGeometry derives the output pieces from
            // the two classifications. One class object per raw curve is added, so the class lists
            // line up with the raw curves, not with the returned curves.
            r3DCurves.Clear();
            pOptThisUVCurves?.Clear();
            pOptOtherUVCurves?.Clear();
            pOptThisCrvClasses?.Clear();
            pOptOtherCrvClasses?.Clear();

            var apRes3DCurves = new List<IwCurve>();
            var apResThisUVCurves = new List<IwCurve>();
            var apResOtherUVCurves = new List<IwCurve>();
            var aClosestMapped = new List<double>();
            var aoverlapType = new List<IwTsectCurveType>();
            Span<bool> bSurfFlag = stackalloc bool[2] {true, true};
            this.Surface.GlobalSurfaceIntersect(this.UVDomain, pOtherFace.Surface, pOtherFace.UVDomain, bSurfFlag,
                d3DApproximationTolerance, pdAngleToleranceDeg * Math.PI / 180, apRes3DCurves, apResThisUVCurves,
                apResOtherUVCurves, aoverlapType, aClosestMapped);

            for (var i = 0; i < apRes3DCurves.Count; i++)
            {
                var p3DCurve = apRes3DCurves[i];
                var pThisUVCurveForward = apResThisUVCurves[i];
                var pOtherUVCurveForwardOnly = apResOtherUVCurves[i];

                var pThisCurveClass =
                    new IwCurveClass(p3DCurve, p3DCurve.NaturalInterval, pThisUVCurveForward,
                        d3DApproximationTolerance);
                IwAssert.NotNull(pThisCurveClass);
                CurveOnClassify(true, pThisCurveClass);
                var pOtherCurveClass =
                    new IwCurveClass(p3DCurve, p3DCurve.NaturalInterval, pOtherUVCurveForwardOnly,
                        d3DApproximationTolerance);
                IwAssert.NotNull(pOtherCurveClass);
                pOtherFace.CurveOnClassify(true, pOtherCurveClass);

                var pCurves = new List<IwCurve>(16);
                var pThisUVCurves = new List<IwCurve>(16);
                var pOtherUVCurves = new List<IwCurve>(16);
                var pPointsOerCurve = new List<IwVector3d>(16);
                pThisCurveClass.ExtractGeometry(pOtherCurveClass, pCurves, pThisUVCurves, pOtherUVCurves,
                    pPointsOerCurve);
                r3DCurves.AddRange(pCurves);
                pOptThisUVCurves?.AddRange(pThisUVCurves);
                pOptOtherUVCurves?.AddRange(pOtherUVCurves);
                pOpt3DPoints?.AddRange(pPointsOerCurve);
                pOptThisCrvClasses?.Add(pThisCurveClass);
                pOptOtherCrvClasses?.Add(pOtherCurveClass);
            }
        }

        /** Determines if a face is trimmed in a manner where the UV domain returned from
        the surface stored with the face is, in fact, the actual face domain.
        This eliminates the need to trim the UV curves with the face loops in order to
        determine if a point is within the face.
         */
        public void FindIfNaturallyTrimmed(out IwExtent2d rUVDomain, out bool rbIsNaturallyTrimmed)
        {
            // Tests whether the trim loops simply trace an axis-aligned UV rectangle. The outputs
            // start as not natural with a unit domain. A face with more than five edges is
            // rejected at once. Otherwise the oriented parameter-space boundary must be a single
            // loop of exactly four curves, each with a UV box flat (under 1e-10) in U or in V. The
            // union of those boxes, clamped to the surface's natural domain, is returned: four iso
            // segments around [0, 2] × [0, 3] give that rectangle.
            rbIsNaturallyTrimmed = false;
            rUVDomain = new IwExtent2d(new IwVector2d(0.0, 0.0), new IwVector2d(1.0, 1.0));

            var lNumUses = UpwardFaceuse.EdgeusesCount();
            using var edgeListCheckout = ObjectPool.CheckoutList<IwEdge>(lNumUses, out var edges);
            GetEdges(edges);
            if (edges.Count > 5)
                return;

            using var loopCurvesCheckout =
                ObjectPool.CheckoutList<int>(m_pFU.LoopuseList.Count, out var curveLoops);

            using var curvesCheckout = ObjectPool.CheckoutList<IwCurve>(lNumUses, out var pOrderedCurves);
            using var pulses2Checkout =
                ObjectPool.CheckoutList<ManagedObjectPool.Checkout>(lNumUses, out var checkouts);
            using var pChepouts = new ListDisposer<ManagedObjectPool.Checkout>(checkouts);
            CreateOrientedTrimBoundary(true, true, curveLoops, pOrderedCurves, out _, null);

            if (curveLoops.Count != 1 || pOrderedCurves.Count != 4)
                 return;

            var uvBuilder = default(IwExtent3dBuilder);
            for (var i = 0; i < pOrderedCurves.Count; i++)
            {
                var extend = pOrderedCurves[i].CalculateBoundingBox(false);
                if (extend is null)
                    continue;
                uvBuilder.AddExtent(in extend);
                var diagonal = extend.Value.DiagonalVector;
                // A curve with extent in both U and V is not an iso segment, so the face is not
                // naturally trimmed.
                if (diagonal.x > 1.0e-10 && diagonal.y > 1.0e-10) return;
            }

            var bBoxD = uvBuilder.ToExtent(0.0);
            if (bBoxD is null) return;
            var bBox = bBoxD.Value;

            var min = new IwVector2d(bBox.Min);
            var max = new IwVector2d(bBox.Max);
            var surfDomain = this.Surface.NaturalUVDomain;
            min = surfDomain.ClampPoint2d(min);
            max = surfDomain.ClampPoint2d(max);
            
            rUVDomain = new IwExtent2d(min, max);
            rbIsNaturallyTrimmed = true;
        }

        protected override void PreEditNotification()
        {
            base.PreEditNotification();
            // The trim cache reflects the current loops, so it is dropped before any edit.
            ClearTrimCache();
        }

        public void OutputGraphics(int lMode, bool bDoShading, bool bReverseNormals, double dChordHeightTolerance,
            double dAngleTolerance, int lCrossHatchUCount, int lCrossHatchVCount, double dCrossHatchLineWidth,
            double dCrossHatchKnotLineWidth)
        {
        }

        public void OutputPolygons(double dSurfaceChordHeightTolerance, double dCurveChordHeightTolerance,
            bool bReverseNormals, IwPolygonOutputCallback rPolygonOutput)
        {
        }

        /**\brief Remove the specified loop from its current location, from both faceuses.
\param pLoopToRemove the loop to remove.
\see IwFace::InsertLoop
*/
        public void RemoveLoop(IwLoop pLoopToRemove)
        {
            // Each loopuse is removed from the faceuse that holds it, taken from the loopuse
            // itself rather than from this face.
            using var editScoper = new EditScoper(this);
            pLoopToRemove.GetLoopuses(out var pFUuse, out var pFUuseMate);
            var existFU = pFUuse.Faceuse;
            IwAssert.NotNull(existFU);
            var otherFU = pFUuseMate.Faceuse;
            IwAssert.NotNull(otherFU);

            existFU.LoopuseList.Remove(pFUuse);
            otherFU.LoopuseList.Remove(pFUuseMate);
        }

        /// <summary>
        /// After a periodic face has been split, decides which loops move to the new face and
        /// whether loop roles swap. The chosen edge is one shared by the new face's loop and
        /// loopOfOldFace whose UV trim curve spans at least a hundredth of the periodic domain in
        /// each periodic direction. An iso curve through that edge's midpoint, at constant U if U
        /// is periodic and otherwise at constant V, is classified on this face with projection. The
        /// loops met at each interval end form a list.
        /// </summary>
        public void PeriodicLoopClassify(IwFace newFaceOfPeriodicLoop, IwLoop loopOfOldFace, IwLoop loopOfNewFace,
            out bool swapLoop, List<IwLoop> loopsToMoveToNewFace)
        {
            swapLoop = false;
            loopsToMoveToNewFace.Clear();

            IwSurface pSurface = Surface;
            IwPeriodicUVDomain periodicDomain = pSurface.PeriodicUVDomain;
            var tmpEdgeUse = new List<IwEdgeuse>();
            var tmpChkEU = new List<IwEdgeuse>();
            var tmpLoops1 = new List<IwLoop>();
            loopOfNewFace.GetLoopuses(out var pFirstNewLU, out _);
            tmpEdgeUse.Clear();
            pFirstNewLU.GetEdgeuses(tmpEdgeUse);
            IwEdge? pMaxCurveEdge = null;
            tmpChkEU.Clear();
            for (var i = 0; i < tmpEdgeUse.Count; i++)
            {
                var pChkEU = tmpEdgeUse[i];
                var pUVCurve = pChkEU.UVTrimCurve;
                var pChkE = pChkEU.Edge;
                tmpChkEU.Clear();
                pChkE.GetEdgeuses(tmpChkEU);
                for (var j = 0; j < tmpChkEU.Count; j++)
                {
                    var pThisChkE = tmpChkEU[j];
                    var pLP = pThisChkE.Loopuse.Loop;
                    // Only edgeuses that belong to the old loop qualify.
                    if (pLP == loopOfOldFace)
                    {
                        var o3DExtent = pUVCurve.CalculateBoundingBox(false);
                        if (o3DExtent is null) continue;
                        var s3DExtent = o3DExtent.Value;
                        var s3DDiag = s3DExtent.DiagonalVector;
                        var dCheckLength = 0.0;
                        if (periodicDomain.IsPeriodicU)
                        {
                            // A periodic width of 2π requires the UV curve to span at least about
                            // 0.0628 in U; a shorter curve moves the search on to the next edgeuse
                            // of this edge.
                            dCheckLength = periodicDomain.DiagonalVector.x / 100.0;
                            //require at least periodicDomain.DiagonalVector.x/100
                            //of the UV Curve to be in the respective direction
                            if (s3DDiag.x < dCheckLength) continue;
                        }

                        if (periodicDomain.IsPeriodicV)
                        {
                            dCheckLength = periodicDomain.DiagonalVector.y / 100.0;
                            //require at least periodicDomain.DiagonalVector.y/100
                            //of the UV Curve to be in the respective direction
                            if (s3DDiag.y < dCheckLength) continue;
                        }

                        pMaxCurveEdge = pChkE;
                        break;
                    }
                }

                if (pMaxCurveEdge != null) break;
            }

            IwAssert.NotNull(pMaxCurveEdge);

            // Evaluated at parameter 0.5 and dropped to UV to obtain the iso value.
            pMaxCurveEdge.EvaluatePoint(0.5, out var sEval);
            pSurface.DropPoint(sEval, out var sUVMiddlePoint);
            IwCurve? pTestCurve = default;

            if (periodicDomain.IsPeriodicU)
            {
                pSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection, sUVMiddlePoint.x, Tolerance,
                    out pTestCurve);
            }
            else if (periodicDomain.IsPeriodicV == true)
            {
                pSurface.CreateIsoParametricCurve(IwSrfParamType.VDirection, sUVMiddlePoint.y, Tolerance,
                    out pTestCurve);
            }
            else IwAssert.Fails();

            var dTol = Tolerance;
            var curveClassification =
                new IwCurveClass(pTestCurve!, pTestCurve!.NaturalInterval, null, dTol);
            CurveOnClassify(false, curveClassification, true, null);

            // Each interval adds two entries, the loop at its start and the loop at its end, or
            // null when that end is not on a boundary.
            for (var i = 0; i < curveClassification.Intervals.Count; i++)
            {
                var interval = curveClassification.Intervals[i];
                curveClassification.ClassifyFaceIntervalEnd(this, interval,
                    true, out var isGood, out var endVertexuse, out var endEdgeuse, out var isOnBoundary,
                    out bool otherFlag);
                if (isGood && isOnBoundary)
                {
                    IwLoop pLoop = null;
                    if (endVertexuse != null)
                        pLoop = endVertexuse.Loopuse.Loop;
                    if (endEdgeuse != null)
                        pLoop = endEdgeuse.Loopuse.Loop;
                    tmpLoops1.Add(pLoop);
                }
                else
                {
                    tmpLoops1.Add(null);
                }

                curveClassification.ClassifyFaceIntervalEnd(this, interval,
                    false, out isGood, out endVertexuse, out endEdgeuse, out isOnBoundary,
                    out otherFlag);
                if (isGood && isOnBoundary)
                {
                    IwLoop pLoop = null;
                    if (endVertexuse != null)
                        pLoop = endVertexuse.Loopuse.Loop;
                    if (endEdgeuse != null)
                        pLoop = endEdgeuse.Loopuse.Loop;
                    tmpLoops1.Add(pLoop);
                }
                else
                {
                    tmpLoops1.Add(null);
                }
            }

            while (tmpLoops1[0] == null) tmpLoops1.RemoveAt(0);

            // After leading and trailing nulls are removed, the first and last entries are the
            // loops at both ends of the iso curve.
            var pFirstClassLoop = tmpLoops1[0];
            while (tmpLoops1[tmpLoops1.Count - 1] == null)
                tmpLoops1.RemoveLast();

            var pLastClassLoop = tmpLoops1[tmpLoops1.Count - 1];

            // When no leading entry was removed, the pairs (1, 2), (3, 4) and so on are the end of
            // one interval and the start of the next. The pair (old loop, null) with an outer
            // first loop moves the last loop without a swap; with an outer last loop it moves the
            // first loop with a swap. The pair (null, old loop) gives the opposite swap values. If
            // no pair matches, there is no swap and no loop moves.
            for (var i = 1; i + 1 < tmpLoops1.Count; i += 2)
            {
                var tmpLoop1 = tmpLoops1[i];
                var tmpLoop2 = tmpLoops1[i + 1];
                //case 1: pointClassA = old loop & point classB = nullptr
                if (tmpLoop1 == loopOfOldFace && tmpLoop2 == null)
                {
                    if (pFirstClassLoop.IsOuterLoop())
                    {
                        swapLoop = false;
                        loopsToMoveToNewFace.Add(pLastClassLoop);
                        return;
                    }

                    if (pLastClassLoop.IsOuterLoop())
                    {
                        swapLoop = true;
                        loopsToMoveToNewFace.Add(pFirstClassLoop);
                        return;
                    }

                    IwAssert.Fails();
                    break;
                }

                //case 2: pointClassB = old loop & pointClassA = nullptr
                if (tmpLoop2 == loopOfOldFace && tmpLoop1 == null)
                {
                    if (pFirstClassLoop.IsOuterLoop())
                    {
                        swapLoop = true;
                        loopsToMoveToNewFace.Add(pLastClassLoop);
                        return;
                    }

                    if (pLastClassLoop.IsOuterLoop())
                    {
                        swapLoop = false;
                        loopsToMoveToNewFace.Add(pFirstClassLoop);
                        return;
                    }

                    IwAssert.Fails();
                    break;
                }
            }

            swapLoop = false;
        }

        /**\brief Returns the point classification of the specified 3d point on the face.
\param cr3DPointToClassify an IwVector3d of the 3d point to classify.
\param d3DPointTolerance tolerance around the 3d point used for determining the point class of the 3d point.
\param bIntersectWFaceBoundary flag dictates if 3D point to be classified is the face boundary.
\param rPointClassification the point classification of the specified 3D point on the face.
*/
        public void Point3DClassify(IwVector3d cr3DPointToClassify, double d3DPointTolerance,
            bool bIntersectWFaceBoundary, ref IwPointClass rPointClassification)
        {
            // Forwards with projection turned off.
            Point3DClassify(cr3DPointToClassify, d3DPointTolerance, bIntersectWFaceBoundary, false,
                ref rPointClassification);
        }

        /** Returns the point classification of the specified 3d point on the face.
\param cr3DPointToClassify an IwVector3d of the 3d point to classify
\param d3DPointTolerance tolerance around the 3d point used for determining the point class of the 3d point
\param bIntersectWFaceBoundary flag dictates if 3D point to be classified is the face boundary
\param bUseProjection A flag that if true uses a projection of the 3D curve to the face surface instead of a global point solver.
\param rPointClassification the point classification of the specified 3D point on the face.
*/
        public void Point3DClassify(IwVector3d cr3DPointToClassify, double d3DPointTolerance,
            bool bIntersectWFaceBoundary, bool bUseProjection, ref IwPointClass rPointClassification)
        {
            // Solves for the surface point matching the 3D point within d3DPointTolerance over
            // UVDomain, then classifies that UV point. The class stays Unknown when no solution is
            // found, when the UV point lies outside UVDomain grown by a thousandth of its diagonal
            // (0.005 for a diagonal of 5), or when anything throws.
            var pSurface = Surface;

            using var solCheckout = ObjectPool.CheckoutList<IwSolution>(4, out var pSols);
            rPointClassification.PointClass = IwPointClassType.Unknown;
            try
            {
                pSurface.GlobalPointSolve(UVDomain, IwSolverOperationType.Intersect, cr3DPointToClassify,
                    d3DPointTolerance, null, IwSolutionRequestedType.Single, pSols);
                if (pSols.Count == 0)
                    return;
                var sSol = pSols[0];

                var vIsoValue = new IwVector2d(sSol.m_vStart[0], sSol.m_vStart[1]);
                var urectSDiag = UVDomain.DiagonalVector;

                var d_tolerance = urectSDiag.Length() / 1000.0;
                if (!UVDomain.ContainsPoint2d(vIsoValue, d_tolerance))
                    return;

                PointClassify(vIsoValue, bIntersectWFaceBoundary, false, ref rPointClassification);
            }
            catch
            {
            }
        }

        /**\brief Removes all the parameter space curves on the face.
 */
        public void RemoveParameterSpaceCurves()
        {
            // Drops both the trim curve pointer and the trim curve on every edgeuse of the upward
            // faceuse.
            using var editScoper = new EditScoper(this);
            var pFU = UpwardFaceuse;
            var usesOnFace = new List<IwEdgeuse>(256);
            pFU.GetEdgeuses(usesOnFace);
            for (var i = 0; i < usesOnFace.Count; i++)
            {
                var pEdgeUse = usesOnFace[i];
#pragma warning disable CS0252 // Possible unintended reference comparison; left hand side needs cast
				if (pEdgeUse.UVTrimCurvePointer != null)
#pragma warning restore CS0252 // Possible unintended reference comparison; left hand side needs cast
					pEdgeUse.SetUVTrimCurvePointer(null);
#pragma warning disable CS0252 // Possible unintended reference comparison; left hand side needs cast
				if (pEdgeUse.UVTrimCurve != null)
#pragma warning restore CS0252 // Possible unintended reference comparison; left hand side needs cast
					pEdgeUse.SetUVTrimCurve(null, 0.0);
			}
        }

        public void SetIsNaturallyTrimmed(bool bIsNaturalTrimming)
        {
            m_bNaturalTrimming = bIsNaturalTrimming;
        }
        /** Swaps the U and V coordinates for the face's parametric coordinate mapping
    and for all trim curves putting them in order with the reversed-parameterization
    surface, and flips the face orientation.
        */
        public void SwapUV()
        {
            // Swaps U and V on the surface and swaps the corners of UVDomain, so [0, 1] × [2, 5]
            // becomes [2, 5] × [0, 1]. The trim curves are then redropped for the new
            // parameterization, and the faceuses are exchanged so the former mate becomes upward
            // and SameOrientation.
            Surface.SwapUV();
            var uvDomain = UVDomain;
            var newUVDomain = new IwExtent2d(new IwVector2d(uvDomain.Min.y, uvDomain.Min.x),
                new IwVector2d(uvDomain.Max.y, uvDomain.Max.x));
            UVDomain = newUVDomain;
            using var cutOffScope = new EditScoper(this);
            IwTrimmingTools.RedropUVTrimCurves(this);
            var pFU = UpwardFaceuse;

            pFU.m_eOrientation = IwOrientationType.OppositeOrientation;
            var pFUother = pFU.OtherFaceuse;
            pFUother.m_eOrientation = IwOrientationType.SameOrientation;
            m_pFU = pFUother;
        }
        #endregion


        #region writeobjectevias

        #region Surface

        public void WriteAsTrimmedSurface(string cOutputFileName)
        {
            double? tolerance = Brep!.Tolerance;
            var pNumberInLoop = new List<int>();
            var p3DCurve = new List<IwCurve>();
            var pUVCurve = new List<IwCurve>();
            var paPoints = new List<IwVector3d>();
            var pOrients = new List<IwOrientationType>();

            CreateCurvesFromFace(IwOrientationType.SameOrientation, pNumberInLoop,
                p3DCurve, pUVCurve, pOrients, paPoints);
        }

        /// <summary>
        /// Tessellates one iso line of the face into polylines. Equal U ends give a constant-U line
        /// and anything else a constant-V line; a value outside the face's domain in that direction
        /// (within 1e-10) gives nothing. A naturally trimmed face tessellates the iso curve across
        /// the whole domain. Otherwise the UV segment is classified against the face, and each
        /// interval with its midpoint on the face and a mapped length over 1e-5 is tessellated. A
        /// polyline is recorded only when it has at least two points.
        /// </summary>
        public void TessellateUVIsoCurve(IwSurface pSurface, IwVector2d sUVStart, IwVector2d sUVEnd,
            double dChordHeightTolerance, double dAngleToleranceDeg, List<int> pointCountPerCurve, List<IwVector3d> curvePoints)
        {
            // Both outputs are cleared on every call, so callers must copy results out before the
            // next call.
            pointCountPerCurve.Clear();
            curvePoints.Clear();
            var aPoints = new List<IwVector3d>();
            var sUVExtent = UVDomain;
            var sURange = new IwExtent1d(sUVExtent.Min.x, sUVExtent.Max.x);
            var sVRange = new IwExtent1d(sUVExtent.Min.y, sUVExtent.Max.y);

            if (IwMath.AreSame(sUVStart.x, sUVEnd.x))
            {
                if (!sURange.ContainsValue(sUVStart.x, 1.0e-10)) return;

                // The 0.01 passed is the iso curve creation tolerance.
                pSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection, sUVStart.x, 0.01,
                    out IwCurve pThisSurfaceCurve);

                if (IsNaturallyTrimmed())
                {
                    var sInterval = new IwExtent1d(sUVExtent.Min.y, sUVExtent.Max.y);
                    pThisSurfaceCurve.Tessellate(sInterval, dChordHeightTolerance, dAngleToleranceDeg, 0, null,
                        aPoints);
                    if (aPoints.Count > 1)
                    {
                        pointCountPerCurve.Add(aPoints.Count);
                        curvePoints.AddRange(aPoints);
                    }

                    return;
                }

                if (pThisSurfaceCurve.IsDegenerate()) return;

                var pNewCurve = IwCurve.CreateLineSegment((byte) 2, true, new IwVector3d(sUVStart),
                    new IwVector3d(sUVEnd));
                var surfaceInterval = pThisSurfaceCurve.NaturalInterval;

                var curveClassification = new IwCurveClass(pNewCurve, pNewCurve.NaturalInterval,
                    pNewCurve, 0.0001);
                curveClassification.SetDo3DRefinement(true);
                // A classification exception is swallowed, and polylines recorded before it are
                // kept.
                try
                {
                    CurveOnClassify(true, curveClassification);

                    for (int i = 0; i < curveClassification.Intervals.Count; i++)
                    {
                        var pCurveInterval = curveClassification.Intervals[i];
                        // Interval ends on the UV segment become iso-curve parameters through the
                        // iso curve's natural interval.
                        var resultingInterval = new IwExtent1d(
                            surfaceInterval.Evaluate(pCurveInterval.Interval.Min),
                            surfaceInterval.Evaluate(pCurveInterval.Interval.Max));
                        var dLength = resultingInterval.Max;
                        if (resultingInterval.Length > 1.0e-5 && pCurveInterval.MidPointClass.PointClass == IwPointClassType.Face)
                        {
                            pThisSurfaceCurve.Tessellate(resultingInterval, dChordHeightTolerance,
                                dAngleToleranceDeg, 0, null, aPoints);
                            if (aPoints.Count > 1)
                            {
                                pointCountPerCurve.Add(aPoints.Count);
                                curvePoints.AddRange(aPoints);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            else
            {
                if (!sVRange.ContainsValue(sUVStart.y, 1.0e-10)) return;

                pSurface.CreateIsoParametricCurve(IwSrfParamType.VDirection, sUVStart.y, 0.01,
                    out IwCurve pThisSurfaceCurve);

                if (IsNaturallyTrimmed())
                {
                    var sInterval = new IwExtent1d(sUVExtent.Min.x, sUVExtent.Max.x);
                    pThisSurfaceCurve.Tessellate(sInterval, dChordHeightTolerance, dAngleToleranceDeg, 0, null,
                        aPoints);
                    if (aPoints.Count > 1)
                    {
                        pointCountPerCurve.Add(aPoints.Count);
                        curvePoints.AddRange(aPoints);
                    }

                    return;
                }

                if (pThisSurfaceCurve.IsDegenerate()) return;

                var pNewCurve = IwCurve.CreateLineSegment((byte) 2, true, new IwVector3d(sUVStart),
                    new IwVector3d(sUVEnd));
                var surfaceInterval = pThisSurfaceCurve.NaturalInterval;
                // The constant-V branch classifies with a tenth of the face tolerance instead of
                // 1e-4.
                var curveClassification = new IwCurveClass(pNewCurve, pNewCurve.NaturalInterval,
                    pNewCurve, 0.1 * Tolerance);
                curveClassification.SetDo3DRefinement(true);
                try
                {
                    CurveOnClassify(true, curveClassification);

                    for (var i = 0; i < curveClassification.Intervals.Count; i++)
                    {
                        var pCurveInterval = curveClassification.Intervals[i];
                        var resultingInterval = new IwExtent1d(
                            surfaceInterval.Evaluate(pCurveInterval.Interval.Min),
                            surfaceInterval.Evaluate(pCurveInterval.Interval.Max));
                        var dLength = resultingInterval.Max;
                        if (resultingInterval.Length > 1.0e-5 && pCurveInterval.MidPointClass.PointClass == IwPointClassType.Face)
                        {
                            pThisSurfaceCurve.Tessellate(resultingInterval, dChordHeightTolerance, dAngleToleranceDeg, 0,
                                null, aPoints);
                            if (aPoints.Count > 1)
                            {
                                pointCountPerCurve.Add(aPoints.Count);
                                curvePoints.AddRange(aPoints);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Draws one iso line, choosing its parts the same way TessellateUVIsoCurve does but
        /// drawing each kept part instead of tessellating it; classification exceptions are not
        /// caught here.
        /// </summary>
        public void DrawIsoParametericCurve(IwSurface pSurface, IwVector2d sUVStart, IwVector2d sUVEnd,
            double dChordHeightTolerance, double dAngleToleranceDeg)
        {
            var sUVExtent = UVDomain;
            var sURange = new IwExtent1d(sUVExtent.Min.x, sUVExtent.Max.x);
            var sVRange = new IwExtent1d(sUVExtent.Min.y, sUVExtent.Max.y);

            if (IwMath.AreSame(sUVStart.x, sUVEnd.x))
            {
                if (!sURange.ContainsValue(sUVStart.x, 1.0e-10)) return;

                //constant u curve
                pSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection, sUVStart.x, 0.01,
                    out IwCurve pThisSurfaceCurve);

                IwCurve pNewCurve;
                IwExtent1d surfaceInterval;

                if (IsNaturallyTrimmed())
                {
                    var sInterval = new IwExtent1d(sUVExtent.Min.y, sUVExtent.Max.y);
                    pThisSurfaceCurve.Draw(sInterval, dChordHeightTolerance, dAngleToleranceDeg);
                    return;
                }

                if (pThisSurfaceCurve.IsDegenerate()) return;

                pNewCurve = IwCurve.CreateLineSegment((byte) 2, true, new IwVector3d(sUVStart), new IwVector3d(sUVEnd));
                surfaceInterval = pThisSurfaceCurve.NaturalInterval;


                var curveClassification = new IwCurveClass(pNewCurve, pNewCurve.NaturalInterval,
                    pNewCurve, 0.0001);
                curveClassification.SetDo3DRefinement(true);
                CurveOnClassify(true, curveClassification);

                for (var i = 0; i < curveClassification.Intervals.Count; i++)
                {
                    var pCurveInterval = curveClassification.Intervals[i];
                    var newInterval = new IwExtent1d(surfaceInterval.Evaluate(pCurveInterval.Interval.Min),
                        surfaceInterval.Evaluate(pCurveInterval.Interval.Max));
                    var dLength = newInterval.Max;
                    if (newInterval.Length > 1.0e-5 && pCurveInterval.MidPointClass.PointClass == IwPointClassType.Face)
                        pThisSurfaceCurve.Draw(newInterval, dChordHeightTolerance, dAngleToleranceDeg);
                }

                return;
            }

            //Constant v curve
            if (!sVRange.ContainsValue(sUVStart.y, 1.0e-10)) return;

            pSurface.CreateIsoParametricCurve(IwSrfParamType.VDirection, sUVStart.y, 0.01,
                out IwCurve pThisSurfaceCurveV);

            IwCurve pNewCurveV;
            IwExtent1d surfaceIntervalV;

            if (IsNaturallyTrimmed())
            {
                var sInterval = new IwExtent1d(sUVExtent.Min.x, sUVExtent.Max.x);
                pThisSurfaceCurveV.Draw(sInterval, dChordHeightTolerance, dAngleToleranceDeg);
                return;
            }

            if (pThisSurfaceCurveV.IsDegenerate()) return;

            pNewCurveV = IwCurve.CreateLineSegment((byte) 2, true, new IwVector3d(sUVStart), new IwVector3d(sUVEnd));
            surfaceIntervalV = pThisSurfaceCurveV.NaturalInterval;

            var curveClassificationV = new IwCurveClass(pNewCurveV, pNewCurveV.NaturalInterval, pNewCurveV,
                0.1 * Tolerance);
            curveClassificationV.SetDo3DRefinement(true);
            CurveOnClassify(true, curveClassificationV);

            for (var i = 0; i < curveClassificationV.Intervals.Count; i++)
            {
                var pCurveInterval = curveClassificationV.Intervals[i];
                var newInterval = new IwExtent1d(surfaceIntervalV.Evaluate(pCurveInterval.Interval.Min),
                    surfaceIntervalV.Evaluate(pCurveInterval.Interval.Max));
                var dLength = newInterval.Max;
                if (newInterval.Length > 1.0e-5 && pCurveInterval.MidPointClass.PointClass == IwPointClassType.Face)
                    pThisSurfaceCurveV.Draw(newInterval, dChordHeightTolerance, dAngleToleranceDeg);
            }
        }

        #endregion

        #region CurveMethods

        /// <summary>
        /// Draws a copy of every upward UV trim curve, transformed by a default placement with unit
        /// scale, each in a new colour and with a mark at a tenth of its parameter range.
        /// </summary>
        public void DrawUVCurves()
        {
            IwVector3d scale = new IwVector3d(1.0, 1.0, 1.0);
            IwAxis2Placement pSpace = new IwAxis2Placement(false);
            foreach (var edgeUse in EnumerateUpwardEdgeuses())
            {
                var pUVTrimCurve = edgeUse.UVTrimCurve;
                if (pUVTrimCurve != null)
                {
                    pUVTrimCurve.Copy(out var pTempUVCurve);
                    pTempUVCurve.Transform(pSpace, scale);

                    Gfx.ChangeCurrentColor();
                    pTempUVCurve.Draw();
                    pTempUVCurve.DrawAt(pTempUVCurve.NaturalInterval.Evaluate(0.1), 0);
                }
            }
        }

        #endregion

        #endregion

        #region DrawObjects

        public override void Draw()
        {
            Draw(false);
        }
        
        public virtual void Draw(bool drawSurfaceCrossHatch)
        {
            // Edges are drawn first, then the cross hatch when requested.
            Draw(CurveDisplayType.EdgesOnly);
            if (drawSurfaceCrossHatch)
                Draw(CurveDisplayType.SurfaceCrossHatch);
        }

        /// <summary>
        /// Draws hatch or knot iso lines, choosing values the same way CreateXHatch does, except
        /// that distance hatching has no cap of 20 lines here.
        /// </summary>
        public void DrawXHatch(DisplayParameters displayParameters)
        {
            int uHatchLines = displayParameters.m_UHatchLines;
            int vHatchLines = displayParameters.m_VHatchLines;

            IwSurface surface = Surface;
            List<double> adUKnotVector = new List<double>();
            surface.GetKnots(IwSrfParamType.UDirection, adUKnotVector);
            IwExtent1d sUKnotVectorDomain = new IwExtent1d(adUKnotVector[0], adUKnotVector[^1]);
            List<double> adVKnotVector = new List<double>();
            surface.GetKnots(IwSrfParamType.VDirection, adVKnotVector);
            IwExtent1d sVKnotVectorDomain = new IwExtent1d(adVKnotVector[0], adVKnotVector[^1]);

            if (displayParameters.m_curveDisplay == CurveDisplayType.SurfaceDistanceHatch)
            {
                surface.ApproximateUVSize(out var vDims);
                uHatchLines = (int) (1.0 + vDims.x / displayParameters.m_hatchDistance);
                vHatchLines = (int) (1.0 + vDims.y / displayParameters.m_hatchDistance);
            }

            if (displayParameters.m_curveDisplay == CurveDisplayType.SurfaceCrossHatch ||
                displayParameters.m_curveDisplay == CurveDisplayType.SurfaceDistanceHatch)
            {
                const int dimension = 2;
                adUKnotVector.SetSize(dimension);
                adVKnotVector.SetSize(dimension);
                adUKnotVector[0] = m_vUVDomain.Min.x;
                adUKnotVector[1] = m_vUVDomain.Max.x;
                adVKnotVector[0] = m_vUVDomain.Min.y;
                adVKnotVector[1] = m_vUVDomain.Max.y;
            }

            for (var j = 0; j < adVKnotVector.Count; j++)
            {
                double dValue = adVKnotVector[j];

                IwVector2d sUVStart = new IwVector2d(sUKnotVectorDomain.Min, dValue);
                IwVector2d sUVEnd = new IwVector2d(sUKnotVectorDomain.Max, dValue);
                DrawIsoParametericCurve(surface,
                    sUVStart,
                    sUVEnd,
                    displayParameters.m_curveChordHeight,
                    displayParameters.m_curveAngleTolDeg);
                
                                
                // Inner lines are added only between two values and only when the value list is
                // shorter than three times the hatch count; 4 hatch lines allow up to 11 values.
                if ((displayParameters.m_curveDisplay != CurveDisplayType.SurfaceKnots) && (j > 0))
                {
                    if (adVKnotVector.Count < vHatchLines * 3)
                    {
                        IwExtent1d sKnotSrfDomain = new IwExtent1d(adVKnotVector[j - 1], adVKnotVector[j]);
                        for (int k = 1; k <= vHatchLines; k += 1)
                        {
                            dValue = sKnotSrfDomain.Evaluate(k / (double) (vHatchLines + 1));
                            sUVStart = new IwVector2d(sUKnotVectorDomain.Min, dValue);
                            sUVEnd = new IwVector2d(sUKnotVectorDomain.Max, dValue);
                            DrawIsoParametericCurve(surface,
                                sUVStart,
                                sUVEnd,
                                displayParameters.m_curveChordHeight,
                                displayParameters.m_curveAngleTolDeg);
                        }
                    }
                }
            }

            for (var j = 0; j < adUKnotVector.Count; j++)
            {
                double dValue = adUKnotVector[j];

                IwVector2d sUVStart = new IwVector2d(dValue, sVKnotVectorDomain.Min);
                IwVector2d sUVEnd = new IwVector2d(dValue, sVKnotVectorDomain.Max);
                DrawIsoParametericCurve(surface,
                    sUVStart,
                    sUVEnd,
                    displayParameters.m_curveChordHeight,
                    displayParameters.m_curveAngleTolDeg);

                if ((displayParameters.m_curveDisplay != CurveDisplayType.SurfaceKnots) && (j > 0))
                {
                    if (adUKnotVector.Count < uHatchLines * 3)
                    {
                        IwExtent1d sKnotSrfDomain = new IwExtent1d(adUKnotVector[j - 1], adUKnotVector[j]);
                        for (int k = 1; k <= uHatchLines; k += 1)
                        {
                            dValue = sKnotSrfDomain.Evaluate(k / (double) (uHatchLines + 1));
                            sUVStart = new IwVector2d(dValue, sVKnotVectorDomain.Min);
                            sUVEnd = new IwVector2d(dValue, sVKnotVectorDomain.Max);
                            DrawIsoParametericCurve(surface,
                                sUVStart,
                                sUVEnd,
                                displayParameters.m_curveChordHeight,
                                displayParameters.m_curveAngleTolDeg);
                        }
                    }
                }
            }
        }

        public void Draw(CurveDisplayType displayType)
        {
            // Wraps the display mode in default display parameters and passes them to the
            // DisplayParameters overload.
            var displayParameters = new DisplayParameters();
            displayParameters.m_curveDisplay = displayType;
            Draw(displayParameters);
        }

        public static void dArray(IEnumerable<IwFace> rFaces)
        {
            // Sets cyan first, switches colour for each face, then shows the result; DrawArray
            // does the same without the initial colour and without Show.
            Gfx.Cyan();
            foreach (var pFace in rFaces)
            {
                Gfx.ChangeCurrentColor();
                pFace.Draw();
            }

            Gfx.Show();
        }

        public static void DrawArray(IEnumerable<IwFace> rFaces)
        {
            foreach (var pFace in rFaces)
            {
                Gfx.ChangeCurrentColor();
                pFace.Draw();
            }
        }

        /**\brief This method draws the face and also draws the UV grid on it.
        \param lNumBetweenU The number of UV grid lines in the parameter space to draw between the existing knots, plus one.
        \param lNumBetweenV same as lNumBetweenU, but for the other parametric direction.
        \see IwFace::Draw
        */
        public void DrawUV(int lNumBetweenU, int lNumBetweenV)
        {
            // Cross-hatch mode with the given U and V hatch counts.
            var displayParameter = new DisplayParameters();
            displayParameter.m_curveDisplay = CurveDisplayType.SurfaceCrossHatch;
            displayParameter.m_UHatchLines = lNumBetweenU;
            displayParameter.m_VHatchLines = lNumBetweenV;

            Draw(displayParameter);
        }

        public void DrawDebug()
        {
            // Draws every edgeuse of each upward loopuse.
            var pFU = UpwardFaceuse;
            var apLoopuses = new List<IwLoopuse>();
            pFU.GetLoopuses(apLoopuses);
            var aEdges = new List<IwEdgeuse>();
            for (var i = 0; i < apLoopuses.Count; i++)
            {
                apLoopuses[i].GetEdgeuses(aEdges);
                for (var j = 0; j < aEdges.Count; j++)
                    aEdges[j].Draw();
            }
        }

        #endregion

        /// <summary>
        /// Writes, in the order ReadFields reads them: the upward faceuse and its mate as soft
        /// references, the natural trimming flag, the surface as an owned reference, the UV domain,
        /// the tolerance, and a colour index when the face object version is 1. That last step
        /// casts to Face, so a face of another runtime type throws there.
        /// </summary>
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, in opts);

            writer.WriteReference(m_pFU, ERefType.eSoft);

            //Write the mate faceuse
            writer.WriteReference(m_pFU?.m_pFUMate, ERefType.eSoft);

            writer.Write(m_bNaturalTrimming);

            //Write the surface
            writer.WriteReference(m_pSurface, ERefType.eOwner);

            writer.Write(m_vUVDomain);
            writer.Write(m_dTol);

            if (opts.ObjVersion(SerializationType.eFace) == 1)
            {
                int colorIndex = ((Face)this).GetColorIndexWithParent();
                writer.Write(colorIndex);
            }
        }

        /// <summary>
        /// References are resolved later through the setter callbacks; the second faceuse waits in
        /// _tmpMateFaceuse until OnInitReferences.
        /// </summary>
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);

            reader.ReadReference(this, _setFU);

            reader.ReadReference(this, _setTmpMateFaceuse);

            m_bNaturalTrimming = reader.ReadBoolean();

            reader.ReadReference(this, _setSurface);

            m_vUVDomain = reader.ReadExtent2d();

            m_dTol = reader.ReadDouble();

            if (opts.ObjVersion(SerializationType.eFace) == 1)
            {
                int colorIndex = reader.ReadInt32();
                this.AddColor(colorIndex);
            }
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eFace;
        }
        /// <summary>
        /// Called to link references after a brep has been read from file.
        /// </summary>
        public override bool OnInitReferences()
        {
            // Surface ownership is set only when the surface has no owner. Both faceuses get this
            // face as their face. Their orientations are forced to SameOrientation for m_pFU and
            // OppositeOrientation for the mate, the two are mated, and the temporary field is
            // cleared.
            if (!base.OnInitReferences()) return false;

            //Link surface
            if (m_pSurface != null && m_pSurface.SurfaceOwner == null)
                m_pSurface.OwningFace = this;

            //Link Faceuses
            if (m_pFU != null)
            {
                m_pFU.m_pF = this;
                m_pFU.m_eOrientation = IwOrientationType.SameOrientation;
            }

            //Link temporary faceuse
            if (_tmpMateFaceuse != null)
            {
                _tmpMateFaceuse.m_pF = this;
                _tmpMateFaceuse.m_eOrientation = IwOrientationType.OppositeOrientation;
            }

            // link mate
            if (m_pFU != null && _tmpMateFaceuse != null)
            {
                m_pFU.m_pFUMate = _tmpMateFaceuse;
                _tmpMateFaceuse.m_pFUMate = m_pFU;
            }

            _tmpMateFaceuse = null;
            return true;
        }

        public static IwObject? Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            // Creates an empty face and lets Init drive the read.
            IwFace pObj = new IwFace();

            return pObj.Init(reader, in opts);
        }
        
        /// <summary>
        /// Gets a trim surface cache handler that can be used to interact and configure trim surface caching.
        /// See <see cref="ICacheHolder{T}"/>.
        /// If cache does not exist and createIfNotExist is <code>false</code> then null will be returned.
        /// </summary>
        /// <param name="createIfNotExist">Creates cache if set to true</param>
        public IwTrimSrfCacheRef? GetTrimCache(bool createIfNotExist = true)
        {
            // The holder is requested once from the global registrar with a builder bound to this
            // face, then reused by later calls, including after ClearTrimCache.
            if (_trimCacheHolder is null)
            {
                _trimCacheHolder = 
                    GlobalCache.Instance().TrimSurfaceCacheRegistrar.GetCacheHolder(
                        new TrimSurfaceCacheBuilder(this));
            }

            return _trimCacheHolder.GetCache(createIfNotExist);
        }
        
        /// <summary>
        /// Clears the surface cache. 
        /// </summary>
        public void ClearTrimCache()
        {
            // Does nothing before the first GetTrimCache call.
            _trimCacheHolder?.ClearCache();
        }

        public void GlobalPointSolve(IwSolverOperationType eSolverOperation, IwVector3d testPoint, double tol,
            double? optTargetDistance, IwSolutionRequestedType eSolutionRequested, List<IwSolution> solutions,
            bool processBoundary = true)
        {
            // For the duration of the solve, the scoper makes the face's trim cache available to
            // the surface with its boundary flag set to processBoundary, then restores the flag.
            using (new FaceTrimCacheScoper(this, processBoundary))
            {
                Surface.GlobalPointSolve(UVDomain, eSolverOperation, testPoint, tol, optTargetDistance,
                    eSolutionRequested, solutions);
            }
        }

        public void GlobalLineIntersect(IwVector3d linePoint, IwVector3d lineVector, IwExtent1d? optLineInterval,
            bool fireRay, double distTol, List<IwSolution> solutions, bool processBoundary = true)
        {
            using (new FaceTrimCacheScoper(this, processBoundary))
            {
                Surface.GlobalLineIntersect(UVDomain, linePoint, lineVector, optLineInterval, fireRay, distTol,
                    solutions);
                // Solutions are kept only when the surface accepts them as surface-curve
                // solutions; otherwise the list is emptied.
                if (Surface.AreAppropriateSurfCurvSols(solutions)) return;
                solutions.Clear();
            }
        }

        public void GlobalCurveIntersect(IwCurve curve, IwExtent1d interval, double distTol, List<IwSolution> solutions,
            bool justDetectCoincidence = false, bool processBoundary = true)
        {
            using (new FaceTrimCacheScoper(this, processBoundary))
            {
                Surface.GlobalCurveIntersect(UVDomain, curve, interval, distTol, solutions, justDetectCoincidence);
            }
        }

        public void GlobalCurveSolve(IwCurve curve, IwExtent1d interval, IwSolverOperationType eSolverOperation,
            double distTol, double? optTargetDistance, IwVector3d[] optVectors,
            IwSolutionRequestedType eSolutionRequested, List<IwSolution> solutions, bool processBoundary = true)
        {
            using (new FaceTrimCacheScoper(this, processBoundary))
            {
                Surface.GlobalCurveSolve(UVDomain, curve, interval, eSolverOperation, distTol, optTargetDistance,
                    optVectors, eSolutionRequested, solutions);
            }
        }

        public void GlobalSurfaceSolve(IwSurface surface, IwExtent2d uvDomain, IwSolverOperationType eSolverOperation,
            double distTol, double? optTargetDistance, IwVector3d[] optVectors,
            IwSolutionRequestedType eSolutionRequested, List<IwSolution> solutions, bool processBoundary = true)
        {
            using (new FaceTrimCacheScoper(this, processBoundary))
            {
                Surface.GlobalSurfaceSolve(UVDomain, surface, uvDomain, eSolverOperation, distTol, optTargetDistance,
                    optVectors, eSolutionRequested, solutions);
            }
        }

        public void GlobalFaceSolve(IwFace face, IwSolverOperationType eSolverOperation, double distTol,
            double? optTargetDistance, IwVector3d[] optVectors, IwSolutionRequestedType eSolutionRequested,
            List<IwSolution> solutions, bool processBoundary = true)
        {
            // Each face gets a scoper on its own surface; disposal runs in reverse order.
            using (new FaceTrimCacheScoper(this, processBoundary))
            using (new FaceTrimCacheScoper(face, processBoundary))
            {
                Surface.GlobalSurfaceSolve(UVDomain, face.Surface, face.UVDomain, eSolverOperation, distTol,
                    optTargetDistance, optVectors, eSolutionRequested, solutions);
            }
        }

        public void GlobalPolyFaceSolve(IwPolyFace polyFace, IwSolverOperationType eSolverOperation, double distTol,
            double? optTargetDistance, IwVector3d[] optVectors, IwSolutionRequestedType eSolutionRequested,
            List<IwSolution> solutions, bool processBoundary = true)
        {
            using (new FaceTrimCacheScoper(this, processBoundary))
            {
                // The poly face is turned into a pooled plane with its own trim cache scoper, and
                // the plane returns to the pool when planeCheckout is disposed after the solve.
                using var planeCheckout =
                    PolyTopologyAnalysis.GetPooledPlaneFromPolyFace(polyFace, true, out IwPlane plane);
                using (new IwPolyFace.TrimCacheScoper(polyFace, plane, processBoundary))
                {
                    Surface.GlobalSurfaceSolve(UVDomain, plane, plane.NaturalUVDomain, eSolverOperation, distTol,
                        optTargetDistance, optVectors, eSolutionRequested, solutions);
                }
            }
        }

        /// <summary>
        /// Builds trim caches for one face: CreateCache makes the cache object from the surface's
        /// build parameters, and BuildCache builds its tree unless a boolean is running.
        /// </summary>
        private class TrimSurfaceCacheBuilder : IExtendedCacheBuilder<IwTrimSrfCacheRef>
        {
            private IwFace _cacheOwner;

            public TrimSurfaceCacheBuilder(IwFace surface)
            {
                _cacheOwner = surface;
            }
            
            public IwTrimSrfCacheRef? CreateCache()
            {
                var owner = _cacheOwner;
                // With no owner or no surface, no cache is made.
                if (owner is null || owner.Surface is null)
                {
                    return null;
                }

                _cacheOwner.Surface.GetCacheBuildParameters(out _, out var minTol, out var maxResolution);
                
                return new IwTrimSrfCacheRef(
                    owner, 
                    minTol,
                    maxResolution,
                    0.0,
                    0.0,
                    0.0,
                    1.0e-5);
            }

            public void BuildCache(IwTrimSrfCacheRef cache)
            {
                if (GlobalCache.DoingBoolean || cache is null) return;
                // While this flag is set, IsCacheValid reports true, so queries issued from
                // BuildTree do not trigger a rebuild; the finally clears the flag even if building
                // throws.
                m_bBuilding = true;
                try { cache.BuildTree(); }
                finally { m_bBuilding = false; }
            }

            private bool m_bBuilding;

            /// <summary>
            /// Also valid when the face has no shell or brep, because that null chain compares
            /// unequal to false; a null owner is never valid.
            /// </summary>
            public bool IsCacheValid(IwTrimSrfCacheRef cache)
            {
                // A cache left unbuilt (made during a boolean or while the brep was edited, when
                // no tree is built and every point passes its trim test) is rebuilt once it can be;
                // not while it is being built, as building the trims queries the cache.
                return _cacheOwner is not null && (cache.FullyCalculated || m_bBuilding || GlobalCache.DoingBoolean
                    || _cacheOwner.UpwardFaceuse?.Shell?.Brep?.EditingEnabled != false);
            }
        }

        /// <summary>
        /// A convenience scoper used to enable process boundary processing and automatically disable it after global intersect operation is finished. 
        /// </summary>
        public class FaceTrimCacheScoper : IDisposable
        {
            /// <summary>
            /// The face whose surface receives the callback; null makes the scoper do nothing.
            /// </summary>
            private readonly IwFace? _face;
            /// <summary>
            /// The flag value found on the cache when the callback ran, which Dispose restores.
            /// </summary>
            private bool? _oldProcessBoundary;
            /// <summary>
            /// Turns on process boundary processing for Global Intersection methods.
            /// This will automatically turn off process boundary processing when out of using statement scope
            /// </summary>
            public FaceTrimCacheScoper(IwFace? face, bool processBoundary = true)
            {
                // Replaces any calculator already on the surface with a callback that fetches the
                // face's trim cache on demand and sets its boundary flag, remembering the previous
                // value.
                _face = face;
                if (_face is null || _face.Surface is null) return;
                
                _oldProcessBoundary = null;
                _face.Surface.ExtensionCacheCalculator = createIfNotExisting =>
                {
                    var cache = _face.GetTrimCache(createIfNotExisting);
                    if(cache is not null)
                    {
                        _oldProcessBoundary = cache.ProcessBoundaryLimitsFlag;
                        cache.ProcessBoundaryLimitsFlag = processBoundary;
                    }

                    return cache;
                };
            }

            public void Dispose()
            {
                // With no callback installed there is nothing to undo.
                if (_face is null || _face.Surface is null || _face.Surface.ExtensionCacheCalculator is null) 
                    return;

                if (_oldProcessBoundary != null)
                {
                    var cache = _face.GetTrimCache(false);
                    if (cache != null)
                    {
                        cache.ProcessBoundaryLimitsFlag = _oldProcessBoundary.Value;
                    }
                }
                // Removing the callback leaves the surface without an extension cache calculator.
                _face.Surface.ExtensionCacheCalculator = null;
            }
        }

        public partial class IwODEIsoCurveLengthIFEO : IwODEIntegFuncEvalObj
        {
            /// <summary>
            /// Integrand state for an iso-curve length: the surface, the U iso value, the origin
            /// and the face thickness.
            /// </summary>
            private IwSurface m_crSurface;
            private double m_dUIsoValue;
            private IwVector3d m_vOriginOfComputation;
            private double m_dFaceThickness;

            public IwODEIsoCurveLengthIFEO(IwSurface crSurface, double dUIsoValue, IwVector3d crOriginOfComputation,
                double dFaceThickness)
            {
                m_crSurface = crSurface;
                m_dUIsoValue = dUIsoValue;
                m_vOriginOfComputation = crOriginOfComputation;
                m_dFaceThickness = dFaceThickness;
            }

            /// <summary>
            /// Reuses a pooled instance by overwriting its fields, or creates one when the pool has
            /// none; disposing the returned checkout hands it back.
            /// </summary>
            public static ManagedObjectPool.Checkout PooledCreate(IwSurface crSurface, double dUIsoValue, IwVector3d crOriginOfComputation,
             double dFaceThickness, out IwODEIsoCurveLengthIFEO func)
            {
             var checkout = ObjectPool.CheckoutObject<IwODEIsoCurveLengthIFEO>();
             if (checkout.Object is null)
             {
                 checkout.Object = func = new IwODEIsoCurveLengthIFEO(crSurface, dUIsoValue, crOriginOfComputation,
                     dFaceThickness);
             }
             else
             {
                 func = checkout.Get<IwODEIsoCurveLengthIFEO>();
                 func.m_crSurface = crSurface;
                 func.m_dUIsoValue = dUIsoValue;
                 func.m_vOriginOfComputation = crOriginOfComputation;
                 func.m_dFaceThickness = dFaceThickness;
             }

             return checkout;
            }
        }


        /// <summary>
        /// Integrand for area integration along a UV curve, using the same pooling pattern as
        /// IwODEIsoCurveLengthIFEO.
        /// </summary>
        public class IwODEAreaIFEO : IwODEIntegFuncEvalObj
        {
            private IwSurface m_crSurface;
            private IwCurve m_crUVCurve;
            private double m_dMinV;
            private double m_dIsoCurveAccuracy;
            private List<double> m_pYScale;
            private IwVector3d m_vOriginOfComputation;
            private double m_dFaceThickness;

            public IwODEAreaIFEO(IwSurface crSurface, IwCurve crUVCurve, double dMinV, double dIsoCurveAccuracy,
                List<double> pYScale, IwVector3d crOriginOfComputation, double dFaceThickness)
            {
                m_crSurface = crSurface;
                m_crUVCurve = crUVCurve;
                m_dMinV = dMinV;
                m_dIsoCurveAccuracy = dIsoCurveAccuracy;
                m_pYScale = pYScale;
                m_vOriginOfComputation = crOriginOfComputation;
                m_dFaceThickness = dFaceThickness;
            }

            /// <summary>
            /// Evaluates the UV curve and its first derivative at dT. When the U derivative exceeds
            /// 1e-10 in size, the iso-curve length integrand at that U is integrated with
            /// Runge-Kutta between m_dMinV and the curve's V, and the call also receives half that
            /// span. The output is a leading 0 followed by the 27 results, each multiplied by minus
            /// the U derivative: a derivative of 2 turns 3 into -6. With a smaller derivative,
            /// rDyDxValues is left as passed; an exception zeroes its existing entries.
            /// </summary>
            public override void Evaluate(double dT, List<double> rYValues, List<double> rDyDxValues)
            {
                Span<IwVector3d> vOnCurve = stackalloc IwVector3d[2];
                m_crUVCurve.Evaluate(dT, 1, true, vOnCurve);   
                
                using var checkout= IwODEIsoCurveLengthIFEO.PooledCreate(m_crSurface, vOnCurve[0].x, m_vOriginOfComputation, m_dFaceThickness,
                    out var isoCurveLength);

                using var integratorCheckout = IwODEIntegrator.PooledCreate(isoCurveLength, out var integrator);
                if (Math.Abs(vOnCurve[1].x) > 1.0e-10)
                {
                    //set up ode integration
                    Span<double> pResult = stackalloc double[27];
                    double dRadius = vOnCurve[0].y - m_dMinV;
                    try
                    {
                        integrator.RungeKuttaODEIntegrate(pResult, m_dMinV, vOnCurve[0].y, 
                            m_dIsoCurveAccuracy, dRadius / 2,
                            0, out int goodSteps, out int badSteps, m_pYScale);

                        rDyDxValues.Clear();
                        rDyDxValues.Add(0.0);
                        for (var i = 0; i < pResult.Length; i++)
                            rDyDxValues.Add(pResult[i]);

                        for (var i = 1; i < rDyDxValues.Count; i++)
                            rDyDxValues[i] *= vOnCurve[1].x * -1.0;
                    }
                    catch
                    {
                        for (var i = 0; i < rDyDxValues.Count; i++)
                            rDyDxValues[i] = 0.0;
                    }
                }
            }

            public static ManagedObjectPool.Checkout PooledCreate(IwSurface crSurface, IwCurve crUVCurve, double dMinV, double dIsoCurveAccuracy,
                List<double> pYScale, IwVector3d crOriginOfComputation, double dFaceThickness, out IwODEAreaIFEO func)
            {
                var checkout = ObjectPool.CheckoutObject<IwODEAreaIFEO>();
                if (checkout.Object is null)
                {
                    checkout.Object = func = new IwODEAreaIFEO(crSurface, crUVCurve, dMinV, dIsoCurveAccuracy, pYScale,
                        crOriginOfComputation, dFaceThickness);
                }
                else
                {
                    func = checkout.Get<IwODEAreaIFEO>();
                    func.m_crSurface = crSurface;
                    func.m_crUVCurve = crUVCurve;
                    func.m_dMinV = dMinV;
                    func.m_dIsoCurveAccuracy = dIsoCurveAccuracy;
                    func.m_pYScale = pYScale;
                    func.m_vOriginOfComputation = crOriginOfComputation;
                    func.m_dFaceThickness = dFaceThickness;
                }

                return checkout;
            }
        }
        
        #region Look Up Tools

        /// <summary>
        /// Orders boundary keys. Position comes first, with a tolerance of 1e-9 × max(1, x[0]),
        /// which is 5e-7 at position 500. Tangent comes next, with a tolerance of 1e-10 × (1 +
        /// x[1]), and the larger tangent sorts later. Last is the start/end entry, where 0 sorts
        /// before 1. Keys equal in all three trigger an assertion and return 0.
        /// </summary>
        public class AscendingComparer : IComparer<double[]>
        {
            private static AscendingComparer m_pInstance = new AscendingComparer();

            public int Compare(double[] x, double[] y)
            {
                var dXx = x[0];
                var dXy = x[1];
                var dYx = y[0];
                var dYy = y[1];
                var dDist = Math.Max(1.0, dXx) * 10.0 * 1e-10;

                if (Math.Abs(dXx - dYx) > dDist)
                    return Comparer<double>.Default.Compare(dXx, dYx);

                dDist = 1.0e-10 * (1.0 + dXy);
                if (Math.Abs(dXy - dYy) < dDist == true)
                {
                    if (x[2] - y[2] == 0)
                    {
                        IwAssert.Fails();
                        return 0;
                    }

                    // The start/end entries are 0 or 1, so the difference is -1 or 1.
                    return (int) (x[2] - y[2]);
                }

                if (dXy > dYy) return 1;
                return -1;
            }

            public static IwFace.AscendingComparer Instance => m_pInstance;
        }


        /// <summary>
        /// Reverses AscendingComparer by swapping its arguments.
        /// </summary>
        public class DescendingComparer : IComparer<double[]>
        {
            private static DescendingComparer m_pInstance = new DescendingComparer();

            public int Compare(double[] x, double[] y)
            {
                return AscendingComparer.Instance.Compare(y, x);
            }

            public static IwFace.DescendingComparer Instance => m_pInstance;
        }

        #endregion
    }
}
