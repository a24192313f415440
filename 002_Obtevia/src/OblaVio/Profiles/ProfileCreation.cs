using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio;
using OblaVio.Creation;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using System.Linq;

namespace OblaVio.Profiles
{
    public static class ProfileCreation
    {
        /// <summary>
        /// Orients the given loops to the profile rule before building the profile.
        /// </summary>
        public static Profile2D CreateWithOrientationCheck(List<IwCurve> outerLoop,
            List<List<IwCurve>> innerLoops)
        {
            // The outer loop is forced counter-clockwise and the holes clockwise; both loops are
            // changed in place, so the caller's lists are modified.
            if (!outerLoop.IsCCWAroundZ())
                outerLoop.ReverseOrientation();

            foreach (var loop in innerLoops)
                if (loop.IsCCWAroundZ())
                    loop.ReverseOrientation();

            return new Profile2D(outerLoop, innerLoops);
        }

        /// <summary>
        /// Create a Profile2D from a outerLoop.
        /// </summary>
        public static Profile2D CreateWithOrientationCheck(List<IwCurve> outerLoop, bool closed)
        {
            if (!outerLoop.IsCCWAroundZ())
                outerLoop.ReverseOrientation();

            return new Profile2D(outerLoop, closed);
        }
        /// <summary>
        /// Create a rectangle composed of four lines centered at (0, 0).
        /// One corner of the rectangle will be at (-0.5 * width, -0.5 * height).
        /// All lines will be closed.
        /// </summary>
        public static Profile2D CreateRectangle(double width, double height)
        {
            var halfWidth = 0.5 * width;
            var halfHeight = 0.5 * height;

            var startPoint = new IwVector3d(-halfWidth, -halfHeight, 0);
            var secondPoint = new IwVector3d(halfWidth, -halfHeight, 0);
            var thirdPoint = new IwVector3d(halfWidth, halfHeight, 0);
            var fourthPoint = new IwVector3d(-halfWidth, halfHeight, 0);

            var firstLine = IwCurve.CreateLineSegment(3, true, startPoint, secondPoint);
            var secondLine = IwCurve.CreateLineSegment(3, true, secondPoint, thirdPoint);
            var  thirdLine = IwCurve.CreateLineSegment(3, true, thirdPoint, fourthPoint);
            var fourthLine = IwCurve.CreateLineSegment(3, true, fourthPoint, startPoint);

            return new Profile2D(new List<IwCurve>() { firstLine, secondLine, thirdLine, fourthLine }, true);
        }

