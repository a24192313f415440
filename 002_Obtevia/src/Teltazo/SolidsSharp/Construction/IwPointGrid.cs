using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;

namespace Teltazo.SolidsSharp.Construction
{
    /// <summary>
    /// Generic point grid class
    /// </summary>
    public partial class IwPointGrid
    {
        /// <summary>
        /// point grid
        /// </summary>
        public IwVector3d[,] Points { get; set; }
        /// <summary>
        /// Normals and UVs have the same [column, row] shape as Points. Code that replaces Points
        /// must keep the three arrays the same size.
        /// </summary>
        public IwVector3d[,] Normals { get; set; }
        public IwVector2d[,] UVs { get; set; }

        public bool TopIsDegenerate { get; set; }
        public bool BottomIsDegenerate { get; set; }
        public bool LeftIsDegenerate { get; set; }
        public bool RightIsDegenerate { get; set; }
        public bool LeftRightClosedSeam { get; set; }
        public bool TopBottomClosedSeam { get; set; }

        public bool IsDegenerate { get; set; }


        /// <summary>
        /// Constructor requires to indicates the needed number of rows and columns
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="rows"></param>
        public IwPointGrid(int columns, int rows)
        {
            // The first dimension is columns and the second is rows, so every array is indexed
            // [column, row].
            Points = new IwVector3d[columns, rows];
            Normals = new IwVector3d[columns, rows];
            UVs = new IwVector2d[columns, rows];
        }





        /// <summary>
        /// returns the number of rows in the grid
        /// </summary>
        public int NumRows
        {
            get
            {
                return Points.GetLength(1);
            }
        }

        /// <summary>
        /// returns the number of columns in the grid
        /// </summary>
        public int NumColumns
        {
            get
            {
                return Points.GetLength(0);
            }
        }

        /// <summary>
        /// transforms all points in grid according to the provided placement
        /// </summary>
        /// <param name="placement"></param>
        public void Transform(IwAxis2Placement placement)
        {
            for (int uIndex = 0; uIndex < NumColumns; uIndex++)
            {
                for (int vIndex = 0; vIndex < NumRows; vIndex++)
                {
                    Points[uIndex, vIndex] = placement.TransformPoint(Points[uIndex, vIndex]);
                    Normals[uIndex, vIndex] = placement.TransformVector(Normals[uIndex, vIndex]);
                }
            }
        }

        /// <summary>
        /// This is the unit parameter domain and world frame shared by the static builders. The
        /// domain is what gives cylinder UVs their 0..1 range.
        /// </summary>
        private static IwVector2d min = new IwVector2d(0.0, 0.0);
        private static IwVector2d max = new IwVector2d(1.0, 1.0);
        private static IwExtent2d domain = new IwExtent2d(min, max, false);
        private static IwVector3d actualOrigin = new IwVector3d(0.0, 0.0, 0.0);
        private static IwVector3d actualXAxis = new IwVector3d(1.0, 0.0, 0.0);
        private static IwVector3d actualYAxis = new IwVector3d(0.0, 1.0, 0.0);
        private static IwVector3d actualZAxis = new IwVector3d(0.0, 0.0, 1.0);
        private static IwAxis2Placement coorSystem = new IwAxis2Placement(actualOrigin,
                                                    actualXAxis,
                                                    actualYAxis);

        /// <summary>
        /// populates the array with the appropriate u, v values given our domain
        /// </summary>
        /// <param name="domain"></param>
        public void PopulateUVArray(IwExtent2d domain)
        {
            int uSize = NumColumns;
            int vSize = NumRows;
            for (int uIndex = 0; uIndex < uSize; uIndex++)
            {
                // When there is only one column, uSize - 1 is zero and this evaluates 0/0, giving
                // NaN. With 5 columns the values are 0, 0.25, 0.5, 0.75 and 1.
                double uProp = 1.0 * uIndex / (uSize - 1.0);
                for (int vIndex = 0; vIndex < vSize; vIndex++)
                {
                    double vProp = 1.0 * vIndex / (vSize - 1.0);
                    UVs[uIndex, vIndex] = domain.Evaluate(uProp, vProp);
                }
            }
        }

