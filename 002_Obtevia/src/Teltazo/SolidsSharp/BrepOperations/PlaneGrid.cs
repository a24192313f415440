/*
 * Tessellation grid for planar faces that asks for no refinement. The cache check returns 0,
 * isoline splits come back empty, GetGrid returns null with ratio 1.0, and the full grid carries
 * no values.
 */
using System.Collections.Generic;
using Obtevia.CDT;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.BrepOperations
{
    internal class PlaneGrid : ISurfaceTessellationGrid
    {
        #region ISurfaceTessellationGrid

        public int CheckAgainstSurfaceCache(IwVector3d startUV, IwVector3d endUV, double dSubdivisionRatio, 
            bool bIsInteriorEdge, double tolerance)
        {
            // IwTriangulator asks for a split only when this exceeds 1, so edges on planes never
            // get midpoint splits from this face.
            return 0;
        }

        public void FindIsoLineSplits(IwVector3d lineStart, IwVector3d lineVector, IwExtent1d lineInterval, 
            List<double> splits)
        {
            splits.Clear();
        }

        public Grid<T>? GetGrid<T>(out double gridXtoYRatio)
        {
            gridXtoYRatio = 1.0;
            return null;
        }

        public FullGrid GetFullGridInside(IwExtent2d extents, double tolerance)
        {
            // FullGrid ignores null arrays, so both XValues and YValues stay null.
            return new FullGrid(null, null);
        }

        #endregion
    }
}