        public static Profile2D CreateRoundedRectangle(double width,
                                                                   double height,
                                                                   double filletRadius)
        {
            var halfWidth = 0.5 * width;
            var halfHeight = 0.5 * height;

            // p1 to p8 run counter-clockwise from the right edge's top end; each is a mirror of an
            // earlier point, so the shape is symmetric about both axes.
            var p1 = new IwVector3d(halfWidth, halfHeight - filletRadius, 0);
            var p2 = new IwVector3d(halfWidth - filletRadius, halfHeight, 0);
            var p3 = new IwVector3d(-p2.x, p2.y, 0);
            var p4 = new IwVector3d(-p1.x, p1.y, 0);
            var p5 = new IwVector3d(p4.x, -p4.y, 0);
            var p6 = new IwVector3d(p3.x, -p3.y, 0);
            var p7 = new IwVector3d(p2.x, p6.y, 0);
            var p8 = new IwVector3d(p1.x, p5.y, 0);

            var line1 = IwCurve.CreateLineSegment(3, true, p2, p3);
            var line2 = IwCurve.CreateLineSegment(3, true, p4, p5);
            var line3 = IwCurve.CreateLineSegment(3, true, p6, p7);
            var line4 = IwCurve.CreateLineSegment(3, true, p8, p1);

            List<IwCurve> outerLoopCurves;
            // The 1E-10 tolerance treats radii that differ from zero only by rounding as sharp
            // corners.
            if (filletRadius.Zero(1E-10))
                outerLoopCurves = new List<IwCurve>() { line1, line2, line3, line4 };
            else
            {
                // Top-right corner fillet.
                var trCenter = new IwAxis2Placement(new IwVector3d(p2.x, p1.y, 0), IwVector3d.UnitX, IwVector3d.UnitY);
                var fillet1 = CurveCreation.CreateCircle(trCenter.Origin, trCenter.XAxis, trCenter.YAxis, 0, 90, filletRadius, 3);

                // Top-left corner fillet.
                var tlCenter = new IwAxis2Placement(new IwVector3d(p3.x, p4.y, 0), IwVector3d.UnitX, IwVector3d.UnitY);
                var fillet2 = CurveCreation.CreateCircle(tlCenter.Origin, tlCenter.XAxis, tlCenter.YAxis, 90, 180, filletRadius, 3);

                // Bottom-left corner fillet.
                var blCenter = new IwAxis2Placement(new IwVector3d(p6.x, p5.y, 0), IwVector3d.UnitX, IwVector3d.UnitY);
                var fillet3 = CurveCreation.CreateCircle(blCenter.Origin, blCenter.XAxis, blCenter.YAxis, 180, 270, filletRadius, 3);

                // Bottom-right corner fillet.
                var brCenter = new IwAxis2Placement(new IwVector3d(p7.x, p8.y, 0), IwVector3d.UnitX, IwVector3d.UnitY);
                var fillet4 = CurveCreation.CreateCircle(brCenter.Origin, brCenter.XAxis, brCenter.YAxis, 270, 360, filletRadius, 3);

                // Curves are listed counter-clockwise, starting with the top edge running from
                // right to left, so each fillet follows the line ending at its start point.
                outerLoopCurves = new List<IwCurve>() { line1, fillet2, line2, fillet3, line3, fillet4, line4, fillet1 };
            }

            // With a zero fillet radius the corners collapse and the straight lines alone close
            // the loop; lines whose two ends coincide, e.g. when the radius equals half the width,
            // are removed so the profile holds no zero-length curves.
            var nonDegenerate = outerLoopCurves.Where(line => line.StartPoint != line.EndPoint).ToList();

            return new Profile2D(nonDegenerate, true);
        }

        public static Profile2D CreateHollowRoundedRectangle(double width,
                                                                         double height,
                                                                         double outerFilletRadius,
                                                                         double innerFilletRadius,
                                                                         double thickness)
        {
            var doubleThickness = 2 * thickness;
            var outerLoop = CreateRoundedRectangle(width, height, outerFilletRadius);
            // The wall is removed on both sides, so each dimension shrinks by twice the thickness;
            // e.g. a width of 10 with a thickness of 1 gives an inner width of 8.
            var innerLoop = CreateRoundedRectangle(width - doubleThickness, 
                                                   height - doubleThickness, 
                                                   innerFilletRadius);
            // The inner outline is built counter-clockwise like any rounded rectangle, so it is
            // reversed to give a clockwise hole.
            innerLoop.OuterLoop.ReverseOrientation();
            return new Profile2D(outerLoop.OuterLoop, new List<List<IwCurve>>() { innerLoop.OuterLoop });
        }

        public static Profile2D CreateCircle(double radius)
        {
            var definingCurve = IwCircle.CreateCanonical(IwAxis2Placement.Identity, radius);

            return new Profile2D(new List<IwCurve>() { definingCurve }, true);
        }

        public static Profile2D CreateCircularSegment(double radius,
                                                               double startAngle,
                                                               double endAngle)
        {
            var definingCurve = CurveCreation.CreateCircle(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY,
                                                           startAngle, endAngle, radius, 3);
            // The chord runs from the arc's end back to its start to close the loop; the
            // orientation check then fixes the direction for arcs given clockwise.
            var chord = IwCurve.CreateLineSegment(3, true, definingCurve.EndPoint, definingCurve.StartPoint);

            return CreateWithOrientationCheck(new List<IwCurve>() { definingCurve, chord }, true);
        }

        public static Profile2D CreateEllipse(double radiusX, double radiusY)
        {
            var definingCurve = IwEllipse.CreateCanonical(IwAxis2Placement.Identity, radiusX, radiusY);

            return new Profile2D(new List<IwCurve>() { definingCurve }, true);
        }

