using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public partial class IwLineSegClass
    {
        /// <summary>
        /// Finds the interval holding the segment parameter dParameter: on its start or end when
        /// the point lies within d3DTolerance (a distance along the segment) of that end, the
        /// nearest end winning and the start of the later interval on a tie, else inside it, else
        /// outside all (the nearest interval is returned). Intervals ending before dLastMin (less
        /// the tolerance) are skipped, so consecutive look-ups move forward; a huge dLastMin means
        /// no bound. rdTolerance is the distance to the matched end (0 inside).
        /// </summary>
        public void FindInterval(double dParameter, double dLastMin, double d3DTolerance, out int rlIntervalIndex,
            out double rdTolerance, out IwPolyIntervalPosition rePosition)
        {
            double dLength = LineVec.Length();
            double dParamTol = dLength > 0.0 ? d3DTolerance / dLength : 0.0;
            bool bHasLowerBound = dLastMin < 1e300;
            rlIntervalIndex = -1;
            rdTolerance = double.MaxValue;
            rePosition = IwPolyIntervalPosition.OutsideInterval;
            double dBest = double.MaxValue;
            for (int i = 0; i < Intervals.Count; i++)
            {
                IwExtent1d sInterval = Intervals[i].m_vInterval;
                if (bHasLowerBound && sInterval.Max < dLastMin - dParamTol)
                    continue;
                double dToStart = Math.Abs(dParameter - sInterval.Min);
                double dToEnd = Math.Abs(dParameter - sInterval.Max);
                if (dToStart <= dParamTol && dToStart <= dBest)
                {
                    dBest = dToStart;
                    rlIntervalIndex = i;
                    rePosition = IwPolyIntervalPosition.OnStart;
                }
                if (dToEnd <= dParamTol && dToEnd < dBest)
                {
                    dBest = dToEnd;
                    rlIntervalIndex = i;
                    rePosition = IwPolyIntervalPosition.OnEnd;
                }
            }
            if (rlIntervalIndex >= 0)
            {
                rdTolerance = dBest * dLength;
                return;
            }
            double dNearest = double.MaxValue;
            for (int i = 0; i < Intervals.Count; i++)
            {
                IwExtent1d sInterval = Intervals[i].m_vInterval;
                if (bHasLowerBound && sInterval.Max < dLastMin - dParamTol)
                    continue;
                if (dParameter > sInterval.Min && dParameter < sInterval.Max)
                {
                    rlIntervalIndex = i;
                    rdTolerance = 0.0;
                    rePosition = IwPolyIntervalPosition.InsideInterval;
                    return;
                }
                double dDistance = Math.Min(Math.Abs(dParameter - sInterval.Min), Math.Abs(dParameter - sInterval.Max));
                if (dDistance < dNearest)
                {
                    dNearest = dDistance;
                    rlIntervalIndex = i;
                }
            }
            if (rlIntervalIndex < 0)
                rlIntervalIndex = Intervals.Count - 1;
            rdTolerance = dNearest * dLength;
        }

        /// <summary>
        /// Builds the interval into the poly brep: both ends become vertices (a point on an edge
        /// splits it, a point inside a face starts a vertex loop there), then an interval lying
        /// on an edge reports the edge between the two vertices, and one lying in a face adds an
        /// edge between them that splits the face. rpNewFaces/rpNewEdges get the faces and edges
        /// made or found; the interval's classes become the vertices and the edge.
        /// </summary>
        public void MergeInterval(int lIntervalIndex, List<IwPolyFace> rpNewFaces, List<IwPolyEdge> rpNewEdges)
        {
            rpNewFaces?.Clear();
            rpNewEdges?.Clear();
            IwLineSegInterval sInterval = Intervals[lIntervalIndex];
            var eMid = sInterval.m_vMid.PointClass;
            if (eMid != IwPolyPointClassType.OnEdge && eMid != IwPolyPointClassType.OnFace)
                return;
            IwVector3d vStart = LineStart + LineVec * sInterval.m_vInterval.Min;
            IwVector3d vEnd = LineStart + LineVec * sInterval.m_vInterval.Max;

            IwPolyPointClass sStart = my_class_for_merge(sInterval.m_vStart, sInterval.m_vMid, vStart);
            IwPolyPointClass sEnd = my_class_for_merge(sInterval.m_vEnd, sInterval.m_vMid, vEnd);
            sStart.Merge(vStart, Math.Max(Tolerance, sStart.GetTolerance()), rpNewEdges);
            SetPointClass(lIntervalIndex, sStart);
            // Merging the start may have split the edge the end lies on; reclassify it then.
            if (sEnd.PointClass == IwPolyPointClassType.OnEdge && ((IwPolyEdge)sEnd.ObjectUsed).IsDisposed)
                sEnd = my_class_for_merge(default, sInterval.m_vMid, vEnd);
            sEnd = my_reclassify_on_split_edge(sEnd, vEnd);
            sEnd.Merge(vEnd, Math.Max(Tolerance, sEnd.GetTolerance()), rpNewEdges);
            SetPointClass(lIntervalIndex + 1, sEnd);

            var pV0 = sStart.ObjectUsed as IwPolyVertex;
            var pV1 = sEnd.ObjectUsed as IwPolyVertex;
            if (pV0 == null || pV1 == null || pV0 == pV1)
                return;

            pV0.FindPolyEdgeOrFaceBetween(pV1, out var pFoundEdge, out var pCommonFace, false);
            IwPolyEdge pResultEdge = pFoundEdge;
            if (pResultEdge == null && eMid == IwPolyPointClassType.OnFace)
            {
                // Both vertices lie on one face: an edge from one to the other splits it.
                IwPolyEdge pStartEdge = null, pEndEdge = null;
                foreach (var pEdge0 in pV0.GetStartingPolyEdges())
                {
                    var pFace = pEdge0.PolyFace;
                    if (pFace == null)
                        continue;
                    foreach (var pEdge1 in pV1.GetStartingPolyEdges())
                    {
                        if (pEdge1.PolyFace == pFace)
                        {
                            pStartEdge = pEdge0;
                            pEndEdge = pEdge1;
                            break;
                        }
                    }
                    if (pStartEdge != null)
                        break;
                }
                if (pStartEdge != null)
                {
                    pStartEdge.PolyFace.MakeManifoldEdge(pStartEdge, pEndEdge, true, out pResultEdge, out _, out var pNewFace);
                    if (pNewFace != null)
                        rpNewFaces?.Add(pNewFace);
                }
            }
            if (pResultEdge == null)
                return;
            rpNewEdges?.Add(pResultEdge);
            sInterval = Intervals[lIntervalIndex];
            sInterval.m_vMid.PointClass = IwPolyPointClassType.OnEdge;
            sInterval.m_vMid.ObjectUsed = pResultEdge;
            sInterval.m_vMid.Deviation = 0.0;
            Intervals[lIntervalIndex] = sInterval;
        }

        /// <summary>
        /// The class an end of a positive interval merges with: its own class, or for an
        /// unclassified end the middle's object (the edge or face the interval lies on).
        /// </summary>
        private static IwPolyPointClass my_class_for_merge(IwPolyPointClass crEnd, IwPolyPointClass crMid, IwVector3d crPoint)
        {
            if (crEnd.PointClass != IwPolyPointClassType.Unknown && crEnd.PointClass != IwPolyPointClassType.InRegion)
                return crEnd;
            IwPolyPointClass sClass = crMid;
            if (crMid.PointClass == IwPolyPointClassType.OnEdge)
            {
                ((IwPolyEdge)crMid.ObjectUsed).DropPoint(crPoint, out _, out double dDistance);
                sClass.Deviation = dDistance;
            }
            return sClass;
        }

        /// <summary>
        /// After an edge split the end may lie on the new half instead of the edge it was
        /// classified on: the half of the split chain nearest to the point is taken.
        /// </summary>
        private static IwPolyPointClass my_reclassify_on_split_edge(IwPolyPointClass crClass, IwVector3d crPoint)
        {
            if (crClass.PointClass != IwPolyPointClassType.OnEdge)
                return crClass;
            var pEdge = (IwPolyEdge)crClass.ObjectUsed;
            pEdge.DropPoint(crPoint, out _, out double dBest);
            var pBest = pEdge;
            foreach (var pNext in new[] { pEdge.CCWPolyEdge, pEdge.CWPolyEdge })
            {
                if (pNext == null || pNext.IsDisposed)
                    continue;
                pNext.DropPoint(crPoint, out _, out double dDistance);
                if (dDistance < dBest)
                {
                    dBest = dDistance;
                    pBest = pNext;
                }
            }
            var sClass = crClass;
            sClass.ObjectUsed = pBest;
            sClass.Deviation = dBest;
            return sClass;
        }

        /// <summary>
        /// Intervals classified inside the face (or unknown) whose ends both touch one edge of the
        /// face, and whose middle lies on that edge within tolerance, are reclassified as lying
        /// on the edge, together with the neighbouring interval ends they share.
        /// </summary>
        public void ReCheckForEdgeCoincidences(IwPolyFace face)
        {
            var aStartEdges = new List<IwPolyEdge>();
            var aEndEdges = new List<IwPolyEdge>();
            for (int i = 0; i < Intervals.Count; i++)
            {
                IwLineSegInterval sInterval = Intervals[i];
                var eMid = sInterval.m_vMid.PointClass;
                if (eMid != IwPolyPointClassType.OnFace && eMid != IwPolyPointClassType.Unknown)
                    continue;
                my_edges_at(sInterval.m_vMid, sInterval.m_vStart, face, aStartEdges);
                my_edges_at(sInterval.m_vMid, sInterval.m_vEnd, face, aEndEdges);
                IwVector3d vMid = LineStart + LineVec * sInterval.m_vInterval.Mid;
                foreach (var pEdge in aStartEdges)
                {
                    if (!aEndEdges.Contains(pEdge))
                        continue;
                    pEdge.DropPoint(vMid, out _, out double dDistance);
                    if (dDistance > Math.Max(pEdge.Tolerance, Tolerance))
                        continue;
                    bool bStartOnVertex = sInterval.m_vStart.PointClass == IwPolyPointClassType.OnVertex;
                    bool bEndOnVertex = sInterval.m_vEnd.PointClass == IwPolyPointClassType.OnVertex;
                    if (!bStartOnVertex)
                    {
                        SetIntervalOnEdge(ref sInterval, true, pEdge, dDistance);
                        SetAdjacentPointOnEdge(i, true, pEdge, dDistance);
                    }
                    if (!bEndOnVertex)
                    {
                        SetIntervalOnEdge(ref sInterval, false, pEdge, dDistance);
                        SetAdjacentPointOnEdge(i, false, pEdge, dDistance);
                    }
                    sInterval.m_vMid.PointClass = IwPolyPointClassType.OnEdge;
                    sInterval.m_vMid.ObjectUsed = pEdge;
                    sInterval.m_vMid.Deviation = dDistance;
                    Intervals[i] = sInterval;
                    break;
                }
            }
        }

        /// <summary>
        /// The face's edges an interval end touches: those of GetEdgesToCheck, plus for a vertex
        /// the face's edges ending at it.
        /// </summary>
        private static void my_edges_at(IwPolyPointClass crMid, IwPolyPointClass crEnd, IwPolyFace face, List<IwPolyEdge> rEdges)
        {
            GetEdgesToCheck(crMid, crEnd, face, rEdges);
            if (crEnd.PointClass != IwPolyPointClassType.OnVertex)
                return;
            var pVertex = (IwPolyVertex)crEnd.ObjectUsed;
            foreach (var pEdge in face.EnumerateEdges())
                if (pEdge.EndVertex == pVertex && !rEdges.Contains(pEdge))
                    rEdges.Add(pEdge);
        }
    }
}
