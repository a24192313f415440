/*
 * Describes one segment of an iso-parameter line on a B-spline surface. The line is held as a
 * fixed parameter in one direction and a start and end parameter in the other, and it is tied to
 * one side of the surface's natural domain. The constructors find that line from two 3D points,
 * either by matching domain corners or by projecting the points into UV. The other methods turn
 * positions along the segment and offsets away from it into UV points, knot lists and
 * control-point indices. Those indices are used to read or write control points on the shared
 * surface, or to copy a 4x4 patch next to the segment. Most results depend on whether
 * StartParameter is greater than EndParameter, which marks a segment running against the surface
 * parameter.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    /// <summary>
    /// Represents a segement of a non-iso parameter curve of a B-spline surface.
    /// </summary>
    public class IwSurfaceIsoSegment
    {

        /// <summary>
        /// Direction of the iso-curve
        /// </summary>
        public IwSrfParamType IsoCurveDirection { get; set; }
        /// <summary>
        /// Gives the surface direction that crosses the iso line. Any direction other than
        /// UDirection yields UDirection.
        /// </summary>
        public IwSrfParamType NonIsoParameter
        {
            get 
            {
                // UDirection maps to VDirection, and any other value falls through to UDirection.
                if( IsoCurveDirection == IwSrfParamType.UDirection) return IwSrfParamType.VDirection;
                else return IwSrfParamType.UDirection;
            }
        }
        /// <summary>
        /// True if non iso curve runs closer to the 0 parameter
        /// </summary>
        public bool NonIsoCurveIsMin { get; set; }

        /// <summary>
        /// The fixed parameter in the direction that crosses the segment, such as v for a
        /// U-direction segment.
        /// </summary>
        public double ConstantParameter{ get; set; }

        /// <summary>
        /// How many control points there are in the direction that this iso segment is running in.
        /// </summary>
        public int NumIsoCurveCtrlPts { get; set; }

        /// <summary>
        /// The start and end parameters in IsoCurveDirection. When StartParameter is greater than
        /// EndParameter, the segment runs backwards, and GetUVPoint, MoveIndices,
        /// GetIsoSegOrientedKnots and the index lookups all flip their stepping.
        /// </summary>
        public double StartParameter { get; set; }
        public double EndParameter { get; set; }
        /// <summary>
        /// The surface that every index lookup, knot query and control-point read or write uses.
        /// </summary>
        public IwBSplineSurface NurbSurface { get; set; }
         

        /// <summary>
        /// Gets the U&V point accounting for negative ranges
        /// </summary>
        public IwVector2d GetUVPoint(double paramAlong)
        {
            // Negating the offset for a backwards segment keeps paramAlong measured from the start
            // toward the end. For example, Start 0.8, End 0.5 and paramAlong 0.1 give 0.7.
            if (StartParameter > EndParameter) paramAlong = -paramAlong;
            double param = StartParameter + paramAlong;
            
            if (IsoCurveDirection == IwSrfParamType.UDirection) return new IwVector2d(param, ConstantParameter);
            else return new IwVector2d(ConstantParameter, param);
        }

        /// <summary>
        /// Returns the UV point of the segment in the other direction
        /// </summary>
        public IwVector2d GetUVPointOtherDirection(double paramAlong)
        {
            // The domain midpoint is read here, but the result below depends only on
            // StartParameter, ConstantParameter and the side flag.
            IwExtent2d natUv = NurbSurface.NaturalUVDomain;
            IwVector2d centerUV = natUv.Mid;

            double sign = 1;
            // The sign points into the surface from the side the segment lies on. On the min side
            // it steps up from ConstantParameter, and on the max side it steps down. With
            // ConstantParameter 1.0, a max side and paramAlong 0.2, the result is 0.8.
            if (!NonIsoCurveIsMin) sign = -1;

            if (IsoCurveDirection == IwSrfParamType.UDirection)
                return new IwVector2d(StartParameter, ConstantParameter + paramAlong * sign);
            else return new IwVector2d(ConstantParameter + paramAlong * sign, StartParameter);

        }

        /// <summary>
        /// Fills knots with the knot vector in the segment direction, oriented so that it runs from
        /// the segment's start.
        /// </summary>
        public void GetIsoSegOrientedKnots(List<double> knots)
        {
            NurbSurface.GetKnots(IsoCurveDirection, knots);
            if (StartParameter > EndParameter)
            {
                // For a backwards segment, the knots are reversed and then mirrored about the
                // original last knot, which is now knots[0]. For example, [0,0,1,3,3] reverses to
                // [3,3,1,0,0] and maps to [0,0,2,3,3]. The assert requires the original first knot
                // to be zero, so the mirrored vector also starts at zero.
                knots.Reverse();
                double endParam = knots[knots.Count - 1];
                double beginParam = knots[0];
                IwAssert.IsTrue(Math.Abs(endParam) < 1e-10);
                for (int ii = 0; ii < knots.Count; ii++)
                    knots[ii] = beginParam - knots[ii];
            }
        }

        /// <summary>
        /// Reads four neighbouring control points at a parameter along the segment: the corner, one
        /// step along, one step into the surface, and one step both ways. reverseDirection flips
        /// the step along.
        /// </summary>
        public void GetOrientedPoints(double isoOrientedParameter, bool reverseDirection, IwExtent1d ivl1, out IwVector3d corner, out IwVector3d tangent, out IwVector3d binormal, out IwVector3d twist)
        {
            // The outputs are set to zero vectors first, so they still have values when the index
            // lookup fails and the assert path is taken.
            twist = binormal = tangent = corner = new IwVector3d();
            double param = isoOrientedParameter;
            // For a backwards segment, the oriented parameter is measured back from the top of
            // ivl1. With ivl1.Max 3 and an oriented parameter 1, the lookup uses 2.
            if (StartParameter > EndParameter) param = ivl1.Max - isoOrientedParameter;
                       
            int moveSign = 1;
            //Move the indices in oriented ways, so the twist / tangents are always facing the right way.
            if( reverseDirection) moveSign = -1;

            // Weights are read but ignored, because only the non-rational positions are returned.
            if( GetControlPointIndex(param, out int uIndex, out int vIndex))
            {
                NurbSurface.GetControlPoint(IwControlPointFormType.NonRational, uIndex, vIndex, out corner, out double w);
                MoveIndices(moveSign, 0, uIndex, vIndex, out int tanUIdx, out int tanVIdx); 
                MoveIndices(0, 1, uIndex, vIndex, out int binormalUIdx, out int binormalVIdx);
                MoveIndices(moveSign, 1, uIndex, vIndex, out int twistUIdx, out int twistVIdx);

                NurbSurface.GetControlPoint(IwControlPointFormType.NonRational, tanUIdx, tanVIdx, out tangent, out w);
                NurbSurface.GetControlPoint(IwControlPointFormType.NonRational, binormalUIdx, binormalVIdx, out binormal, out w);
                NurbSurface.GetControlPoint(IwControlPointFormType.NonRational, twistUIdx, twistVIdx, out twist, out w);
                
            }
            else IwAssert.Fails();

        }

        /// <summary>
        /// Moves the control point indices along and into the iso segment.
        /// </summary>
        public void MoveIndices(int deltaAlong, int deltaInto, int currUIndex, int currVIndex, out int movedUIndex, out int movedVIndex)
        {
            // Each index starts unchanged, and only the index that a nonzero delta touches is
            // replaced.
            movedUIndex = currUIndex;
            movedVIndex = currVIndex;

            if( deltaAlong != 0)
            {
                // The step along is applied to the index in IsoCurveDirection. It is subtracted
                // for a backwards segment, so a positive deltaAlong always moves toward the
                // segment's end.
                if(StartParameter < EndParameter)
                {
                    if (IsoCurveDirection == IwSrfParamType.UDirection) movedUIndex = currUIndex + deltaAlong;
                    else movedVIndex = currVIndex + deltaAlong;
                }
                else
                {
                    if (IsoCurveDirection == IwSrfParamType.UDirection) movedUIndex = currUIndex - deltaAlong;
                    else movedVIndex = currVIndex - deltaAlong;
                }
            }

            //Depending on the direction of the non-iso curve, we add or subtract the into points to get our tangent/twist points.
            if( deltaInto != 0)
            {
                // The step into the surface is applied to the crossing index. It is added on the
                // min side and subtracted on the max side. For example, on the max side with a U
                // segment, v index 6 and deltaInto 1 give 5.
                if (NonIsoCurveIsMin)
                {
                    if (IsoCurveDirection == IwSrfParamType.UDirection) movedVIndex = currVIndex + deltaInto;
                    else movedUIndex = currUIndex + deltaInto;
                }
                else
                {
                    if (IsoCurveDirection == IwSrfParamType.UDirection) movedVIndex = currVIndex - deltaInto;
                    else movedUIndex = currUIndex - deltaInto;
                }
            }

        }

        /// <summary>
        /// Creates a 4x4 control point surface from the control points next to the segment.
        /// </summary>
        public IwBSplineSurface CreateNurb()
        {
            // The first array index runs along the segment and the second runs away from it. Any
            // lookup that falls outside the net reaches IwAssert.Throw in GetCtrlPnt.
            IwVector3d[,] ctrlPts = new IwVector3d[4, 4];
            for (int ii = 0; ii < 4; ii++)
            {
                for (int jj = 0; jj < 4; jj++)
                    ctrlPts[ii, jj] = GetCtrlPnt(ii, jj);
            }
            IwBSplineSurface.CreateControlPointSurface(4, 4, ctrlPts, out IwBSplineSurface surface);
            return surface;
        }

        /// <summary>
        /// Maps a position along the segment and an offset away from it to a control point, using
        /// the span-based lookup in GetControlPointIndex.
        /// </summary>
        public IwVector3d GetCtrlPnt(int isoIndexAlong, int isoIndexOff)
        {
            double w = 1.0;
            if (GetControlPointIndex(isoIndexAlong, isoIndexOff, out int uIndex, out int vIndex))
            {
                NurbSurface.GetControlPoint(IwControlPointFormType.NonRational, uIndex, vIndex, out IwVector3d ctrlPt, out w);
                return ctrlPt;
            }
            // This is reached only when the indices fall outside the control net. The zero vector
            // is returned only if IwAssert.Throw returns.
            IwAssert.Throw(IwThrowExceptions.ComputationError);
            return new IwVector3d(0.0, 0.0, 0.0);
        }

        /// <summary>
        /// Like GetCtrlPnt, but uses GetControlPointIndexPrecise, which counts along the whole
        /// surface row from one end instead of from the segment's span.
        /// </summary>
        public IwVector3d GetCtrlPntPrecise(int isoIndexAlong, int isoIndexOff)
        {
            double w = 1.0;
            if (GetControlPointIndexPrecise(isoIndexAlong, isoIndexOff, out int uIndex, out int vIndex))
            {
                NurbSurface.GetControlPoint(IwControlPointFormType.NonRational, uIndex, vIndex, out IwVector3d ctrlPt, out w);
                return ctrlPt;
            }
            IwAssert.Throw(IwThrowExceptions.ComputationError);
            return new IwVector3d(0.0, 0.0, 0.0);
        }

        /// <summary>
        /// Writes the point as non-rational with weight 1.0. Any existing weight at that index is
        /// replaced.
        /// </summary>
        public void SetCtrlPnt(int isoIndexAlong, int isoIndexOff, IwVector3d newCtrlPt)
        {
            double w = 1.0;
            if (GetControlPointIndex(isoIndexAlong, isoIndexOff, out int uIndex, out int vIndex))
            {
                NurbSurface.SetControlPoint(IwControlPointFormType.NonRational, uIndex, vIndex, newCtrlPt, w);
                return;
            }
            IwAssert.Throw(IwThrowExceptions.ComputationError);
        }

        /// <summary>
        /// The write counterpart of GetCtrlPntPrecise, and it also uses weight 1.0.
        /// </summary>
        public void SetCtrlPntPrecise(int isoIndexAlong, int isoIndexOff, IwVector3d newCtrlPt)
        {
            double w = 1.0;
            if (GetControlPointIndexPrecise(isoIndexAlong, isoIndexOff, out int uIndex, out int vIndex))
            {
                NurbSurface.SetControlPoint(IwControlPointFormType.NonRational, uIndex, vIndex, newCtrlPt, w);
                return;
            }
            IwAssert.Throw(IwThrowExceptions.ComputationError);
        }

        /// <summary>
        /// Projects the control point onto the given plane.
        /// </summary>
        public void PlaneProjectCtrlPt(int isoIndexAlong, int isoIndexOff, IwVector3d planePoint, IwVector3d planeNorm)
        {
            // When the indices are out of range, the surface is left unchanged and no error is
            // raised.
            double w = 1.0;
            if (GetControlPointIndex(isoIndexAlong, isoIndexOff, out int uIndex, out int vIndex))
            {
                NurbSurface.GetControlPoint(IwControlPointFormType.NonRational, uIndex, vIndex, out IwVector3d ctrlPt, out w);
                // The original weight is written back with the projected position, so only the
                // position changes.
                IwGeometryUtilities.PointProjectToPlane(ctrlPt, planePoint, planeNorm, out IwVector3d projected);
                NurbSurface.SetControlPoint(IwControlPointFormType.NonRational, uIndex, vIndex, projected, w);
            }
        }

        /// <summary>
        /// Finds the control point at a knot parameter on the segment's line. The crossing index is
        /// taken from the segment's side: 0 on the min side, or the last index on the max side.
        /// </summary>
        public bool GetControlPointIndex( double knotParam, out int uIndex, out int vIndex)
        {
            uIndex = 0;
            vIndex = 0;

            if (!NonIsoCurveIsMin)
            {
                // Both indices start at the last control point, but only the crossing index keeps
                // that value, because the index in IsoCurveDirection is replaced below.
                uIndex = NurbSurface.GetNumberControlPoints(IwSrfParamType.UDirection) - 1;
                vIndex = NurbSurface.GetNumberControlPoints(IwSrfParamType.VDirection) - 1;
            }

            IwExtent2d natExt2d = NurbSurface.NaturalUVDomain;
            IwExtent1d natExt1d = natExt2d.GetXInterval();

            if (IsoCurveDirection == IwSrfParamType.VDirection)
                natExt1d = natExt2d.GetYInterval();

            // A parameter outside the natural domain in the segment direction, beyond 1e-10,
            // returns false and leaves the indices at their side defaults.
            if (!natExt1d.ContainsValue(knotParam, 1e-10))
                return false;

            bool aboveBeg = true;
            if (EndParameter < StartParameter)
                aboveBeg = false;

            // aboveBeg is false for a backwards segment, which is passed to FindSpan when
            // searching for the span.
            NurbSurface.FindSpan(IsoCurveDirection, knotParam, aboveBeg, out int foundSpan);
            // The span is rounded to multiples of 3 by integer division. For example, span 7 gives
            // lower 3 and upper 6, and span 5 gives lower 0 and upper 3. A forward segment takes
            // the lower index and a backwards one takes the upper.
            int lowerIndex = ((foundSpan / 3) - 1) * 3;
            int upperIndex = (foundSpan / 3) * 3;
            int thisIvl = 0;
            if (StartParameter < EndParameter)
                thisIvl = lowerIndex;
            else
                thisIvl = upperIndex;


            if (IsoCurveDirection == IwSrfParamType.UDirection)
            {
                uIndex = thisIvl;
            }
            else
            {
                vIndex = thisIvl;
            }

            return true;
        }

        /// <summary>
        /// Converts indices relative to the segment into surface indices over the whole control
        /// net. outFromIndex counts in from the segment's side, and alongIndex counts from the end
        /// the segment starts at.
        /// </summary>
        public bool GetControlPointIndexPrecise(int alongIndex, int outFromIndex, out int uIndex, out int vIndex)
        {
            uIndex = outFromIndex;
            vIndex = outFromIndex;

            if (!NonIsoCurveIsMin)
            {
                if (IsoCurveDirection == IwSrfParamType.UDirection)
                {
                    // On the max side, the crossing index is counted down from the last control
                    // point. With 7 points and outFromIndex 1, the index is 5.
                    vIndex = (NurbSurface.GetNumberControlPoints(IwSrfParamType.VDirection) - 1) - outFromIndex;
                }
                else
                {
                    uIndex = (NurbSurface.GetNumberControlPoints(IwSrfParamType.UDirection) - 1) - outFromIndex;
                }
            }

            // Only a StartParameter exactly equal to 0.0 counts along from index 0. Any other
            // start value counts from the last control point, so with 7 points, alongIndex 1 gives
            // 5.
            if (StartParameter == 0.0)
            {
                if (IsoCurveDirection == IwSrfParamType.UDirection) uIndex = alongIndex;
                else vIndex = alongIndex;
            }
            else
            {
                if (IsoCurveDirection == IwSrfParamType.UDirection) uIndex = NurbSurface.GetNumberControlPoints(IwSrfParamType.UDirection) - 1 - alongIndex;
                else vIndex = NurbSurface.GetNumberControlPoints(IwSrfParamType.VDirection) - 1 - alongIndex;
            }

            // Negative indices and indices past the control net return false. The out values are
            // still set, so callers must check the result.
            if( uIndex < 0 || uIndex >= NurbSurface.GetNumberControlPoints(IwSrfParamType.UDirection))
            {
                return false;
            }
            if( vIndex< 0 || vIndex >= NurbSurface.GetNumberControlPoints(IwSrfParamType.VDirection))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the control point index.
        /// </summary>
        public bool GetControlPointIndex(int alongIndex, int outFromIndex, out int uIndex, out int vIndex)
        {
            uIndex = outFromIndex;
            vIndex = outFromIndex;

            if (!NonIsoCurveIsMin)
            {
                if (IsoCurveDirection == IwSrfParamType.UDirection)
                {
                    vIndex = (NurbSurface.GetNumberControlPoints(IwSrfParamType.VDirection) - 1) - outFromIndex;
                }
                else
                {
                    uIndex = (NurbSurface.GetNumberControlPoints(IwSrfParamType.UDirection) - 1) - outFromIndex;
                }
            }
            // The midpoint lies inside the segment's own span. For a segment from 0.2 to 0.4, the
            // lookup uses 0.3.
            double mid = (StartParameter + EndParameter) / 2.0;
            NurbSurface.FindSpan(IsoCurveDirection, mid, true, out int foundSpan);
            int lowerIndex = ((foundSpan / 3) - 1) * 3;
            int upperIndex = (foundSpan / 3) * 3;
            int thisIvl = 0;
            // A forward segment counts up from the lower multiple of 3, and a backwards segment
            // counts down from the upper one. For example, span 5 gives lower 0 and upper 3, and
            // alongIndex 2 gives 2 forward or 1 backwards.
            if (StartParameter < EndParameter)
                thisIvl = lowerIndex + alongIndex;
            else
                thisIvl = upperIndex - alongIndex;
            if (IsoCurveDirection == IwSrfParamType.UDirection)
            {
                uIndex = thisIvl; 
            }
            else
            {
                vIndex = thisIvl;
            }

            // The offsets can push either index outside the net, such as alongIndex 4 from upper
            // 3. That case returns false.
            if (uIndex < 0 || uIndex >= NurbSurface.GetNumberControlPoints(IwSrfParamType.UDirection))
            {
                return false;
            }
            if (vIndex < 0 || vIndex >= NurbSurface.GetNumberControlPoints(IwSrfParamType.VDirection) )
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        public IwSurfaceIsoSegment(IwSurfaceIsoSegment targetSeg)
        {
            // Copies every stored value, and the new segment refers to the same NurbSurface
            // object.
            IsoCurveDirection = targetSeg.IsoCurveDirection;
            NonIsoCurveIsMin = targetSeg.NonIsoCurveIsMin;
            ConstantParameter = targetSeg.ConstantParameter;
            NumIsoCurveCtrlPts = targetSeg.NumIsoCurveCtrlPts;
            StartParameter = targetSeg.StartParameter;
            EndParameter = targetSeg.EndParameter;
            NurbSurface = targetSeg.NurbSurface;
        }
        /// <summary>
        /// This constructor creates an iso curve segment between the two points.  The points are listed in the same direction as the spline is oriented.  
        /// Possible issues with constructing a curve is if the control net does not match the spline/points orientation.
        /// In this case the segment will get constructed but the failsConstruction will be set to true indicating results may not be correct.
        /// </summary>
        public IwSurfaceIsoSegment(IwBSplineSurface nurbSurface, IwVector3d firstPoint, IwVector3d secondPoint, double tolerance, out bool failsConstruction)
        {
            // The corner match is tried first. The projection fallback runs only when no corner
            // and unit step reaches secondPoint within tolerance.
            failsConstruction = false;
            NurbSurface = nurbSurface;
            // A zero tolerance becomes one third of the distance between the points. For points 9
            // apart, that gives 3.
            if (tolerance == 0.0) tolerance = firstPoint.DistanceBetween(secondPoint) / 3.0;
            IwExtent2d natUV = nurbSurface.NaturalUVDomain;
            //Look for a nurbs isoparam that this curve might live on
            for ( int ii = 0; ii <= 1; ii++)
            {
                for (int jj = 0; jj <= 1; jj++ )
                {
                    // ii picks the low or high U corner and jj picks the low or high V corner. The
                    // loops try them in the order (0,0), (0,1), (1,0), (1,1), testing a U step
                    // before a V step at each corner.
                    IwVector2d testUV = natUV.Evaluate(ii * 1, jj * 1);
                    nurbSurface.EvaluatePoint(testUV, out IwVector3d uvPoint);
                    //See if the point is close to the first point.
                    if ( uvPoint.DistanceBetween( firstPoint) <= tolerance)
                    {
                        IwVector2d uvTest = testUV;
                        // Steps one unit of u from the corner toward the opposite side. The step
                        // is accepted only if it stays inside the domain, within 1e-10.
                        if (ii == 0) uvTest.x = uvTest.x + 1;
                        else uvTest.x = uvTest.x - 1;
                        //Check to see that the uvTest is in the U domain
                        if (natUV.ContainsPoint2d(uvTest, 1e-10))
                        {
                            nurbSurface.EvaluatePoint(uvTest, out uvPoint);
                            //See if the distance between is withing the tolerance
                            if (uvPoint.DistanceBetween(secondPoint) < tolerance)
                            {
                                //We can use these two points to create a U-curve
                                IsoCurveDirection = IwSrfParamType.UDirection;
                                NumIsoCurveCtrlPts = NurbSurface.GetNumberControlPoints(IwSrfParamType.UDirection);
                                ConstantParameter = testUV.y;
                                //Orient the first pm
                                StartParameter = testUV.x;
                                EndParameter = uvTest.x;
                                // The side flag follows the corner's V end. A match at the low v
                                // corner puts the segment on the min side.
                                if(jj == 0)
                                    NonIsoCurveIsMin = true;
                                else
                                    NonIsoCurveIsMin = false;
                                return;
                            }
                        }
                         
                        uvTest = testUV;
                        // The same test is made in v. A match gives a V-direction segment at the
                        // corner's fixed u.
                        if (jj == 0) uvTest.y = uvTest.y + 1;
                        else uvTest.y = uvTest.y - 1;
                        //Check to see that the uvTest is in the V domain
                        if (natUV.ContainsPoint2d(uvTest, 1e-10))
                        {
                            nurbSurface.EvaluatePoint(uvTest, out uvPoint);
                            //See if the distance between is withing the tolerance
                            if (uvPoint.DistanceBetween(secondPoint) < tolerance)
                            {
                                //We can use these two points to create a V-curve
                                IsoCurveDirection = IwSrfParamType.VDirection;
                                NumIsoCurveCtrlPts = NurbSurface.GetNumberControlPoints(IwSrfParamType.VDirection);
                                ConstantParameter = testUV.x;
                                //Orient the first pm
                                StartParameter = testUV.y;
                                EndParameter = uvTest.y;
                                // For a V segment, the side flag follows the corner's U end.
                                if (ii == 0)
                                    NonIsoCurveIsMin = true;
                                else
                                    NonIsoCurveIsMin = false;
                                return;
                            }
                        }

                    }
                }
            }
             
            //If we got here then we don't match the rules of iso construction
            nurbSurface.DropPoint(firstPoint, out IwVector2d start2d);
            // Both points are projected into UV, and coordinates within 1e-5 of a domain end are
            // snapped to it. This lets points on a boundary compare equal below.
            nurbSurface.DropPoint(secondPoint, out IwVector2d end2d);
            var uExt = new IwExtent1d(natUV.Min.x, natUV.Max.x);
            start2d.x = uExt.SnapToEnd(start2d.x, 1e-5);
            end2d.x = uExt.SnapToEnd(end2d.x, 1e-5);
            var vExt = new IwExtent1d(natUV.Min.y, natUV.Max.y);
            start2d.y = vExt.SnapToEnd(start2d.y, 1e-5);
            end2d.y = vExt.SnapToEnd(end2d.y, 1e-5);

            double uTol = 1e-5;

            // A shared u within 1e-5 gives a V-direction segment at that u. The side is chosen by
            // comparing u with the domain midpoint. The V test runs before the U test, so a pair
            // sharing both coordinates becomes a V segment.
            if (Math.Abs(start2d.x - end2d.x) < uTol)
            {
                IsoCurveDirection = IwSrfParamType.VDirection;
                NumIsoCurveCtrlPts = NurbSurface.GetNumberControlPoints(IwSrfParamType.VDirection);
                ConstantParameter = start2d.x;
                if (start2d.x < natUV.Mid.x)
                    NonIsoCurveIsMin = true;
                else NonIsoCurveIsMin = false;
                StartParameter = start2d.y;
                EndParameter = end2d.y;
            }
            else if (Math.Abs(start2d.y - end2d.y) < uTol)
            {
                IsoCurveDirection = IwSrfParamType.UDirection;
                NumIsoCurveCtrlPts = NurbSurface.GetNumberControlPoints(IwSrfParamType.UDirection);
                ConstantParameter = start2d.y;
                if (start2d.y < natUV.Mid.y)
                    NonIsoCurveIsMin = true;
                else NonIsoCurveIsMin = false;
                StartParameter = start2d.x;
                EndParameter = end2d.x;
            }
            else
            {
                // When neither coordinate is shared, the segment defaults to a U segment at the
                // first point's v, and failsConstruction reports it.
                IsoCurveDirection = IwSrfParamType.UDirection;
                NumIsoCurveCtrlPts = NurbSurface.GetNumberControlPoints(IwSrfParamType.UDirection);
                ConstantParameter = start2d.y;
                if (start2d.y < natUV.Mid.y)
                    NonIsoCurveIsMin = true;
                else NonIsoCurveIsMin = false;
                StartParameter = start2d.x;
                EndParameter = end2d.x;
                failsConstruction = true;
            }
        }

        /// <summary>
        /// Returns the UV of the segment start, ordered as (u, v) whatever the direction.
        /// </summary>
        public IwVector2d GetStartUV()
        {
            if( IsoCurveDirection == IwSrfParamType.UDirection)
            {
                return new IwVector2d(StartParameter, ConstantParameter);
            }

            return new IwVector2d(ConstantParameter, StartParameter);
        }

        public IwVector2d Evaluate(double normalizedParameter)
        {
            // Interpolates linearly from start (0) to end (1), so backwards segments are handled
            // by the sign of the difference. For example, Start 0.8, End 0.5 and 0.5 give 0.65.
            // Values outside 0 to 1 extrapolate past the ends.
            double param = StartParameter + ((EndParameter - StartParameter) * normalizedParameter);

            if (IsoCurveDirection == IwSrfParamType.UDirection)
            {
                return new IwVector2d(param, ConstantParameter);
            }

            return new IwVector2d(ConstantParameter, param);
        }


        /// <summary>
        /// Just used to draw the scratch curve.
        /// </summary>
        public void Draw(IwSurface surf)
        {
            // Samples 101 evenly spaced points, from 0 to 1 inclusive, on the given surface rather
            // than on NurbSurface.
            List<IwVector3d> pnList = new List<IwVector3d>();
            for(int ii = 0; ii <= 100; ii++)
            {
                double norm = 1.0 * ii / 100.0;
                var uv = Evaluate(norm);
                surf.EvaluatePoint(uv, out IwVector3d p);
                pnList.Add(p);
            }

            Gfx.DrawPolyLine(pnList);
        }
    }
}