        public static Profile2D CreateHollowCircle(double radius,
                                                            double thickness)
        {
            var outerCircle = IwCircle.CreateCanonical(IwAxis2Placement.Identity, radius);
            var innerCircle = IwCircle.CreateCanonical(IwAxis2Placement.Identity, radius - thickness);
            // The hole must run clockwise while the canonical circle runs counter-clockwise, so
            // its parameterization is reversed.
            innerCircle.ReverseParameterization();

            return new Profile2D(new List<IwCurve>() { outerCircle }, new List<List<IwCurve>>() { new List<IwCurve>() { innerCircle } });
        }

        public static Profile2D CreateAnnularSector(double radius,
                                                             double startAngle,
                                                             double endAngle,
                                                             double thickness)
        {
            var outerCircle = new IwCircle(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, startAngle, endAngle, radius, 3);
            var innerCircle = new IwCircle(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, startAngle, endAngle, radius - thickness, 3);
            // After reversal the inner arc runs from endAngle back to startAngle, so the chords
            // can join the outer arc's end to the inner arc's start and back again.
            innerCircle.ReverseParameterization();

            var chord1 = IwCurve.CreateLineSegment(3, true, outerCircle.EndPoint, innerCircle.StartPoint);
            var chord2 = IwCurve.CreateLineSegment(3, true, innerCircle.EndPoint, outerCircle.StartPoint);

            return CreateWithOrientationCheck(new List<IwCurve>() { outerCircle, chord1, innerCircle, chord2 }, true);
        }

        /// <summary>
        /// Helper function to create a circular fillet arc in the xy-plane, and fix lines connected to it.
        /// The lines before/after the arc are fixed using IwLine.EditEndPoint so that they
        /// connect to the arc.
        /// </summary>
        /// <param name="radius">Radius of this fillet arc.</param>
        /// <param name="center">Position of center of this arc.</param>
        /// <param name="startAngle">Starting angle of fillet arc, in degrees.</param>
        /// <param name="endAngle">Ending angle of fillet arc, in degrees.</param>
        /// <param name="lineToFix1">First line to be modified so that its end point
        ///                          matches this fillet's start point.</param>
        /// <param name="lineToFix2">Second line to be modified so that its end point
        ///                          matches this fillet's end point.</param>
        /// <param name="useReverseParametrization">True if we are reverse parametrizing a curve 
        ///                                         for the purposes of keeping track
        ///                                         that CCW orientation is maintained.</param>
        /// <returns>The fillet arc.</returns>
        private static IwCurve MakeFillet(double radius,
                                          in IwVector3d center,
                                          double startAngle,
                                          double endAngle,
                                          ref IwLine lineToFix1,
                                          ref IwLine lineToFix2,
                                          bool useReverseParametrization = false)
        {
            IwVector3d xVector = IwVector3d.UnitY;
            IwCurve result;

            if (useReverseParametrization)
            {
                // If we are reverse parametrizing, the arc needs to be defined with 
                // the y vector flipped, and we have to adjust the angle bounds
                // accordingly. This is done to keep track of CCW orientation in the arc.
                xVector = -IwVector3d.UnitY;
                // Flipping the y axis maps an angle a to 360 - a, so the bounds are mirrored and
                // swapped to keep start below end; e.g. (0, 90) becomes (270, 360).
                var tempSwap = 360 - endAngle;
                endAngle = 360 - startAngle;
                startAngle = tempSwap;
            }
            result = CurveCreation.CreateCircle(center, IwVector3d.UnitX, xVector, startAngle, endAngle, radius, 3);

            // On failure the passed reference is set to null, so callers can tell which line could
            // not be joined to the arc.
            if (!lineToFix1.EditEndPoint(result.StartPoint, false, 1E-10))
            {
                lineToFix1 = null;
            }

            if (!lineToFix2.EditEndPoint(result.EndPoint, true, 1E-10))
            {
                lineToFix2 = null;
            }

            return result;
        }

