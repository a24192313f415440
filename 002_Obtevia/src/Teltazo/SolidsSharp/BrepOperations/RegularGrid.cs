/*
 * Builds a uniform parametric grid over an analytic surface's natural UV domain, with the cell
 * count in each direction taken from the surface's grid knots. The constructor fixes the domain
 * and the cell counts. GetUSplits and GetVSplits recompute the evenly spaced split values on
 * demand into pooled lists. The public methods use those splits to cut a UV line at grid
 * crossings, to build a Grid<T> with its cell aspect ratio, or to pick the splits lying inside an
 * extent.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.CDT;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;
using Obtevia;

namespace Teltazo.SolidsSharp.BrepOperations
{
    internal partial class RegularGrid : ISurfaceTessellationGrid
    {
        private IwSurface _surface;
        private IwExtent2d _uvDomain;
        private IwIntVector2d _numberOfCells;

        /// <summary>
        /// Produces cellsX + 1 values from Min.x to Max.x, e.g. domain [0,10] with 4 cells gives 0,
        /// 2.5, 5, 7.5, 10. Both ends are added directly, so the last value equals Max exactly with
        /// no rounding. With zero cells the loop is skipped and only min and max are added. The
        /// caller disposes the checkout to return the list to the pool.
        /// </summary>
        private CollectionPool<double, List<double>>.Checkout GetUSplits(out List<double> splits)
        {
            var checkout = ObjectPool.CheckoutList(_numberOfCells.x + 1, out splits);
            var min = _uvDomain.Min.x;
            var max = _uvDomain.Max.x;
            var step = (max - min) / _numberOfCells.x;
            splits.Add(min);
            for (var i = 1; i < _numberOfCells.x; i++)
            {
                splits.Add(min + step * i);
            }

            splits.Add(max);
            return checkout;
        }


        /// <summary>
        /// Same construction as GetUSplits along the V (y) axis, using the y cell count.
        /// </summary>
        private CollectionPool<double, List<double>>.Checkout GetVSplits(out List<double> splits)
        {
            var checkout = ObjectPool.CheckoutList(_numberOfCells.y + 1, out splits);
            var min = _uvDomain.Min.y;
            var max = _uvDomain.Max.y;
            var step = (max - min) / _numberOfCells.y;
            splits.Add(min);
            for (var i = 1; i < _numberOfCells.y; i++)
            {
                splits.Add(min + step * i);
            }

            splits.Add(max);
            return checkout;
        }

        /// <summary>
        /// Converts only the axes whose flag is set and returns a new domain; an unflagged axis
        /// keeps its values.
        /// </summary>
        private static IwPeriodicUVDomain RadiansToDegrees(IwPeriodicUVDomain domainRadians, bool convertU,
            bool convertV)
        {
            var min = domainRadians.Min;
            var max = domainRadians.Max;
            if (convertU)
            {
                min.x = IwMath.RadiansToDegrees(min.x);
                max.x = IwMath.RadiansToDegrees(max.x);
            }

            if (convertV)
            {
                min.y = IwMath.RadiansToDegrees(min.y);
                max.y = IwMath.RadiansToDegrees(max.y);
            }

            return new IwPeriodicUVDomain(min, max);
        }

        private RegularGrid(IwAnalyticSurface surface, TessellationTolerances tol)
        {
            _surface = surface;
            _uvDomain = surface.NaturalUVDomain;
            // The knot lists are only counted: n knots bound n - 1 cells, so 5 U knots give 4 U
            // cells. Both lists go back to the pool when the constructor ends.
            using var _ = ObjectPool.CheckoutList(16, out List<double> knotsU);
            using var __ = ObjectPool.CheckoutList(16, out List<double> knotsV);
            surface.ComputeGridKnots(tol, knotsU, knotsV);
            _numberOfCells = new IwIntVector2d(knotsU.Count - 1, knotsV.Count - 1);
        }

        /// <summary>
        /// The public constructors limit grids to cylinders, cones, tori and spheres; each one
        /// delegates to the private constructor.
        /// </summary>
        public RegularGrid(IwCylinder surface, TessellationTolerances tol) : this((IwAnalyticSurface)surface, tol)
        {
        }

        public RegularGrid(IwCone surface, TessellationTolerances tol) : this((IwAnalyticSurface)surface, tol)
        {
        }

        public RegularGrid(IwTorus surface, TessellationTolerances tol) : this((IwAnalyticSurface)surface, tol)
        {
        }

        public RegularGrid(IwSphere surface, TessellationTolerances tol) : this((IwAnalyticSurface)surface, tol)
        {
        }

        /// <summary>
        /// Fills splits with the interval's endpoints plus the line parameters where the segment
        /// from lineStart to lineStart + lineVector crosses a grid line strictly between its ends.
        /// All values are kept sorted.
        /// </summary>
        public void FindIsoLineSplits(IwVector3d lineStart, IwVector3d lineVector, IwExtent1d lineInterval,
            List<double> splits)
        {
            splits.Clear();
            var uvLineExtents = new IwExtent2d(new IwVector2d(lineStart),
                new IwVector2d(lineStart.x + lineVector.x, lineStart.y + lineVector.y), true);
            Misc.InsertIntoSortedArray(splits, lineInterval.Min);
            Misc.InsertIntoSortedArray(splits, lineInterval.Max);
            // An axis is skipped when the vector component is zero, because the line then runs
            // parallel to those grid lines and the division below would be by zero.
            if (!IwMath.IsZero(lineVector.x))
            {
                using var _ = GetUSplits(out List<double> uSplits);
                foreach (var u in uSplits)
                {
                    // A crossing at u becomes the fraction (u - start.x) / vector.x, which is
                    // passed to lineInterval.Evaluate. For example, start.x = 0, vector.x = 4 and
                    // u = 1 give 0.25.
                    if (uvLineExtents.Min.x < u &&
                        u < uvLineExtents.Max.x)
                        Misc.InsertIntoSortedArray(splits,
                            lineInterval.Evaluate((u - lineStart.x) / lineVector.x));
                }
            }

            if (!IwMath.IsZero(lineVector.y))
            {
                using var _ = GetVSplits(out List<double> vSplits);
                foreach (var v in vSplits)
                {
                    if (uvLineExtents.Min.y < v &&
                        v < uvLineExtents.Max.y)
                        Misc.InsertIntoSortedArray(splits,
                            lineInterval.Evaluate((v - lineStart.y) / lineVector.y));
                }
            }
        }

        public Grid<T> GetGrid<T>(out double gridXtoYRatio)
        {
            // Gives cell width over cell height, (dx / nx) / (dy / ny). For example, dx = 360 with
            // 12 cells and dy = 10 with 2 cells gives 30 / 5 = 6.
            gridXtoYRatio =
                (_uvDomain.DiagonalVector.x * _numberOfCells.y) / (_uvDomain.DiagonalVector.y * _numberOfCells.x);
            using var _ = GetUSplits(out List<double> uSplits);
            using var __ = GetVSplits(out List<double> vSplits);
            return new Grid<T>(uSplits, vSplits, 1e-10,
                new IwVector2d(1d, gridXtoYRatio));
        }

        public FullGrid GetFullGridInside(IwExtent2d extents, double tolerance)
        {
            var xInterval = extents.GetXInterval();
            var yInterval = extents.GetYInterval();
            using var _ = GetUSplits(out List<double> uSplits);
            using var __ = GetVSplits(out List<double> vSplits);
            // Keeps only splits that lie beyond tolerance inside each bound, so grid lines on or
            // near the extent's edges are dropped.
            return new FullGrid(
                uSplits.Where(value => DoubleCompare.Greater(value, xInterval.Min, tolerance) &&
                                       DoubleCompare.Less(value, xInterval.Max, tolerance)).ToArray(),
                vSplits.Where(value => DoubleCompare.Greater(value, yInterval.Min, tolerance) &&
                                       DoubleCompare.Less(value, yInterval.Max, tolerance)).ToArray());
        }
    }
}
