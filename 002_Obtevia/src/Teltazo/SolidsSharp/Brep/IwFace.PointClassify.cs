using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwFace
    {
        /// <summary>
        /// Classifies a UV point of the face's surface against the trimmed face. A point within a
        /// vertex or edge tolerance (measured in 3D) of the boundary is reported as on that
        /// vertex or edge (Vertex/Edge when bCascadeUpwardForRegion, else the Vertexuse/Edgeuse
        /// of the upward faceuse, with the curve parameter of the edge); otherwise the point is
        /// Face (inside, the UV point is kept) or Outside by the parity of the boundary
        /// crossings of a UV ray. With bCheckExtent2d a point outside the face's UV domain is
        /// Outside at once.
        /// </summary>
        public void PointClassify(IwVector2d crUVPoint, bool bCheckExtent2d, bool bCascadeUpwardForRegion,
            ref IwPointClass rPointClassification)
        {
            rPointClassification.PointClass = IwPointClassType.Unknown;
            rPointClassification.ObjectUsed = null;
            rPointClassification.Deviation = 0.0;
            var pSurface = Surface;
            // A compound face has no faceuse of its own; its loops are those of its member faces.
            if (pSurface == null || (this is not IwCFace && UpwardFaceuse == null))
                return;

            IwExtent2d sDomain = UVDomain;
            IwVector2d vUV = my_normalize_to_domain(crUVPoint, sDomain);
            double dDomainTol = 1e-9 * (1.0 + sDomain.DiagonalVector.Length());
            if (bCheckExtent2d && !sDomain.ContainsPoint2d(vUV, dDomainTol))
            {
                rPointClassification.PointClass = IwPointClassType.Outside;
                rPointClassification.ObjectUsed = this;
                return;
            }

            pSurface.EvaluatePoint(vUV, out IwVector3d vPoint);
            double dFaceTol = Tolerance;

            // Boundary proximity in 3D: the closest vertex within its tolerance wins over an edge.
            IwVertex pBestVertex = null;
            double dBestVertexDist = double.MaxValue;
            IwEdgeuse pBestEdgeuse = null;
            double dBestEdgeDist = double.MaxValue;
            double dBestEdgeParam = 0.0;
            bool bMissingTrimCurves = false;
            foreach (var pLoopuse in EnumerateUpwardLoopuses())
            {
                if (pLoopuse.IsVertexLoopuse())
                {
                    foreach (var pVertex in pLoopuse.EnumerateVertices())
                        my_test_vertex(pVertex, vPoint, dFaceTol, ref pBestVertex, ref dBestVertexDist);
                    continue;
                }
                foreach (var pEdgeuse in pLoopuse.EnumerateEdgeuses())
                {
                    var pEdge = pEdgeuse.Edge;
                    if (pEdge == null)
                        continue;
                    if (pEdgeuse.UVTrimCurve == null)
                        bMissingTrimCurves = true;
                    my_test_vertex(pEdge.StartVertex, vPoint, dFaceTol, ref pBestVertex, ref dBestVertexDist);
                    my_test_vertex(pEdge.EndVertex, vPoint, dFaceTol, ref pBestVertex, ref dBestVertexDist);
                    double dEdgeTol = Math.Max(pEdge.Tolerance, dFaceTol);
                    pEdge.Curve.DropPoint(pEdge.Interval, vPoint, null, dEdgeTol, null, out bool bFound,
                        out double dParam, out double dDist);
                    if (bFound && dDist <= dEdgeTol && dDist < dBestEdgeDist)
                    {
                        dBestEdgeDist = dDist;
                        dBestEdgeParam = dParam;
                        pBestEdgeuse = pEdgeuse;
                    }
                }
            }

            if (pBestVertex != null)
            {
                rPointClassification.Deviation = dBestVertexDist;
                if (bCascadeUpwardForRegion)
                {
                    rPointClassification.PointClass = IwPointClassType.Vertex;
                    rPointClassification.ObjectUsed = pBestVertex;
                    return;
                }
                var pVertexuse = my_find_vertexuse(pBestVertex);
                rPointClassification.PointClass = pVertexuse != null ? IwPointClassType.Vertexuse : IwPointClassType.Vertex;
                rPointClassification.ObjectUsed = pVertexuse != null ? pVertexuse : pBestVertex;
                return;
            }
            if (pBestEdgeuse != null)
            {
                rPointClassification.Deviation = dBestEdgeDist;
                rPointClassification.CrvParameter = dBestEdgeParam;
                rPointClassification.PointClass = bCascadeUpwardForRegion ? IwPointClassType.Edge : IwPointClassType.Edgeuse;
                rPointClassification.ObjectUsed = bCascadeUpwardForRegion ? pBestEdgeuse.Edge : pBestEdgeuse;
                return;
            }

            if (bMissingTrimCurves)
                CreateTrimCurves(false, null, null, out _, out _, out _, out _, out _, out _);
            bool bInside = my_uv_point_inside_loops(vUV, pSurface.PeriodicUVDomain.IsPeriodicU);
            rPointClassification.PointClass = bInside ? IwPointClassType.Face : IwPointClassType.Outside;
            rPointClassification.ObjectUsed = this;
            if (bInside)
                rPointClassification.SurfUVParameter = vUV;
        }

        /// <summary>
        /// Moves a UV point by whole periods of the surface so that it falls in the face's UV
        /// domain where that is possible.
        /// </summary>
        private IwVector2d my_normalize_to_domain(IwVector2d crUV, in IwExtent2d crDomain)
        {
            var sPeriodic = Surface.PeriodicUVDomain;
            double x = crUV.x, y = crUV.y;
            if (sPeriodic.UPeriod is double dUPeriod && dUPeriod > 0.0)
                x = my_shift_into(x, crDomain.Min.x, crDomain.Max.x, dUPeriod);
            if (sPeriodic.VPeriod is double dVPeriod && dVPeriod > 0.0)
                y = my_shift_into(y, crDomain.Min.y, crDomain.Max.y, dVPeriod);
            return new IwVector2d(x, y);
        }

        private static double my_shift_into(double dValue, double dMin, double dMax, double dPeriod)
        {
            double dTol = 1e-12 * (1.0 + Math.Abs(dPeriod));
            if (dValue >= dMin - dTol && dValue <= dMax + dTol)
                return dValue;
            double dShifted = dValue - Math.Floor((dValue - dMin) / dPeriod) * dPeriod;
            if (dShifted > dMax + dTol && dShifted - dPeriod >= dMin - dTol)
                dShifted -= dPeriod;
            return dShifted;
        }

        private static void my_test_vertex(IwVertex pVertex, in IwVector3d crPoint, double dFaceTol,
            ref IwVertex rpBestVertex, ref double rdBestDist)
        {
            if (pVertex == null)
                return;
            double dDist = crPoint.DistanceBetween(pVertex.Point);
            if (dDist <= Math.Max(pVertex.Tolerance, dFaceTol) && dDist < rdBestDist)
            {
                rdBestDist = dDist;
                rpBestVertex = pVertex;
            }
        }

        /// <summary>
        /// The vertexuse of pVertex in the upward faceuse's loops: the start vertexuse of an
        /// edgeuse, or the vertexuse of a vertex loop.
        /// </summary>
        private IwVertexuse my_find_vertexuse(IwVertex pVertex)
        {
            foreach (var pLoopuse in EnumerateUpwardLoopuses())
            {
                foreach (var pVertexuse in pLoopuse.EnumerateVertexuses())
                {
                    if (pVertexuse.Vertex == pVertex)
                        return pVertexuse;
                }
            }
            return null;
        }

        /// <summary>
        /// Parity of the crossings of the UV trim curves of all loops with a ray from the point:
        /// along +v when the surface is periodic in u (loops that run once around the period then
        /// bound the face without closing in UV), else along +u. Each trim curve is sampled over
        /// its edge interval (a line by its ends); the crossing rule is half open, so a ray
        /// through a sample point counts it once. The ray runs a hair beside the point: the two
        /// trim curves at a loop vertex end a rounding apart (4 against 4.000000000000001), so a
        /// ray exactly through the vertex, as from a point on the line of a face edge, could
        /// count one of them only.
        /// </summary>
        private bool my_uv_point_inside_loops(IwVector2d crUV, bool bPeriodicInU)
        {
            double dShift = 1e-9 * (1.0 + UVDomain.DiagonalVector.Length());
            IwVector2d vRay = bPeriodicInU ? new IwVector2d(crUV.x + dShift, crUV.y) : new IwVector2d(crUV.x, crUV.y + dShift);
            int lCrossings = 0;
            bool bHasCurves = false;
            using var pointsCheckout = ObjectPool.CheckoutList<IwVector2d>(64, out var aPoints);
            bool bPoleVertex = false, bAroundPeriod = false;
            double dPeriod = (bPeriodicInU ? Surface.PeriodicUVDomain.UPeriod : Surface.PeriodicUVDomain.VPeriod) ?? 0.0;
            foreach (var pLoopuse in EnumerateUpwardLoopuses())
            {
                if (pLoopuse.IsVertexLoopuse())
                    continue;
                IwVector2d? vFirst = null, vLast = null;
                double dTravel = 0.0;
                foreach (var pEdgeuse in pLoopuse.EnumerateEdgeuses())
                {
                    IwCurve pUVCurve = pEdgeuse.UVTrimCurve;
                    var pEdge = pEdgeuse.Edge;
                    if (pUVCurve == null || pEdge == null)
                        continue;
                    bHasCurves = true;
                    IwExtent1d sInterval = pEdge.Interval;
                    int lSegments = pUVCurve is IwLine ? 1 : 48;
                    aPoints.Clear();
                    for (int i = 0; i <= lSegments; i++)
                    {
                        pUVCurve.EvaluatePoint(sInterval.Evaluate((double)i / lSegments), out IwVector2d vPt);
                        aPoints.Add(vPt);
                    }
                    for (int i = 0; i < lSegments; i++)
                        my_count_crossing(aPoints[i], aPoints[i + 1], vRay, bPeriodicInU, ref lCrossings);
                    bool bSame = pEdgeuse.Orientation != IwOrientationType.OppositeOrientation;
                    my_count_pole_gap(vLast, bSame ? aPoints[0] : aPoints[lSegments], vRay, bPeriodicInU, ref lCrossings, ref bPoleVertex);
                    vFirst ??= bSame ? aPoints[0] : aPoints[lSegments];
                    vLast = bSame ? aPoints[lSegments] : aPoints[0];
                    IwVector2d vStep = (aPoints[lSegments] - aPoints[0]) * (bSame ? 1.0 : -1.0);
                    dTravel += bPeriodicInU ? vStep.x : vStep.y;
                }
                my_count_pole_gap(vLast, vFirst, vRay, bPeriodicInU, ref lCrossings, ref bPoleVertex);
                bAroundPeriod |= dPeriod > 0.0 && Math.Abs(dTravel) > 0.5 * dPeriod;
            }
            // A face without trim curves covers its whole domain.
            if (!bHasCurves)
                return UVDomain.ContainsPoint2d(crUV, 1e-9 * (1.0 + UVDomain.DiagonalVector.Length()));
            // On a surface closed around its period, a far side of the face's domain that shrinks
            // to a point (a sphere's pole, a cone's apex) bounds the face like a loop running once
            // around, with no trim curve of its own, when the face has a loop around the period:
            // the ray ending there crosses it. Where the loops reach that point, its stretches
            // between their trim curves were counted above.
            var vRayEnd = bPeriodicInU ? new IwVector2d(crUV.x, UVDomain.Max.y) : new IwVector2d(UVDomain.Max.x, crUV.y);
            if (!bPoleVertex && bAroundPeriod && Surface.IsSingularity(vRayEnd, Tolerance, out _))
                lCrossings++;
            return (lCrossings & 1) == 1;
        }

        private static void my_count_crossing(IwVector2d a, IwVector2d b, IwVector2d vRay, bool bPeriodicInU, ref int rlCrossings)
        {
            if (bPeriodicInU)
            {
                if ((a.x > vRay.x) != (b.x > vRay.x) && a.y + (vRay.x - a.x) * (b.y - a.y) / (b.x - a.x) > vRay.y)
                    rlCrossings++;
            }
            else if ((a.y > vRay.y) != (b.y > vRay.y) && a.x + (vRay.y - a.y) * (b.x - a.x) / (b.y - a.y) > vRay.x)
                rlCrossings++;
        }

        /// <summary>
        /// A loop passing through a singular point (a pole) runs in UV along the singular side of
        /// the domain between its trim curves ending there: that stretch is counted as a boundary.
        /// </summary>
        private void my_count_pole_gap(IwVector2d? vFrom, IwVector2d? vTo, IwVector2d vRay, bool bPeriodicInU,
            ref int rlCrossings, ref bool rbPoleVertex)
        {
            double dTol = 1e-9 * (1.0 + UVDomain.DiagonalVector.Length());
            if (vFrom is not IwVector2d a || vTo is not IwVector2d b || a.DistanceBetween(b) <= dTol ||
                !Surface.IsSingularity(a, Tolerance, out _) || !Surface.IsSingularity(b, Tolerance, out _))
                return;
            rbPoleVertex |= (bPeriodicInU ? UVDomain.Max.y - a.y : UVDomain.Max.x - a.x) <= dTol;
            my_count_crossing(a, b, vRay, bPeriodicInU, ref rlCrossings);
        }
    }
}