        /// <summary>
        /// Create a symmetric trapeze.
        /// bottomXDim is the length of the bottom side and topXDim is the length of the top side. 
        /// yDim is the height of the trapeze.
        /// topXOffset is the distance between the left side of the bottom and the left side of the top.
        /// </summary>
        /// <param name="bottomXDim">Length of the bottom side of the trapeze.</param>
        /// <param name="topXDim">Length of the top side of the trapeze.</param>
        /// <param name="yDim">Height of the trapeze.</param>
        /// <param name="topXOffset">Offset between the top and the bottom.</param>
        public static Profile2D CreateTrapeze(double bottomXDim,
                                                       double topXDim,
                                                       double yDim,
                                                       double topXOffset)
        {
            double halfBottomXDim = 0.5 * bottomXDim;
            double halfYDim = 0.5 * yDim;

            var startPoint = new IwVector3d(halfBottomXDim, -halfYDim, 0);
            // The top right corner lies at halfBottomXDim - (bottomXDim - topXDim - topXOffset),
            // i.e. -halfBottomXDim + topXOffset + topXDim; e.g. a bottom of 10, a top of 6 and an
            // offset of 2 put it at x = 3.
            var secondPoint = new IwVector3d(halfBottomXDim - (bottomXDim - topXDim - topXOffset), halfYDim, 0);
            var thirdPoint = new IwVector3d(-halfBottomXDim + topXOffset, halfYDim, 0);
            var fourthPoint = new IwVector3d(-halfBottomXDim, -halfYDim, 0);

            var firstLine = IwBSplineCurve.CreateLineSegment(3, startPoint, secondPoint);
            var secondLine = IwBSplineCurve.CreateLineSegment(3, secondPoint, thirdPoint);
            var thirdLine = IwBSplineCurve.CreateLineSegment(3, thirdPoint, fourthPoint);
            var fourthLine = IwBSplineCurve.CreateLineSegment(3, fourthPoint, startPoint);

            return new Profile2D(new List<IwCurve>() { firstLine, secondLine, thirdLine, fourthLine }, true);
        }

