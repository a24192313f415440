using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
    /// <summary>
    /// Shared arithmetic of the tessellation grids' CheckAgainstSurfaceCache: how many grid cells
    /// a UV segment passes through, crossings closer than the 3D tolerance counting once.
    /// </summary>
    internal static class GridSegmentSpans
    {
        /// <summary>
        /// The fraction of the segment that the 3D tolerance amounts to (chord of the surface
        /// points at the segment's ends), or a negative value when the whole segment is within
        /// the tolerance and so never needs splitting.
        /// </summary>
        public static double MergeFraction(IwSurface surface, in IwVector3d startUV, in IwVector3d endUV, double tolerance)
        {
            IwVector3d p0 = surface.EvaluatePoint(new IwVector2d(startUV));
            IwVector3d p1 = surface.EvaluatePoint(new IwVector2d(endUV));
            double chord = p0.DistanceBetween(p1);
            if (chord <= tolerance)
            {
                return -1.0;
            }
            return Math.Max(tolerance, 0.0) / chord;
        }

        /// <summary>
        /// The number of pieces the crossings (segment fractions) cut (0, 1) into, crossings within
        /// mergeFraction of an end or of each other counting once, scaled by dSubdivisionRatio
        /// (pieces per cell; 1 when not positive) and rounded up.
        /// </summary>
        public static int CountSpans(List<double> crossings, double mergeFraction, double dSubdivisionRatio)
        {
            crossings.Sort();
            int spans = 1;
            double last = 0.0;
            foreach (double t in crossings)
            {
                if (t <= last + mergeFraction || t >= 1.0 - mergeFraction)
                {
                    continue;
                }
                spans++;
                last = t;
            }
            if (dSubdivisionRatio > 0.0)
            {
                return Math.Max(1, (int)Math.Ceiling(spans * dSubdivisionRatio - 1.0e-9));
            }
            return spans;
        }

        /// <summary>
        /// Adds the fractions where the segment from start (direction vector) crosses the line
        /// u = value (bAlongU) or v = value, provided the crossing point lies within
        /// [otherMin, otherMax] on the other parameter.
        /// </summary>
        public static void AddCrossing(in IwVector3d start, in IwVector3d vector, bool bAlongU, double value,
            double otherMin, double otherMax, List<double> crossings)
        {
            double d = bAlongU ? vector.x : vector.y;
            if (IwMath.IsZero(d))
            {
                return;
            }
            double t = (value - (bAlongU ? start.x : start.y)) / d;
            if (t <= 0.0 || t >= 1.0)
            {
                return;
            }
            double other = bAlongU ? start.y + t * vector.y : start.x + t * vector.x;
            double slack = 1.0e-10 * Math.Max(1.0, Math.Abs(otherMax - otherMin));
            if (other < otherMin - slack || other > otherMax + slack)
            {
                return;
            }
            crossings.Add(t);
        }
    }

    internal partial class RegularGrid
    {
        /// <summary>
        /// The number of grid cells the UV segment passes through (1 when it stays in one cell or
        /// is shorter than the tolerance in 3D), times dSubdivisionRatio. bIsInteriorEdge does not
        /// change the count on a regular grid.
        /// </summary>
        public int CheckAgainstSurfaceCache(IwVector3d startUV, IwVector3d endUV, double dSubdivisionRatio,
            bool bIsInteriorEdge, double tolerance)
        {
            double mergeFraction = GridSegmentSpans.MergeFraction(_surface, startUV, endUV, tolerance);
            if (mergeFraction < 0.0)
            {
                return 1;
            }
            IwVector3d vector = new IwVector3d(endUV.x - startUV.x, endUV.y - startUV.y, 0.0);
            var crossings = new List<double>();
            using (GetUSplits(out List<double> uSplits))
            {
                foreach (double u in uSplits)
                {
                    GridSegmentSpans.AddCrossing(startUV, vector, true, u, double.MinValue, double.MaxValue, crossings);
                }
            }
            using (GetVSplits(out List<double> vSplits))
            {
                foreach (double v in vSplits)
                {
                    GridSegmentSpans.AddCrossing(startUV, vector, false, v, double.MinValue, double.MaxValue, crossings);
                }
            }
            return GridSegmentSpans.CountSpans(crossings, mergeFraction, dSubdivisionRatio);
        }
    }

    internal partial class SplineBasedGrid
    {
        /// <summary>
        /// The number of leaf cells of the subdivision tree (and of the implicit blocks' sub-cells)
        /// the UV segment passes through (1 when it stays in one cell or is shorter than the
        /// tolerance in 3D), times dSubdivisionRatio. A cell border counts as crossed where the
        /// crossing point lies on the border's own cell side. bIsInteriorEdge does not change the
        /// count.
        /// </summary>
        public int CheckAgainstSurfaceCache(IwVector3d startUV, IwVector3d endUV, double dSubdivisionRatio,
            bool bIsInteriorEdge, double tolerance)
        {
            double mergeFraction = GridSegmentSpans.MergeFraction(_surface, startUV, endUV, tolerance);
            if (mergeFraction < 0.0)
            {
                return 1;
            }
            IwVector3d vector = new IwVector3d(endUV.x - startUV.x, endUV.y - startUV.y, 0.0);
            IwExtent2d box = new IwExtent2d(new IwVector2d(startUV), new IwVector2d(endUV), true);
            box = box.GetAbsoluteExpanded(1e-10, 1e-10);
            var crossings = new List<double>();
            foreach (int node in FindUVNodes(box))
            {
                if (_tree.GetChild1OfNode(node) != -1)
                {
                    continue;
                }
                int aux = _tree.GetNodeData(node);
                IwExtent2d domain = GetAuxUVDomain(aux);
                if (IsAuxImplicitBlock(aux))
                {
                    IwImplicitSubdivisionBlock block = _implicitBlocks[GetAuxImplicitBlockIndex(aux)];
                    foreach (double u in block.m_pUSplits)
                    {
                        GridSegmentSpans.AddCrossing(startUV, vector, true, u, domain.Min.y, domain.Max.y, crossings);
                    }
                    foreach (double v in block.m_pVSplits)
                    {
                        GridSegmentSpans.AddCrossing(startUV, vector, false, v, domain.Min.x, domain.Max.x, crossings);
                    }
                }
                else
                {
                    GridSegmentSpans.AddCrossing(startUV, vector, true, domain.Min.x, domain.Min.y, domain.Max.y, crossings);
                    GridSegmentSpans.AddCrossing(startUV, vector, true, domain.Max.x, domain.Min.y, domain.Max.y, crossings);
                    GridSegmentSpans.AddCrossing(startUV, vector, false, domain.Min.y, domain.Min.x, domain.Max.x, crossings);
                    GridSegmentSpans.AddCrossing(startUV, vector, false, domain.Max.y, domain.Min.x, domain.Max.x, crossings);
                }
            }
            return GridSegmentSpans.CountSpans(crossings, mergeFraction, dSubdivisionRatio);
        }
    }
}
