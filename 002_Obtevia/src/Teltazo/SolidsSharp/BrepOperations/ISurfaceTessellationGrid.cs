/*
 * An internal contract for a grid used in surface tessellation: it hands out grids, finds iso-line
 * split values and checks edges against a surface cache.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CDT;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.BrepOperations
{
    internal interface ISurfaceTessellationGrid
    {
        Grid<T> GetGrid<T>(out double gridXtoYRatio);
        FullGrid GetFullGridInside(IwExtent2d extents, double tolerance);
        /// <summary>
        /// Returns nothing, so split values can only reach the caller through the list it passes
        /// in.
        /// </summary>
        void FindIsoLineSplits(IwVector3d lineStart, IwVector3d lineVector, IwExtent1d lineInterval, List<double> splits);
        int CheckAgainstSurfaceCache(IwVector3d startUV, IwVector3d endUV, double dSubdivisionRatio, bool bIsInteriorEdge, double tolerance);
    }
}