        /// <summary>
        /// creates a cylinder draped with ponts in a grid structure; can choose to represent full circumference, or 
        /// less using the start and end arguments, and set whether or not the normals of all the points point in 
        /// or out
        /// </summary>
        /// <param name="radius"></param>
        /// <param name="dZHeight"></param>
        /// <param name="numSides"></param>
        /// <param name="numZHeightSegments"></param>
        /// <param name="startAngle"></param>
        /// <param name="endAngle"></param>
        /// <param name="place"></param>
        /// <param name="flipNormalOrientation"></param>
        /// <returns></returns>
        public static IwPointGrid CreateCylinderSurface(double radius, double dZHeight,
                                                        int numSides, int numZHeightSegments,
                                                        double startAngle, double endAngle,
                                                        IwAxis2Placement place,
                                                        bool flipNormalOrientation)
        {
            // The profile is a vertical line at x = radius in the XZ plane, with
            // numZHeightSegments + 1 points evenly spaced from z = 0 to dZHeight.
            IwVector3d[] pointsFromXZPlane = new IwVector3d[numZHeightSegments + 1];
            IwPointGrid returnGrid;
            IwVector3d[] pointNormalArray;

            for (int totalPointIndex = 0; totalPointIndex < numZHeightSegments + 1; totalPointIndex++)
            {
                IwVector3d newPoint;
                newPoint.x = radius;
                newPoint.y = 0.0;
                // With dZHeight 10 and 4 segments the z values are 0, 2.5, 5, 7.5 and 10. When
                // there are zero segments, the division is by zero.
                newPoint.z = totalPointIndex * (dZHeight / numZHeightSegments);
                pointsFromXZPlane[totalPointIndex] = newPoint;
            }

            // numSides + 1 columns are used so that both end angles are included. When the sweep
            // is closed, the last column duplicates the first.
            returnGrid = new IwPointGrid(numSides + 1, numZHeightSegments + 1);
            returnGrid.Points = RevolveArrayOfPoints(pointsFromXZPlane, numSides, startAngle, endAngle);

            // The seam flag is set only for an exact 360 degree span, so a span that is merely
            // close to 360 leaves the seam open.
            if (Math.Abs(endAngle - startAngle) == 360.0)
                returnGrid.LeftRightClosedSeam = true;

            pointNormalArray = new IwVector3d[numZHeightSegments + 1];
            // Each normal is the profile tangent crossed with +Y or -Y, which points radially
            // along ±X before revolving. The flip reverses the normal direction.
            if (flipNormalOrientation == false)
                pointNormalArray = CreatePointNormalArray(pointsFromXZPlane, actualYAxis);
            else
                pointNormalArray = CreatePointNormalArray(pointsFromXZPlane, -actualYAxis);

            // The normals are revolved like points about the Z axis. Since they sit at the
            // origin-based frame, the rotation turns them correctly.
            returnGrid.Normals = RevolveArrayOfPoints(pointNormalArray, numSides, startAngle, endAngle);
            returnGrid.PopulateUVArray(domain);
            // The placement is applied last, after building in the local frame and after the UVs
            // are set. The UVs are not affected by it.
            returnGrid.Transform(place);

            return returnGrid;
        }

        /// <summary>
        /// cycles through each point desired to be rotated and rotates about it by the values specified by
        /// the incremental degree values
        /// </summary>
        /// <param name="pointsToRevolve"></param>
        /// <param name="numSides"></param>
        /// <param name="startAngleDeg"></param>
        /// <param name="endAngleDeg"></param>
        /// <returns></returns>
        public static IwVector3d[,] RevolveArrayOfPoints(IwVector3d[] pointsToRevolve, int numSides, double startAngleDeg, double endAngleDeg)
        {
            int numRevolvePoints = pointsToRevolve.GetLength(0);

            // The array is laid out as [angle, profile point], matching the grid's [column, row]
            // convention.
            IwVector3d[,] ReturnArray = new IwVector3d[numSides + 1, numRevolvePoints];

            for (int angleIndex = 0; angleIndex < numSides + 1; angleIndex++)
            {
                // When numSides is zero, this divides by zero and gives NaN (or 0/0 at index 0).
                // With 4 sides over 0 to 90 degrees, the angles are 0, 22.5, 45, 67.5 and 90.
                double decOfTotalAngle = angleIndex * 1.0 / (numSides * 1.0);
                double totalAngle = startAngleDeg + decOfTotalAngle * (endAngleDeg - startAngleDeg);
                IwAxis2Placement rotatePlace = new IwAxis2Placement(false);
                rotatePlace.RotateAboutAxisDegrees(totalAngle, IwVector3d.UnitZ);

                for (int pointIndex = 0; pointIndex < numRevolvePoints; pointIndex++)
                {
                    ReturnArray[angleIndex, pointIndex] = rotatePlace.TransformPoint(pointsToRevolve[pointIndex]);

                    // Complete the loop back to back by remaking the connection point for the array
                    if (angleIndex == numSides && Math.Abs(endAngleDeg - startAngleDeg) == 360.0)
                        ReturnArray[angleIndex, pointIndex] = ReturnArray[0, pointIndex];
                }
            }
            return ReturnArray;
        }