        /// <summary>
        /// Create C shape profile with filleted corners, centered at (0, 0).
        /// All lines will be closed.
        /// </summary>
        /// <param name="depth">Depth of the profile.</param>
        /// <param name="width">Width of the profile.</param>
        /// <param name="webThickness">Thickness of the web.</param>
        /// <param name="girth">Girth of the profile.</param>
        /// <param name="internalFilletRadius">Fillet radius of internal corners.</param>
        /// <returns>C shape 2D profile</returns>
        public static Profile2D CreateCShape(double depth,
                                                      double width,
                                                      double webThickness,
                                                      double girth,
                                                      double internalFilletRadius)
        {
            double halfWidth = 0.5 * width;
            double halfDepth = 0.5 * depth;
            // The outer corner radius is the inner one plus the wall thickness, so the inner and
            // outer arcs of each corner are concentric; e.g. an inner radius of 2 and a thickness
            // of 3 give 5.
            double outerFilletRadius = internalFilletRadius + webThickness;

            var halfWidthPos = new IwVector3d(halfWidth, -halfDepth + outerFilletRadius, 0);
            var rightSidePos = new IwVector3d(halfWidth, -halfDepth + girth, 0);
            var rightSideNeg = new IwVector3d(halfWidthPos.x - webThickness, rightSidePos.y, 0);
            var halfWidthNeg = new IwVector3d(rightSideNeg.x, halfWidthPos.y, 0);
            var webHeightPos = new IwVector3d(halfWidthNeg.x - internalFilletRadius, halfWidthNeg.y - internalFilletRadius, 0);
            var waistPos = new IwVector3d(-halfWidth + outerFilletRadius, webHeightPos.y, 0);
            var waistNeg = new IwVector3d(waistPos.x - internalFilletRadius, waistPos.y + internalFilletRadius, 0);

            // Creating two scaling vectors. These are used to mirror the points and
            // fillets of this profile: we create one half of the profile and then
            // multiply by the scaling vectors to obtain the mirrored parts.
            var scaleY = new IwVector3d(1, -1, 1);
            var scaleX = new IwVector3d(-1, 1, 1);
            var waistNegScaleY = waistNeg.Multiply(scaleY);
            var waistPosScaleY = waistPos.Multiply(scaleY);
            var webHeightNegScaleY = webHeightPos.Multiply(scaleY);
            var halfWidthNegScaleY = halfWidthNeg.Multiply(scaleY);
            var rightSideNegScaleY = rightSideNeg.Multiply(scaleY);
            var rightSidePosScaleY = rightSidePos.Multiply(scaleY);
            var halfWidthPosScaleY = halfWidthPos.Multiply(scaleY);
            var midHeightPos = new IwVector3d(halfWidthPosScaleY.x - outerFilletRadius, halfWidthPosScaleY.y + outerFilletRadius, 0);
            var rightSideStub = new IwVector3d(waistPosScaleY.x, waistPosScaleY.y + webThickness, 0);
            var webHeightStub = new IwVector3d(waistNegScaleY.x - webThickness, waistNegScaleY.y, 0);
            var webHeightStubScale = webHeightStub.Multiply(scaleY);
            var rightSideStubScale = rightSideStub.Multiply(scaleY);
            var midHeightNeg = midHeightPos.Multiply(scaleY);

            var line1 = IwBSplineCurve.CreateLineSegment(3, halfWidthPos, rightSidePos);
            var line2 = IwBSplineCurve.CreateLineSegment(3, rightSidePos, rightSideNeg);
            var line3 = IwBSplineCurve.CreateLineSegment(3, rightSideNeg, halfWidthNeg);
            var line4 = IwBSplineCurve.CreateLineSegment(3, webHeightPos, waistPos);
            var line5 = IwBSplineCurve.CreateLineSegment(3, waistNeg, waistNegScaleY);
            var line6 = IwBSplineCurve.CreateLineSegment(3, waistPosScaleY, webHeightNegScaleY);
            var line7 = IwBSplineCurve.CreateLineSegment(3, halfWidthNegScaleY, rightSideNegScaleY);
            var line8 = IwBSplineCurve.CreateLineSegment(3, rightSideNegScaleY, rightSidePosScaleY);
            var line9 = IwBSplineCurve.CreateLineSegment(3, rightSidePosScaleY, halfWidthPosScaleY);
            var line10 = IwBSplineCurve.CreateLineSegment(3, midHeightPos, rightSideStub);
            var line11 = IwBSplineCurve.CreateLineSegment(3, webHeightStub, webHeightStubScale);
            var line12 = IwBSplineCurve.CreateLineSegment(3, rightSideStubScale, midHeightNeg);

            // Both fillet sets start at the same center and differ only in radius, which is why
            // they share this point.
            var filletStartPoint = new IwVector3d(halfWidthPos.x - outerFilletRadius, halfWidthPos.y, 0);

            var transform = new Transform { scaleY = scaleY, scaleX = scaleX };
            var outerFillets = CreateCornerFillets(filletStartPoint, outerFilletRadius, false, ref transform);
            var innerFillets = CreateCornerFillets(filletStartPoint, internalFilletRadius, true, ref transform);

            // When girth equals the outer fillet radius, the flange lips have zero length, so
            // line1, line3, line7 and line9 would be degenerate and are left out.
            var girthIsFillet = DoubleCompare.Equal(outerFilletRadius, girth, 1E-10);
            // When the outer fillet radius equals half the width, the fillets meet and the
            // horizontal runs vanish; the same holds for depth below.
            var hasWidthLines = !DoubleCompare.Equal(outerFilletRadius, halfWidth, 1E-10);
            var hasDepthLines = !DoubleCompare.Equal(outerFilletRadius, halfDepth, 1E-10);

            // The order of this list is the loop order: the right lip, then the inner fillets and
            // runs, then the lower lip and the outer fillets in reverse, so that each curve ends
            // where the next starts.
            var outerLoopCurves = new List<IwCurve>
            {
                (girthIsFillet ? null : line1),
                line2,
                (girthIsFillet ? null : line3),
                innerFillets?[0],
                (hasWidthLines ? line4 : null),
                innerFillets?[1],
                (hasDepthLines ? line5 : null),
                innerFillets?[2],
                (hasWidthLines ? line6 : null),
                innerFillets?[3],
                (girthIsFillet ? null : line7),
                line8,
                (girthIsFillet ? null : line9),
                outerFillets[3],
                (hasWidthLines ? line10 : null),
                outerFillets[2],
                (hasDepthLines ? line11 : null),
                outerFillets[1],
                (hasWidthLines ? line12 : null),
                outerFillets[0]
            };

            // Null entries stand for omitted lines or a missing inner fillet set; removing them
            // keeps the remaining curves in loop order.
            var nonDegenerate = outerLoopCurves.Where(elem => elem != null).ToList();

            return new Profile2D(nonDegenerate, true);
        }
        #region Helper Methods
        // Helper method to check if a profile loop is counter-clockwise around the z-axis
        private static bool IsCCWAroundZ(this List<IwCurve> loop)
        {
            // Attempt to determine the plane of the loop
            var planeOpt = Misc.PlaneFromPointLoop(
                loop.SelectMany(c => OblaVio.CurveAnalysis.CurveAnalysis.SampleCurve(c, c.NaturalInterval, true, false, false, 2)).ToList(), 1E-20);
            
            // If the plane cannot be determined, return true (default to CCW)
            if (!planeOpt.HasValue)
                return true;

            var plane = planeOpt.Value;
            var normal = plane.ZAxis;

            // Check if the plane's normal is pointing in the positive z direction
            return normal.Dot(IwVector3d.UnitZ).Positive(1E-10);
        }


