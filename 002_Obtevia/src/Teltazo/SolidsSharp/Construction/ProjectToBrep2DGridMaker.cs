using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using System;
using System.Collections.Generic;
using Obtevia;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class ProjectToBrep2DGridMaker
    {
        private int m_lXPointNumber;      // integer used to hold the number of points in the X direction to create within the 2D grid
        private int m_lYPointNumber;      // integer used to hold the number of points in the Y direction to create within the 2D grid
        private double m_XSegmentLeng;      // double used to hold the length in the X direction that is allowed per segment/interval
        private double m_YSegmentLeng;      // double used to hold the length in the Y direction that is allowed per segment/interval
        private IwVector3d m_UVec;        // IwVector3d holds the vector which is orthogonal to the X direction and runs upwards within the 2D grid
        private IwVector3d m_VVec;        // IwVector3d holds the vector which is orthogonal to the Y direction and runs horizontally origin towards the right within the 2D grid
        private IwBrep m_projBrep;      // IwBrep that the 2D grid will be made from, all points found during construction will lie on one or more surfaces of this brep

        public ProjectToBrep2DGridMaker(int lXNum, int lYNum, double dXLeng, double dYLeng, IwVector3d UVector, IwVector3d VVector, IwBrep pBrep)
        {
            // Counts are stored as given; usedMap and the grid arrays must be at least this size
            // in each direction.
            m_lXPointNumber = lXNum;    // set X interval number
            m_lYPointNumber = lYNum;    // set Y interval number
            m_XSegmentLeng = dXLeng;    // set X length of segment
            m_YSegmentLeng = dYLeng;    // set Y length of segment
            m_UVec = UVector;    // set Up Vector
            m_VVec = VVector;    // set Right Vector
            m_projBrep = pBrep;     // points found should lie on this surface or one of the surfaces within this brep, provided Project Vector is valid
        }

        /// <summary>
        /// Determines a point and normal from a solution (typically from intersect and closest point solves on a brep).
        /// Solutions will be vertices, edges, faces, or curves.
        /// </summary>
        public static IwStatus my_get_point_normal_from_sol(IwSolution sol, out IwVector3d rPnt, out IwVector3d rNormal)
        {
            int lNumCurves = 0;         // number of curve objects
            int lNumObjects = sol.m_lNumObjects;      // number of objects

            rPnt = new IwVector3d();         // point
            rNormal = new IwVector3d();         // normal vector

            #region for all objects in bag
            // Go through all of the objects in the bag

            for (int i = 0; i < lNumObjects; ++i)
            {
                // Check if this object is a curve

                if (sol.m_apObjects[i] is IwCurve)
                {
                    // Curves are only counted, and the count indexes the solution's parameter
                    // array, so edge and face parameters come after one slot per earlier curve.
                    ++lNumCurves;
                }
                // Check if this object is a vertex
                else if (sol.m_apObjects[i] is IwVertex)
                {
                    // Retrieve the point the vertex is located at
                    rPnt = ((IwVertex)sol.m_apObjects[i]).Point;
                    // Retrieve all of the faces this vertex lies on
                    List<IwFace> pvFaces = new List<IwFace>();
                    ((IwVertex)sol.m_apObjects[i]).GetFaces(pvFaces);
                    // The normal is averaged over every face meeting the vertex, since a vertex
                    // has no single surface normal.
                    my_get_avg_normal_from_faces(rPnt, pvFaces, out rNormal);
                }
                // Check if this object is an edge
                else if (sol.m_apObjects[i] is IwEdge)
                {
                    // Retrieve the curve of this edge
                    IwCurve pCurve = ((IwEdge)sol.m_apObjects[i]).Curve;
                    // Evaluate the point on this edge's curve at the parameter index into the solution
                    IwVector3d pPoint = new IwVector3d();
                    // Uses the parameter slot after all curves seen so far; with no earlier curve
                    // this is m_vStart[0]. The evaluated point is returned as rPnt and also used
                    // for the normal lookup.
                    pCurve.EvaluatePoint(sol.m_vStart[lNumCurves], out pPoint);
                    rPnt = pPoint;
                    // Retrieve a list of faces attached to the edge 
                    List<IwFace> pvFaces = new List<IwFace>();
                    ((IwEdge)sol.m_apObjects[i]).GetFaces(pvFaces);
                    my_get_avg_normal_from_faces(pPoint, pvFaces, out rNormal);
                }
                // Check if this object is a face
                else if (sol.m_apObjects[i] is IwFace)
                {
                    // Retrieve the surface attached to this face
                    IwSurface pSurface = ((IwFace)sol.m_apObjects[i]).Surface;
                    // Retrieve the UV position on this surface (parameterized)
                    // the XY solution stored this information within it's solution object
                    IwVector2d pParam = new IwVector2d(sol.m_vStart[lNumCurves], sol.m_vStart[lNumCurves + 1]);
                    // Evaluates the position and normal of a surface at a given parameter
                    pSurface.EvaluateNormal(pParam, true, true, out rPnt, out rNormal);
                }
            }
            #endregion
            // Always returns Success, even when no object matched and rPnt and rNormal are left as
            // new zero vectors.
            return IwStatus.Success;
        }

        /* ----------------------------------------------------------

            Convenient functions

        ---------------------------------------------------------- */

        /// <summary>
        /// Creates a full circle with the provided radius centered at the provided point,
        /// lying in the plane spanned by the provided up and right vectors.
        /// </summary>
        /// <param name="point">The center of the circle.</param>
        /// <param name="UVec">The up vector.</param>
        /// <param name="VVec">The right vector.</param>
        /// <param name="dRadius">The radius of the circle.</param>
        /// <returns>The new circle object.</returns>
        private IwCircle CreateCircleFromPoint(IwVector3d point, IwVector3d UVec, IwVector3d VVec, double dRadius)
        {
            // circle is still created on UV plane, at the given point
            // using the provided UVec and VVec as its axes
            // radius is the length away from the point at which the circle will lie
            return new IwCircle(point, UVec, VVec, 0, 360, dRadius, 3);
        }

        /// <summary>
        /// Calls the circle intersection using a brep.
        /// </summary>
        /// <param name="pBrep">The brep which could contain intersection solutions with the given circle.</param>
        /// <param name="circle">The circle to perform the intersection with the brep using.</param>
        /// <param name="isctPnts">List of points to put intersection solutions into.</param>
        /// <param name="isctNorms">List of vectors to put intersection solutions into.</param>
        private static IwStatus GetIntersectPointsNormalsFromCircle(IwBrep pBrep, IwCircle circle, List<IwVector3d> isctPnts, List<IwVector3d> isctNorms)
        {
            // Both lists are cleared first, so after the call they hold only this circle's hits,
            // and entry i of each list belongs together.
            isctPnts.Clear();
            isctNorms.Clear();
            // The solution list is borrowed from a pool and handed back when the using block ends,
            // so no reference to it may outlive this method.
            using (Obtevia.ObjectPool.CheckoutList<IwSolution>(8, out List<IwSolution> pSolnIx))
            {
                // All intersections over the circle's full natural interval are requested, at the
                // brep's own tolerance.
                IwTopologySolver.BrepCurveSolve(pBrep, circle, circle.NaturalInterval, IwSolverOperationType.Intersect, IwSolutionRequestedType.All, pBrep.Tolerance, 1.7976931348623158e+307, null, pSolnIx);
                {
                    for (int i = pSolnIx.Count, lSoln = 0; lSoln < i; lSoln++)
                    {
                        // A point is added only on Success, and the normal with it, so the two
                        // lists stay the same length.
                        if (my_get_point_normal_from_sol(pSolnIx[lSoln], out IwVector3d isct, out IwVector3d norm) == IwStatus.Success)
                        {
                            isctPnts.Add(isct);
                            isctNorms.Add(norm);
                        }
                    }
                }
                return IwStatus.Success;
            }
        }

        /// <summary>
        /// Goes through all of the possible directions the circle intersections could be explored, and checks if they are valid.
        /// </summary>
        /// <param name="lCurU">The current index in the U direction.</param>
        /// <param name="lCurV">The current index in the V direction.</param>
        /// <param name="usedMap">Map of the grid indexes that were already explored.</param>
        /// <param name="rbNeedURight">True if the index to the right still needs to be explored.</param>
        /// <param name="rbNeedULeft">True if the index to the left still needs to be explored.</param>
        /// <param name="rbNeedVUp">True if the index upwards still needs to be explored.</param>
        /// <param name="rbNeedVDown">True if the index downwards still needs to be explored.</param>
        private void GetCircleIntersectDirections(int lCurU, int lCurV, bool[,] usedMap, out bool rbNeedURight, out bool rbNeedULeft, out bool rbNeedVUp, out bool rbNeedVDown)
        {
            // initially set all return directions to be false
            rbNeedURight = false;
            // All four flags start false, so a direction is set only when its neighbour lies
            // inside the grid and has not been used.
            rbNeedULeft = false;
            rbNeedVUp = false;
            rbNeedVDown = false;

            // If the indexes are within the grid, and not used, set the direction as possible

            // If the index to the right is within the grid, and not used
            if ((lCurU + 1 < m_lXPointNumber) && !(usedMap[lCurU + 1, lCurV]))
            {
                rbNeedURight = true;
            }
            // If the index to the left is within the grid, and not used
            if ((lCurU - 1 >= 0) && !(usedMap[lCurU - 1, lCurV]))
            {
                rbNeedULeft = true;
            }
            // If the index upwards is within the grid, and not used
            if ((lCurV + 1 < m_lYPointNumber) && !(usedMap[lCurU, lCurV + 1]))
            {
                rbNeedVUp = true;
            }
            // If the index downwards is within the grid, and not used
            if ((lCurV - 1 >= 0) && !(usedMap[lCurU, lCurV - 1]))
            {
                rbNeedVDown = true;
            }

            return;
        }

        private void UpdateGrid(int lUIdx, int lVIdx, IwVector3d point, IwVector3d normal, bool[,] usedMap, IwVector3d[,] gridPoints, IwVector3d[,] gridNormals)
        {
            // check if the provided indexes are within the bounds of the grid
            if (lUIdx >= m_lXPointNumber || lUIdx < 0)
            {
                return;
            }
            // check if the provided indexes are within the bounds of the grid
            if (lVIdx >= m_lYPointNumber || lVIdx < 0)
            {
                return;
            }
            // check if this point was already explored (to prevent recursion loops)
            if (usedMap[lUIdx, lVIdx])
            {
                return;
            }

            // Set the current index as found and explored
            usedMap[lUIdx, lVIdx] = true;
            // Update the grid's point and normal at this index
            gridPoints[lUIdx, lVIdx] = point;
            gridNormals[lUIdx, lVIdx] = normal;
            return;
        }

        void GetUpdatePointNormalBasedOnAdjacentPointGrid(int uIdx, int vIdx, bool[,] usedMap, IwVector3d[,] pointGrid, IwVector3d[,] normalGrid)
        {
        }

        /// <summary>
        /// Goes through all of the places in the grid and checks whether they were found.
        /// </summary>
        void FillEmptyPointGrid(bool[,] usedMap, IwVector3d[,] pointGrid, IwVector3d[,] normalGrid)
        {
            for (int lUIdx = 0; lUIdx < m_lXPointNumber; lUIdx++)
            {
                for (int lVIdx = 0; lVIdx < m_lYPointNumber; lVIdx++)
                {
                    // If this grid point was not found
                    if (usedMap[lUIdx, lVIdx] == false)
                    {
                    }
                }
            }
        }

        // ------------------------------
        // Projections to generate grids of points by exploring a brep
        // ------------------------------

        /// <summary>
        /// Projects the test point onto the brep along the provided vector, then fills the grid of points and normals from the point found.
        /// </summary>
        /// <param name="testPoint">The point to project from that finds the places on the brep in which to explore.</param>
        /// <param name="projVector">The vector in which said points are projected to find places to explore the brep.</param>
        /// <param name="rGrid2DPoints">The resulting grid of points found.</param>
        /// <param name="rGrid2DNormals">The resulting grid of normals found.</param>
        /// <param name="optIndex">Two element array with the index to explore from.</param>
        /// <returns>Success if successful, error otherwise.</returns>
        public IwStatus GetGridPointsAndNormalsFromProjectBrep(IwVector3d testPoint, IwVector3d projVector, IwVector3d[,] rGrid2DPoints, IwVector3d[,] rGrid2DNormals, int[] optIndex = null)
        {
            int lUStartIx, lVStartIx;

            if (optIndex != null)
            {
                // optIndex must hold at least two entries, U first and then V; they are not range
                // checked here.
                lUStartIx = optIndex[0];
                lVStartIx = optIndex[1];
            }
            else
            {
                // With no start index the walk begins at the grid centre; integer division gives 2
                // for a count of 5 and also 2 for a count of 4.
                lUStartIx = m_lXPointNumber / 2;
                lVStartIx = m_lYPointNumber / 2;
            }

            // The ray solver takes an array of directions, so the one projection vector is wrapped
            // in a one-element array.
            IwVector3d[] pNewDir = new IwVector3d[1];
            pNewDir[0] = projVector;

            using (Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> soln))
            {
                // A single ray-fire solution is requested, so only the first hit along projVector
                // seeds the grid.
                IwTopologySolver.BrepPointSolve(m_projBrep, testPoint, IwSolverOperationType.RayFire, IwSolutionRequestedType.Single, m_projBrep.Tolerance, 1.7976931348623158e+307, pNewDir, soln);
                // Check if there were no solutions returned
                if (soln.Count == 0)
                {
                    // With no hit there is no seed point, so the grid is left as passed in.
                    return IwStatus.Error;
                }

                // "Soln" has the result
                my_get_point_normal_from_sol(soln[0], out IwVector3d rPnt, out IwVector3d rNormal);
                // The fill starts at the chosen grid index from the projected point and its
                // surface normal.
                if (FlowFillGrid(rPnt, rNormal, lUStartIx, lVStartIx, rGrid2DPoints, rGrid2DNormals) != IwStatus.Success)
                {
                    return IwStatus.Error;
                }

                return IwStatus.Success;
            }
        }
    }
}
