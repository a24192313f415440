using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwLoopuse
    {
        /// <summary>
        /// Picks, from the candidate UV curves (with their orientations relative to the edge
        /// curve), the one whose ends lifted onto the surface land on the edge's start and end
        /// (within 100 times the edge tolerance), nearest first. The chosen curve is taken out of
        /// the candidates and handed back as a copy running along the edge curve over the edge's
        /// interval; null when none fits.
        /// </summary>
        private static void my_find_best_uv_curve(IwSurface pSurface, IwEdgeuse pEdgeuse, List<IwCurve> rCandidates,
            List<IwOrientationType> crOrientations, out IwCurve rpUVCurve)
        {
            rpUVCurve = null;
            var pEdge = pEdgeuse.Edge;
            if (pEdge?.Curve == null || rCandidates.Count == 0)
                return;
            IwExtent1d sEdgeInterval = pEdge.Interval;
            pEdge.Curve.EvaluatePoint(sEdgeInterval.Min, out IwVector3d vEdgeStart);
            pEdge.Curve.EvaluatePoint(sEdgeInterval.Max, out IwVector3d vEdgeEnd);
            double dLimit = 100.0 * Math.Max(pEdge.Tolerance, pEdge.Brep?.Tolerance ?? 0.0);
            int lBest = -1;
            double dBest = double.MaxValue;
            for (int i = 0; i < rCandidates.Count; i++)
            {
                var pCandidate = rCandidates[i];
                if (pCandidate == null)
                    continue;
                bool bReversed = i < crOrientations.Count && crOrientations[i] == IwOrientationType.OppositeOrientation;
                IwExtent1d sInterval = pCandidate.NaturalInterval;
                pCandidate.EvaluatePoint(sInterval.Min, out IwVector2d vUVStart);
                pCandidate.EvaluatePoint(sInterval.Max, out IwVector2d vUVEnd);
                pSurface.EvaluatePoint(bReversed ? vUVEnd : vUVStart, out IwVector3d vStart);
                pSurface.EvaluatePoint(bReversed ? vUVStart : vUVEnd, out IwVector3d vEnd);
                double dGap = Math.Max(vStart.DistanceBetween(vEdgeStart), vEnd.DistanceBetween(vEdgeEnd));
                if (dGap <= dLimit && dGap < dBest)
                {
                    dBest = dGap;
                    lBest = i;
                }
            }
            if (lBest < 0)
                return;
            bool bReverse = lBest < crOrientations.Count && crOrientations[lBest] == IwOrientationType.OppositeOrientation;
            var pCopy = rCandidates[lBest].Copy();
            if (bReverse)
                pCopy.ReverseParameterization();
            pCopy.EditParameterization(sEdgeInterval);
            rCandidates.RemoveAt(lBest);
            if (lBest < crOrientations.Count)
                crOrientations.RemoveAt(lBest);
            rpUVCurve = pCopy;
        }
    }
}
