using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Construction
{
    /// <summary>
    /// Hermite surfaces are represented internally by Teltazo's kernel
    /// as a grid of points that include u, v, dU and dV derivatives, as 
    /// well as a du/dv twist at each vertex.  To manually create a Hermite surface,
    /// do the following:
    /// 1) Convert your surface data to arrays of IwSurfacePointData structures.
    /// 2) Call the CreateSurfaceFromGrid function to make a surface fit through it.
    /// NOTE:
    /// If you don't have your points in U,V Space, populate the m_vUV field in each
    /// point data to something that is representative of the U,V space.  Hermite fitting
    /// algorithms do use the height and width ratios of U and V to determine the actual
    /// fit.
    /// </summary>
    public class IwHermiteSurfaceGrid
    {
        // This structure defines a 2D array of surface data points.
        protected List<List<IwSurfacePointData>> grid = new List<List<IwSurfacePointData>>();

        /// <summary>
        /// Constructor takes a base surface and copies its data into a 2d list
        /// that makes up the point grid.
        /// </summary>
        /// <param name="surface"></param>
        public IwHermiteSurfaceGrid(IwSurface surface)
        {
            // Rows follow the U knots and columns follow the V knots, so grid[i][j] holds the
            // sample at (uKnots[i], vKnots[j]).
            List<double> vKnots = new List<double>();
            List<double> uKnots = new List<double>();
            surface.GetKnots(IwSrfParamType.UDirection, uKnots);
            surface.GetKnots(IwSrfParamType.VDirection, vKnots);

            IwVector3d P;
            IwVector3d dU;
            IwVector3d dV;
            IwVector3d twist;
            IwVector2d uv;

            // One grid point is taken per knot value. Repeated knots are not filtered out, so a
            // surface with multiple knots gives rows or columns with the same parameter.
            foreach (double currentUKnot in uKnots)
            {
                List<IwSurfacePointData> currentList = new List<IwSurfacePointData>();
                foreach (double currentVKnot in vKnots)
                {
                    IwSurfacePointData tempPoint;
                    tempPoint = new IwSurfacePointData();

                    // uv is a struct assigned field by field and copied into each point, so
                    // reusing it across iterations does not alias earlier entries.
                    uv.x = currentUKnot;
                    uv.y = currentVKnot;
                    // The two true flags ask for the partial derivatives and the twist, so every
                    // point comes back with m_twistComputed set.
                    surface.Evaluate1stDerivativesWithPartial(uv, true, true, out P, out dU, out dV, out twist);
                    tempPoint.m_vP = P;
                    tempPoint.m_vDU = dU;
                    tempPoint.m_vDUV = twist;
                    tempPoint.m_vDV = dV;
                    tempPoint.m_vUV = uv;
                    tempPoint.m_twistComputed = true;
                    currentList.Add(tempPoint);
                }
                grid.Add(currentList);
            }
        }

        /// <remarks>
        /// We need to make sure the added row is the same length as the other rows.  Therefore add some very
        /// basic error checking code.
        /// </remarks>
        public void AddRow(List<IwSurfacePointData> row)
        {
            // The first row sets the column count. An empty grid accepts a row of any length,
            // including zero.
            if (grid.Count > 0)
            {
                if (grid[0].Count != row.Count)
                {
                    // Generate some type of error.  All rows have to be the same.
                    IwAssert.Fails();
                    IwAssert.Throw(IwThrowExceptions.ComputationError);
                }
            }

            // A row of the wrong length is still appended if the assert calls do not throw.
            grid.Add(row);
        }

        /// <summary>
        /// The whole grid goes to the reconstructor as it is, so its rows must all be the same
        /// length and the m_vUV values must describe the parameter layout.
        /// </summary>
        public IwBSplineSurface CreateSurfaceFromGrid()
        {
            IwBSplineSurface surfaceReturned;
            IwSurfaceReconstructor.CreateSurfaceUsingHermite(
                                           grid,
                                           true,
                                           out surfaceReturned);

            return surfaceReturned;
        }

        public int NumberOfGridRows
        {
            get { return this.grid.Count; }
        }

        public int NumberOfGridColumns
        {
            // This throws when the grid has no rows.
            get { return this.grid[0].Count; }
        }

        /// <summary>
        /// Given a u,v parameter, returns the corner that is closest to that.
        /// </summary>
        /// <param name="uv"></param>
        /// <returns></returns>
        public IwIntVector2d FindCorner(IwVector2d uv)
        {
            // We know our corner points are at
            //		(   0,0)
            //		(ums-1,0)
            //		(0,vms-1)
            //		(ums-1,vms-1)
            // where this is in surface coordinate space, not physical space.

            // First we find the point that is closest to the corner
            int vSize = this.grid.Count - 1;
            // The first index is the row and the second is the column, so uSize counts columns
            // here even though rows were filled from U knots in the constructor.
            int uSize = this.grid[0].Count - 1;
            double distToOrigin, distToUMax, distToVMax, distMaxToMax, distToClosest;
            IwSurfacePointData tempPoint;
            tempPoint = this.grid[0][0];
            distToOrigin = tempPoint.m_vUV.DistanceBetween(uv);
            tempPoint = this.grid[0][uSize];
            distToUMax = tempPoint.m_vUV.DistanceBetween(uv);
            tempPoint = this.grid[vSize][0];
            distToVMax = tempPoint.m_vUV.DistanceBetween(uv);
            tempPoint = this.grid[vSize][uSize];
            distMaxToMax = tempPoint.m_vUV.DistanceBetween(uv);
            // The closest corner is found by distance in parameter space, not between 3D points.
            distToClosest = Math.Min(Math.Min(distToOrigin, distToUMax), Math.Min(distToVMax, distMaxToMax));

            // Decide which point is closest
            if (Math.Abs(distToOrigin - distToClosest) < 1e-05)
                return new IwIntVector2d(0, 0);
            // The corners are tested in a fixed order, so on a tie within 1e-05 the earlier corner
            // wins. On a 1x1 grid all four corners are (0,0).
            if (Math.Abs(distToUMax - distToClosest) < 1e-05)
                return new IwIntVector2d(0, uSize);
            if (Math.Abs(distToVMax - distToClosest) < 1e-05)
                return new IwIntVector2d(vSize, 0);
            if (Math.Abs(distMaxToMax - distToClosest) < 1e-05)
                return new IwIntVector2d(vSize, uSize);

            // This is reached only if no distance matches the minimum, for example when a distance
            // is NaN.
            IwAssert.Fails();
            IwAssert.Throw(IwThrowExceptions.ComputationError);
            return new IwIntVector2d(0, 0);

        }

        /// <summary>
        /// This is also useful for getting the triangle corner at the opposite side.
        /// </summary>
        /// <param name="corner"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public IwIntVector2d MoveOffCornerByOne(IwIntVector2d corner,
                                IwSrfParamType direction)
        {
            // The step always goes toward the interior. A corner at index 0 moves to 1, any other
            // index moves down by one. On a grid one wide in that direction, index 1 is out of
            // range.
            if (direction == IwSrfParamType.UDirection)
            {
                if (corner.x == 0)
                    return new IwIntVector2d(1,
                                    corner.y);
                else
                    return new IwIntVector2d(corner.x - 1,
                                    corner.y);
            }
            else
            {
                if (corner.y == 0)
                    return new IwIntVector2d(corner.x,
                                    1);
                else
                    return new IwIntVector2d(corner.x,
                                    corner.y - 1);
            }

        }

        /// <summary>
        /// Both indices move one step inward. For corner (0, 5) the result is (1, 4).
        /// </summary>
        public IwIntVector2d GetDiagonalPointToCorner(IwIntVector2d corner)
        {
            IwIntVector2d DiagonalPoint = new IwIntVector2d(0, 0);
            if (corner.x == 0)
                DiagonalPoint.x = 1;
            else
                DiagonalPoint.x = corner.x - 1;

            if (corner.y == 0)
                DiagonalPoint.y = 1;
            else
                DiagonalPoint.y = corner.y - 1;

            return DiagonalPoint;
        }

        public IwSurfacePointData GetGridPoint(IwIntVector2d address)
        {
            // address.x is the row index and address.y is the column index, matching
            // grid[row][col].
            return grid[address.x][address.y];
        }

        public bool IsGridPointOnMinBoundary(IwIntVector2d address,
                                    IwSrfParamType direction)
        {
            if (direction == IwSrfParamType.UDirection)
            {
                if (address.x == 0)
                    return true;
                else
                    return false;
            }
            else if (direction == IwSrfParamType.VDirection)
            {
                // Any other direction value reports false.
                if (address.y == 0)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        public void SetGridPoint(IwIntVector2d address,
                        IwSurfacePointData newGridPoint)
        {
            grid[address.x][address.y] = newGridPoint;
        }

        public IwSurfacePointData GetGridPoint(int row, int col)
        {
            return grid[row][col];
        }

        public void SetGridPoint(int row, int col, IwSurfacePointData newGridPoint)
        {
            grid[row][col] = newGridPoint;
        }
    }
}
