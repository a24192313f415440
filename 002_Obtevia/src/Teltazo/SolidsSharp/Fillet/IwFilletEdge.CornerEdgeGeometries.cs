using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
    /// <summary>
    /// The corner edge geometries of the remaining edge types: fillet crossing fillet, fillet
    /// crossing a side face, rail-to-rail interpolation on a face, support edges on an extended
    /// edge, fillet ends and blending rails, and the UV curve of a cross section on a fillet.
    /// Each edge gets its 3D curve and interval and its edgeuses the UV curves on their surfaces
    /// (the primary on its fillet geom's surface, the mate on the original face where there is
    /// one).
    /// </summary>
    public partial class IwFilletEdge
    {
        /// <summary>
        /// The UV curve of a cross section between two vertices on a fillet surface: the straight
        /// UV segment between the vertices' points dropped on the surface (a cross section runs
        /// across the fillet at nearly constant u). No 3D curve is made (the caller lifts the UV
        /// curve). rpOtherUVCurve is the same section seen from the other side of a closed
        /// fillet's seam (shifted by the u period when the section lies on the seam), else a
        /// copy.
        /// </summary>
        public static void my_create_uv_curve(IwFilletVertex pStartV, IwFilletVertex pEndV, bool bSpecialCollision,
            IwSurface pSurface, double dApproxTol, out IwCurve rp3DCurve, out IwCurve rpUVCurve, out IwCurve rpOtherUVCurve)
        {
            rp3DCurve = null;
            double dDropTol = bSpecialCollision ? 10.0 * dApproxTol : dApproxTol;
            IwVector2d uv0 = IwFilletVertex.my_closest_uv(pSurface, pStartV.Point, dDropTol);
            IwVector2d uv1 = IwFilletVertex.my_closest_uv(pSurface, pEndV.Point, dDropTol);
            rpUVCurve = IwCurve.CreateLineSegment(2, true, new IwVector3d(uv0.x, uv0.y, 0.0), new IwVector3d(uv1.x, uv1.y, 0.0));

            IwExtent2d vDomain = pSurface.NaturalUVDomain;
            double dPeriod = vDomain.Max.x - vDomain.Min.x;
            double dSeamTol = 1.0e-6 * (1.0 + dPeriod);
            double dShift = 0.0;
            if (Math.Abs(uv0.x - vDomain.Min.x) < dSeamTol && Math.Abs(uv1.x - vDomain.Min.x) < dSeamTol)
            {
                dShift = dPeriod;
            }
            else if (Math.Abs(uv0.x - vDomain.Max.x) < dSeamTol && Math.Abs(uv1.x - vDomain.Max.x) < dSeamTol)
            {
                dShift = -dPeriod;
            }
            rpOtherUVCurve = IwCurve.CreateLineSegment(2, true, new IwVector3d(uv0.x + dShift, uv0.y, 0.0),
                new IwVector3d(uv1.x + dShift, uv1.y, 0.0));
        }

        /// <summary>
        /// FILLET_X_FILLET: the intersection of the fillet surfaces of the two edgeuses' geoms
        /// between the edge's vertices; the primary edgeuse gets the UV curve on its fillet, the
        /// mate on the other fillet.
        /// </summary>
        public void CalcFilletIntFillet(IwFilletCorner pCorner)
        {
            var pPrimary = (IwFilletEdgeuse)PrimaryEdgeuse;
            var pMate = (IwFilletEdgeuse)pPrimary.Mate;
            IwSurface pSurface1 = pPrimary.FilletGeom?.FilletSurface;
            IwSurface pSurface2 = pMate.FilletGeom?.FilletSurface;
            IwAssert.NotNull(pSurface1);
            IwAssert.NotNull(pSurface2);
            IntersectBetweenVertices(pCorner, pSurface1, pSurface2, pPrimary, pMate);
            pPrimary.FilletGeom.AddSideFilletEdgeuse(pPrimary);
            pMate.FilletGeom.AddSideFilletEdgeuse(pMate);
        }

        /// <summary>
        /// FILLET_X_SIDE_FACE: the intersection of the primary edgeuse's fillet surface with the
        /// surface of the edge's original (side) face between the edge's vertices; the primary
        /// gets the UV curve on the fillet, the mate on the face.
        /// </summary>
        public void CalcFilletIntSideFace(IwFilletCorner pCorner)
        {
            var pPrimary = (IwFilletEdgeuse)PrimaryEdgeuse;
            var pMate = (IwFilletEdgeuse)pPrimary.Mate;
            IwSurface pFillet = pPrimary.FilletGeom?.FilletSurface;
            IwAssert.NotNull(pFillet);
            IwAssert.NotNull(OriginalFace);
            IwSurface pSide = pCorner?.GetExtendedSurface(OriginalFace) ?? OriginalFace.Surface;
            IntersectBetweenVertices(pCorner, pFillet, pSide, pPrimary, pMate);
            pPrimary.FilletGeom.AddSideFilletEdgeuse(pPrimary);
        }

        /// <summary>
        /// Intersects the two surfaces between the edge's vertices (the intersection made to end
        /// at them) and gives the edge the 3D curve and the edgeuses the UV curves.
        /// </summary>
        private void IntersectBetweenVertices(IwFilletCorner pCorner, IwSurface pSurface1, IwSurface pSurface2,
            IwFilletEdgeuse pUse1, IwFilletEdgeuse pUse2)
        {
            IwVertex pStart = Vertex;
            IwVertex pEnd = GetOtherVertex(pStart);
            double dTol = pCorner != null ? pCorner.GetApproximationTol() : pUse1.FilletGeom.FilletSolver.ApproximationTol;
            double dAngleTol = pUse1.FilletGeom?.FilletSolver?.AngleTolerance ?? IwMath.DegreesToRadians(10.0);
            my_srf_srf_intersection(pStart, pEnd, null, pSurface1, pSurface2, dTol, dAngleTol, out IwCurve p3D,
                out IwCurve pUV1, out IwCurve pUV2, false);
            if (p3D == null)
            {
                SetStatus(IwFilStatus.SurfaceIntersectionFailure);
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }
            Curve = p3D;
            p3D.OwningEdge = this;
            Interval = p3D.NaturalInterval;
            pUse1.CurveUV = pUV1;
            pUse2.CurveUV = pUV2;
        }

        /// <summary>
        /// RAIL_RAIL_INTERPOLATION: the curve on the original face bridging the two rails that end
        /// at the edge's vertices (a setback gap): a cubic in the face's UV space from one rail
        /// end to the other, leaving and arriving along the rails (their UV tangents on the face,
        /// scaled to a third of the chord), lifted onto the face. With pure analytics a bridge
        /// whose tangents both run along the chord becomes a line. The mate gets the UV curve.
        /// </summary>
        public void CalcRailRailInterpolation(IwFilletCorner pCorner, bool usePureAnalytics)
        {
            IwFace pFace = OriginalFace;
            IwAssert.NotNull(pFace);
            IwSurface pSurface = pCorner?.GetExtendedSurface(pFace) ?? pFace.Surface;
            var pStartV = (IwFilletVertex)Vertex;
            var pEndV = (IwFilletVertex)GetOtherVertex(pStartV);
            double dTol = pCorner != null ? pCorner.GetApproximationTol() : pFace.Tolerance;
            IwVector2d uv0 = IwFilletVertex.my_closest_uv(pSurface, pStartV.Point, dTol);
            IwVector2d uv1 = IwFilletVertex.my_closest_uv(pSurface, pEndV.Point, dTol);
            IwVector2d vChord = uv1 - uv0;
            double dChord = vChord.Length();

            // Each end leaves along the rail that ends there (its UV curve on this face), pointing
            // into the gap.
            IwVector2d t0 = RailTangentIntoGap(pStartV, pFace, uv1 - uv0);
            IwVector2d t1 = -RailTangentIntoGap(pEndV, pFace, uv0 - uv1);
            if (t0.IsZeroVector())
            {
                t0 = vChord;
            }
            if (t1.IsZeroVector())
            {
                t1 = vChord;
            }
            double dScale = dChord / 3.0;
            IwVector2d q1 = uv0 + t0 * (dScale / Math.Max(t0.Length(), 1.0e-300));
            IwVector2d q2 = uv1 - t1 * (dScale / Math.Max(t1.Length(), 1.0e-300));
            var controlPoints = new List<IwVector3d>
            {
                new IwVector3d(uv0.x, uv0.y, 0.0), new IwVector3d(q1.x, q1.y, 0.0),
                new IwVector3d(q2.x, q2.y, 0.0), new IwVector3d(uv1.x, uv1.y, 0.0),
            };
            IwBSplineCurve.CreateCanonical(2, 3, controlPoints, IwBSplineCurveForm.Unspecified, new List<int> { 4, 4 },
                new List<double> { 0.0, Math.Max(dChord, 1.0e-12) }, IwKnotType.UnspecifiedKnots, null, null, out IwBSplineCurve pUV);

            IwCurve p3D;
            bool bStraight = Math.Abs(t0.x * vChord.y - t0.y * vChord.x) <= 1.0e-9 * t0.Length() * dChord
                && Math.Abs(t1.x * vChord.y - t1.y * vChord.x) <= 1.0e-9 * t1.Length() * dChord;
            if (usePureAnalytics && bStraight && pSurface is IwPlane)
            {
                p3D = IwCurve.CreateLineSegment(3, true, pStartV.Point, pEndV.Point, pUV.NaturalInterval);
            }
            else
            {
                pSurface.LiftCurve(pSurface.NaturalUVDomain, pUV, pUV.NaturalInterval, 0.1 * dTol, out _, out p3D, false);
                IwAssert.NotNull(p3D);
            }
            Curve = p3D;
            p3D.OwningEdge = this;
            Interval = p3D.NaturalInterval;
            ((IwFilletEdgeuse)PrimaryEdgeuse.Mate).CurveUV = pUV;
        }

        /// <summary>
        /// The UV tangent on the face of the rail (other than this edge) that ends at the vertex,
        /// oriented along crTowards; zero when no rail with a UV curve on the face ends there.
        /// </summary>
        private IwVector2d RailTangentIntoGap(IwFilletVertex pVertex, IwFace pFace, IwVector2d crTowards)
        {
            var edges = new List<IwEdge>();
            pVertex.GetEdges(edges);
            foreach (IwEdge pEdge in edges)
            {
                if (pEdge == this || pEdge is not IwFilletEdge pRail || pRail.OriginalFace != pFace)
                {
                    continue;
                }
                IwCurve pUV = pRail.GetOriginalUVCurve();
                if (pUV == null)
                {
                    continue;
                }
                IwExtent1d vInterval = pUV.NaturalInterval;
                double t = pRail.Vertex == pVertex ? vInterval.Min : vInterval.Max;
                Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
                pUV.Evaluate(t, 1, true, aDerivs);
                IwVector2d vTangent = new IwVector2d(aDerivs[1].x, aDerivs[1].y);
                return vTangent.Dot(crTowards) < 0.0 ? -vTangent : vTangent;
            }
            return IwVector2d.Zero;
        }

        /// <summary>
        /// ON_EXTEND_EDGE: a support edge from a vertex on the (extended) original edge to a rail
        /// vertex: the intersection of the fillet surfaces on its two sides, trimmed back to the
        /// fillet of the rail at its other vertex (IwFilletSolver.my_compute_support_edge).
        /// </summary>
        public void CalcEdgeOnExtendedEdge(IwFilletCorner pCorner)
        {
            var pOther = (IwFilletVertex)GetOtherVertex(Vertex);
            IwFilletVertexuse pRailEnd = pOther.GetVUAtRailEnd(null, null);
            IwFilletGeom pGeom = (pRailEnd?.Edgeuse as IwFilletEdgeuse)?.FilletGeom
                ?? ((IwFilletEdgeuse)PrimaryEdgeuse).FilletGeom;
            IwAssert.NotNull(pGeom);
            IwFilletSolver pSolver = pGeom.FilletSolver;
            IwFilletSolver.my_compute_support_edge(this, pGeom.FilletSurface, pSolver.ApproximationTol, pSolver.AngleTolerance);
        }

        /// <summary>
        /// FILLET_END: the open end of a fillet, the cross section between the edge's vertices on
        /// the primary edgeuse's fillet surface (UV segment lifted onto the surface).
        /// </summary>
        public void CalcFilletEnd(IwFilletCorner pCorner)
        {
            var pPrimary = (IwFilletEdgeuse)PrimaryEdgeuse;
            IwFilletGeom pGeom = pPrimary.FilletGeom;
            IwAssert.NotNull(pGeom);
            IwSurface pSurface = pGeom.FilletSurface;
            IwAssert.NotNull(pSurface);
            double dTol = pGeom.FilletSolver.ApproximationTol;
            var pStartV = (IwFilletVertex)Vertex;
            my_create_uv_curve(pStartV, (IwFilletVertex)GetOtherVertex(pStartV), false, pSurface, dTol, out _, out IwCurve pUV, out _);
            pSurface.LiftCurve(pSurface.NaturalUVDomain, pUV, pUV.NaturalInterval, 0.1 * dTol, out _, out IwCurve p3D, false);
            IwAssert.NotNull(p3D);
            Curve = p3D;
            p3D.OwningEdge = this;
            Interval = p3D.NaturalInterval;
            pPrimary.CurveUV = pUV;
            pGeom.AddSideFilletEdgeuse(pPrimary);
        }

        /// <summary>
        /// BLENDING_RAIL: a rail of a blend patch on the original face, the face curve between
        /// the edge's vertices (UV segment on the face lifted onto it); the mate gets the UV
        /// curve (GetBlendingSectionData reads it there).
        /// </summary>
        public void CalcBlendingRail()
        {
            IwFace pFace = OriginalFace;
            IwAssert.NotNull(pFace);
            IwSurface pSurface = m_cpCorner?.GetExtendedSurface(pFace) ?? pFace.Surface;
            double dTol = m_cpCorner != null ? m_cpCorner.GetApproximationTol() : pFace.Tolerance;
            var pStartV = (IwFilletVertex)Vertex;
            my_create_uv_curve(pStartV, (IwFilletVertex)GetOtherVertex(pStartV), false, pSurface, dTol, out _, out IwCurve pUV, out _);
            pSurface.LiftCurve(pSurface.NaturalUVDomain, pUV, pUV.NaturalInterval, 0.1 * dTol, out _, out IwCurve p3D, false);
            IwAssert.NotNull(p3D);
            Curve = p3D;
            p3D.OwningEdge = this;
            Interval = p3D.NaturalInterval;
            ((IwFilletEdgeuse)PrimaryEdgeuse.Mate).CurveUV = pUV;
        }

        /// <summary>
        /// Re-shapes a cross section next to a blend corner: a section that is flat within dTol
        /// (its middle within dTol of its chord) becomes a straight line; otherwise its UV curve
        /// on the primary fillet is rebuilt as a quadratic whose speeds at the two ends have the
        /// ratio dRatio (start over end, reversed when the section starts at the centre vertex),
        /// matching the neighbouring rail's spacing, and lifted again.
        /// </summary>
        public void AdjustCrossSection(double dTol, double dRatio, IwFilletVertex pCenterVert)
        {
            var pPrimary = (IwFilletEdgeuse)PrimaryEdgeuse;
            IwSurface pSurface = pPrimary.FilletGeom?.FilletSurface;
            IwCurve pUVOld = pPrimary.UVTrimCurvePointer;
            if (pSurface == null || pUVOld == null || Curve == null)
            {
                return;
            }
            IwExtent1d vInterval = Curve.NaturalInterval;
            Curve.EvaluatePoint(vInterval.Min, out IwVector3d p0);
            Curve.EvaluatePoint(vInterval.Max, out IwVector3d p1);
            Curve.EvaluatePoint(vInterval.Evaluate(0.5), out IwVector3d pMid);
            IwVector3d vChord = p1 - p0;
            double dChord = vChord.Length();
            double dOff = dChord > 0.0 ? (pMid - p0).CrossProduct(vChord).Length() / dChord : 0.0;

            IwExtent1d vUVInterval = pUVOld.NaturalInterval;
            pUVOld.EvaluatePoint(vUVInterval.Min, out IwVector3d uvStart);
            pUVOld.EvaluatePoint(vUVInterval.Max, out IwVector3d uvEnd);
            IwCurve pUVNew;
            IwCurve p3DNew;
            if (dOff <= dTol)
            {
                pUVNew = IwCurve.CreateLineSegment(2, true, uvStart, uvEnd);
                p3DNew = IwCurve.CreateLineSegment(3, true, p0, p1, pUVNew.NaturalInterval);
            }
            else
            {
                double dR = Vertex == pCenterVert ? 1.0 / dRatio : dRatio;
                double a = dR / (1.0 + dR);
                var controlPoints = new List<IwVector3d> { uvStart, uvStart + (uvEnd - uvStart) * a, uvEnd };
                IwBSplineCurve.CreateCanonical(2, 2, controlPoints, IwBSplineCurveForm.Unspecified, new List<int> { 3, 3 },
                    new List<double> { vUVInterval.Min, vUVInterval.Max }, IwKnotType.UnspecifiedKnots, null, null, out IwBSplineCurve pQuadratic);
                pUVNew = pQuadratic;
                pSurface.LiftCurve(pSurface.NaturalUVDomain, pUVNew, pUVNew.NaturalInterval, 0.1 * dTol, out _, out p3DNew, false);
                IwAssert.NotNull(p3DNew);
            }
            Curve.Unlink();
            Curve = p3DNew;
            p3DNew.OwningEdge = this;
            Interval = p3DNew.NaturalInterval;
            pUVOld.Unlink();
            pPrimary.CurveUV = pUVNew;
        }
    }
}