        // Helper method to reverse the orientation of a profile loop
        private static void ReverseOrientation(this List<IwCurve> loop)
        {
            // Reverse the order of curves in the loop
            loop.Reverse();

            // Reverse the parameterization of each curve in the loop
            foreach (var curve in loop)
            {
                curve.ReverseParameterization();
            }
        }

        // Struct to keep track of scale for a particular type of C shape
        private struct Transform
        {
            public IwVector3d scaleY;
            public IwVector3d scaleX;
        }

        /// <summary>
        /// Helper function for CreateCShape to create the four corner fillet arcs of a C shape.
        /// After each arc, the center is mirrored with one of the scaling vectors of the transform.
        /// If we do not have a fillet radius, return null.
        /// </summary>
        /// <param name="center">Center of fillet arc to create.</param>
        /// <param name="radius">Radius of fillet arc to create.</param>
        /// <param name="useReverseParametrization">True if we are reverse parametrizing a curve 
        ///                                         for the purposes of keeping track
        ///                                         that CCW orientation is maintained.</param> 
        /// <param name="transform">Struct containing how we should be scaling the curves.</param>
        /// <returns>Array of the four fillet arcs, or null if the radius is not positive.</returns>
        private static IwCurve[] CreateCornerFillets(IwVector3d center,
                                          double radius,
                                          bool useReverseParametrization,
                                          ref Transform transform)
        {
            // A zero or negative radius yields null, and CreateCShape then drops the inner fillets
            // through the null-conditional index.
            if (!radius.Positive(1E-10))
                return null;

            var fillets = new IwCurve[4];
            // The flipped y axis makes the arc run the other way; the inner fillets use it because
            // they are walked opposite to the outer loop's sense.
            IwVector3d zVector = useReverseParametrization ? -IwVector3d.UnitY : IwVector3d.UnitY;
            var angles = new List<(double startAngle, double endAngle)>
            {
                (270, 360),
                (180, 270),
                (90, 180),
                (0, 90)
            };

            for (int i = 0; i < 4; i++)
            {
                // With the y axis flipped, an angle a maps to 360 - a, so the range is mirrored
                // and swapped; e.g. (270, 360) becomes (0, 90), keeping Min below Max for the arc.
                var argStartEnd = useReverseParametrization ? new IwExtent1d(360 - angles[i].endAngle, 360 - angles[i].startAngle, false)
                                                            : new IwExtent1d(angles[i].startAngle, angles[i].endAngle, false);
                fillets[i] = CurveCreation.CreateCircle(center, IwVector3d.UnitX, zVector, argStartEnd.Min, argStartEnd.Max, radius, 3);
                // The center is mirrored alternately across the y axis (even i) and the x axis
                // (odd i), so it visits the four corners in turn and each angle range points into
                // its own corner.
                center = center.Multiply((i % 2 == 0) ? transform.scaleX : transform.scaleY);
            }

            return fillets;
        }


        #endregion
    }
}