        /// <summary>
        /// Revolve a point about the Z axis in regular increments through the angular degree span as defined
        /// in the start and end angles
        /// </summary>
        /// <param name="place"></param>
        /// <param name="pointToRevolve"></param>
        /// <param name="numSides"></param>
        /// <param name="startAngleDeg"></param>
        /// <param name="endAngleDeg"></param>
        /// <returns></returns>
        public static IwVector3d[] RevolvePoint(IwAxis2Placement place, IwVector3d pointToRevolve, int numSides, double startAngleDeg, double endAngleDeg)
        {
            IwVector3d[] ReturnArray = new IwVector3d[numSides + 1];

            // Only X and Y are taken relative to the placement origin. Z is not passed on, so the
            // revolution is about an axis parallel to Z through the origin.
            double tempX = pointToRevolve.x - place.Origin.x;
            double tempY = pointToRevolve.y - place.Origin.y;

            for (int angleIndex = 0; angleIndex < numSides + 1; angleIndex++)
            {
                double decOfTotalAngle = angleIndex * 1.0 / (numSides * 1.0);
                double totalAngle = startAngleDeg + decOfTotalAngle * (endAngleDeg - startAngleDeg);

                ReturnArray[angleIndex] = RevolvePointToDesiredAngle(place, tempX, tempY, totalAngle);
            }

            return ReturnArray;
        }

        /// <summary>
        /// This function creates an array of points that will make up the normals with respect to the inputpoints
        /// but not based in that plane.
        /// </summary>
        /// <param name="inputPoints"></param>
        /// <param name="normalDirection"></param>
        /// <returns></returns>
        public static IwVector3d[] CreatePointNormalArray(IwVector3d[] inputPoints, IwVector3d normalDirection)
        {
            int numInputPoints = inputPoints.GetLength(0);

            IwVector3d[] returnPoints = new IwVector3d[numInputPoints];

            IwVector3d tangent = new IwVector3d();
            IwVector3d derivative = new IwVector3d();
            IwVector3d[] normalArray = new IwVector3d[numInputPoints];
            IwVector3d crossProduct = new IwVector3d();

            IwBSplineCurve templateCurve = null;

            List<IwVector3d> listOfInputPoints = new List<IwVector3d>(inputPoints);
            // A degree-3 uniform interpolating curve is fitted through the points only to get
            // tangents. This needs at least enough points for the fit to succeed.
            IwBSplineCurve.CreateInterpolatingCurve(IwCurveParameterizationType.Uniform,
                                                (byte)3, 3,
                                                    listOfInputPoints,
                                                    null, null,
                                                                 out templateCurve);
            IwExtent1d templateCurveExtents = templateCurve.STEPInterval;

            for (int index = 0; index < numInputPoints; index++)
            {
                // The parameter fractions are spread evenly over the curve's interval. With a
                // single point, this divides by zero.
                double decOfTotalLength = index * 1.0 / (numInputPoints - 1);

                templateCurve.Evaluate1st((templateCurveExtents.Evaluate(decOfTotalLength)), true, out tangent, out derivative);

                normalArray[index] = derivative;
                // The normal is the first derivative crossed with normalDirection and then
                // unitized. A derivative parallel to normalDirection gives a zero vector.
                derivative.CrossProduct(normalDirection, out crossProduct);
                crossProduct.Unitize();
                returnPoints[index] = crossProduct;
            }

            return returnPoints;
        }

        public void Draw()
        {
            for (int vIndex = 0; vIndex < NumRows; vIndex++)
            {
                for (int uIndex = 0; uIndex < NumColumns; uIndex++)
                {
                    Points[uIndex, vIndex].Draw();
                    Normals[uIndex, vIndex].Draw(Points[uIndex, vIndex]);
                }
            }
        }

        public int GridColumnNumber
        {
            get { return Points.GetLength(0); }
        }

        public int GridRowNumber
        {
            get { return Points.GetLength(1); }
        }

        public void GetSidePoints(IwSelectGridSideType eSelectGridSideType, out List<IwVector3d> rPoints)
        {
            rPoints = new List<IwVector3d>();

            // The top side is the last row and the right side is the last column. Each side is
            // listed in increasing index order.
            var nc = GridColumnNumber;
            var nr = GridRowNumber;

            // An unknown side value leaves rPoints as an empty list.
            switch (eSelectGridSideType)
            {
                case IwSelectGridSideType.TopSide:
                    rPoints = new List<IwVector3d>(nc);
                    for (var i = 0; i < nc; i++)
                    {
                        rPoints.Add(Points[i, nr - 1]);
                    }
                    break;
                case IwSelectGridSideType.BottomSide:
                    rPoints = new List<IwVector3d>(nc);
                    for (var i = 0; i < nc; i++)
                    {
                        rPoints.Add(Points[i, 0]);
                    }
                    break;
                case IwSelectGridSideType.LeftSide:
                    rPoints = new List<IwVector3d>(nr);
                    for (var i = 0; i < nr; i++)
                    {
                        rPoints.Add(Points[0, i]);
                    }
                    break;
                case IwSelectGridSideType.RightSide:
                    rPoints = new List<IwVector3d>(nr);
                    for (var i = 0; i < nr; i++)
                    {
                        rPoints.Add(Points[nc - 1, i]);
                    }
                    break;
            }
        }
    }
}
