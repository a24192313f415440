using System;
using System.Collections.Generic;
using System.Text;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Surface
{
    public partial class IwNurbsSurface : IwObject
    {
        #region Properties, Conversion, Evaluation Functions

        internal void CreateExtendedSurface(IwSrfParamType extDirection,
            double parameter,
            IwContinuityType extensionContinuity,
            bool preciseExtension,
            out IwNurbsSurface extended)
        {
            extended = null;

            switch (extensionContinuity)
            {
                case IwContinuityType.GeometricContinuity1:
                case IwContinuityType.GeometricContinuity1And2:
                case IwContinuityType.MathContinuityInfinity:
                    {
                        // Make a curve while checking to see if it is degenerate.
                        IwNurbsCurve extendedCurve = MakeCurve(extDirection, 0);
                        // If the first row collapses, for example to a single pole, its extension
                        // is unusable, so the row at the opposite edge is used as the reference
                        // instead.
                        if (extendedCurve.IsDegenerate()) // if first is degenerate check the last.
                        {
                            int curveIndex;
                            if (extDirection == IwSrfParamType.UDirection)
                            {
                                curveIndex = this.NumVCtrlPts - 1;
                            }
                            else
                            {
                                curveIndex = this.NumUCtrlPts - 1;
                            }

                            extendedCurve = MakeCurve(extDirection, curveIndex);
                        }

                        extendedCurve.CreateExtendedCurve(parameter, extensionContinuity, out IwNurbsCurve newCurve, preciseExtension);
                        IwAssert.NotNull(newCurve);

                        // If the reference extension is degenerate as well, extended stays null.
                        // Callers must check for that.
                        if (newCurve.IsDegenerate())
                        {
                            return;
                        }

                        // At this point we have a bounded valid non-degenerate curve
                        // contained in newCurve variable

                        // First finish extending the curve and determine how big the new surface is going to be.
                        int surfSideSize = -1;
                        // The array sizes and the knot vector are fixed once from the reference
                        // curve. Every row's extension is expected to produce the same number of
                        // control points.
                        int newCurveNumberCtlPts = newCurve.NumberControlPoints;
                        IwVector3d[,] ctlPnts;
                        double[,] weights;
                        List<double> tempKnots = newCurve.MakeCopyOfKnotVector();
                        int lNewDegree = newCurve.Degree;
                        if (extDirection == IwSrfParamType.UDirection)
                        {
                            surfSideSize = this.NumVCtrlPts;

                            ctlPnts = new IwVector3d[newCurveNumberCtlPts, surfSideSize];

                            weights = new double[newCurveNumberCtlPts, surfSideSize];
                        }
                        else  //must be extDirection == IwSrfParamType.kVDirection
                        {
                            surfSideSize = this.NumUCtrlPts;

                            ctlPnts = new IwVector3d[surfSideSize, newCurveNumberCtlPts];

                            weights = new double[surfSideSize, newCurveNumberCtlPts];
                        }

                        for (int i = 0; i < surfSideSize; i++)
                        {
                            IwNurbsCurve crv = MakeCurve(extDirection, i);
                            IwAssert.NotNull(crv);

                            crv.CreateExtendedCurve(parameter, extensionContinuity, out newCurve, preciseExtension);

                            // now that we have a new curve, we must update the control points in the surface.
                            if (newCurve.IsDegenerate())
                            {
                                // For collapsed rows the points are rebuilt through
                                // GetExtendedDegenerateCurveControlPoints into a list sized to the
                                // reference count, so the grid stays rectangular.
                                List<IwVector4d> hControlPts = null;

                                using (var lease = ObjectPool.CheckoutList(newCurveNumberCtlPts, out hControlPts))
                                {
                                    hControlPts.SetSize(newCurveNumberCtlPts);
                                    GetExtendedDegenerateCurveControlPoints(crv, parameter, hControlPts);

                                    if (extDirection == IwSrfParamType.UDirection)
                                    {
                                        for (int j = 0, njEnd = ctlPnts.GetLength(0); j < njEnd; j++)
                                        {
                                            ctlPnts[j, i].x = hControlPts[j].x;
                                            ctlPnts[j, i].y = hControlPts[j].y;
                                            ctlPnts[j, i].z = hControlPts[j].z;
                                            weights[j, i] = hControlPts[j].w;
                                        }
                                    }
                                    else
                                    {
                                        for (int j = 0, njEnd = ctlPnts.GetLength(1); j < njEnd; j++)
                                        {
                                            ctlPnts[i, j].x = hControlPts[j].x;
                                            ctlPnts[i, j].y = hControlPts[j].y;
                                            ctlPnts[i, j].z = hControlPts[j].z;
                                            weights[i, j] = hControlPts[j].w;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A non-rational curve gets a weight of 1.0, so the weight array
                                // is always completely filled.
                                bool bCurveIsRational = (newCurve.Weights != null && newCurve.Weights.Count > 0);

                                if (extDirection == IwSrfParamType.UDirection)
                                {
                                    for (int j = 0, n = ctlPnts.GetLength(0); j < n; j++)
                                    {
                                        ctlPnts[j, i] = newCurve.ControlPoints[j];

                                        weights[j, i] = bCurveIsRational ? newCurve.Weights[j] : 1.0;
                                    }
                                }
                                else
                                {
                                    for (int j = 0; j < newCurveNumberCtlPts; j++)
                                    {
                                        ctlPnts[i, j] = newCurve.ControlPoints[j];

                                        weights[i, j] = bCurveIsRational ? newCurve.Weights[j] : 1;
                                    }
                                }
                            }
                        }

                        // now set the knot vector and degrees
                        if (extDirection == IwSrfParamType.UDirection)
                        {
                            // The unchanged direction gets a new copy of its knot list, so the
                            // extended surface never shares that list with this surface.
                            extended = new IwNurbsSurface(tempKnots, new List<double>(this.KnotVectorV), 
                                lNewDegree, this.DegreeV, 
                                ctlPnts, 
                                weights);
                            return;
                        }

                        extended = new IwNurbsSurface(new List<double>(this.KnotVectorU), tempKnots,
                            this.DegreeU, lNewDegree,
                            ctlPnts,
                            weights);
                        return;
                    }
            }

            // Only G1, G1 with G2, and C-infinity continuity are handled. Every other value ends
            // in this exception.
            throw new Exception("the only options for continuity type are G1, G1_G2, and C_Infinity");
        }

        /// <summary>
        /// Determines whether all of the weights in the specified weights array are equal to one.
        /// </summary>
        /// <param name="weights">The weights.</param>
        /// <returns><c>true</c> if all of the weights in the specified weights array are one; otherwise, <c>false</c>.</returns>
        internal static bool AllWeightsOne(double[,] weights)
        {
            // A null weight array means the surface is non-rational, so it counts as all ones.
            if (weights == null)
            {
                return true;
            }

            bool bWeightsAllOne = true;

            for (int i = 0, iEnd = weights.GetLength(0); i < iEnd; i++)
            {
                for (int j = 0, jEnd = weights.GetLength(1); j < jEnd; j++)
                {
                    // The comparison is tolerance based, so weights within DoubleCompare's
                    // tolerance of 1.0 count as one.
                    if (!DoubleCompare.Equal(weights[i, j], 1.0))
                    {
                        bWeightsAllOne = false;
                        break;
                    }
                }
                if (!bWeightsAllOne)
                {
                    break;
                }
            }

            return bWeightsAllOne;
        }


        #endregion

        #region Evaluation Functions

        /// <summary>
        /// Evaluates the point on extended surface.
        /// </summary>
        /// <param name="uv">The uv.</param>
        /// <param name="pnt">The PNT.</param>
        internal void EvaluatePointOnExtendedSurface(IwVector2d uv, out IwVector3d pnt)
        {
            // The domain test includes both end knots, so points exactly on the boundary are
            // evaluated directly on the surface.
            bool bInsideDomainU = KnotVectorU[0] <= uv.x &&
                                  uv.x <= KnotVectorU[NumUKnots - 1];

            bool bInsideDomainV = KnotVectorV[0] <= uv.y &&
                                  uv.y <= KnotVectorV[NumVKnots - 1];

            if (bInsideDomainU & bInsideDomainV)
            {
                // inside the original surface, don't need to extend anything
                EvaluatePoint(uv, out pnt);
                return;
            }

            // going to calculate the answer on a curve,
            // we need to extend the surface to contain the point,
            // create an iso param curve through the point of interest on the extended surface,
            // finally, extend the iso curve to the required point
            if (bInsideDomainU)
            {
                pnt = new IwVector3d();
                // uv.x inside knot vector, uv.y is outside.
                // just need to extend one curve
                IwNurbsCurve isoCurve = CreateIsoParametricCurve(IwSrfParamType.UDirection, uv.x);
                // A single iso curve is extended with G1 continuity and without the precise
                // option, so results off the surface are approximate.
                isoCurve.CreateExtendedCurve(uv.y, IwContinuityType.GeometricContinuity1, out isoCurve, false);
                isoCurve.EvaluatePoint(uv.y, out pnt);
            }
            else if (bInsideDomainV)
            {
                pnt = new IwVector3d();
                // uv.y is inside the knot vector, uv.x is outside.
                // just need to extend one curve
                IwNurbsCurve isoCurve = CreateIsoParametricCurve(IwSrfParamType.VDirection, uv.y);
                isoCurve.CreateExtendedCurve(uv.x, IwContinuityType.GeometricContinuity1, out isoCurve, false);
                isoCurve.EvaluatePoint(uv.x, out pnt);
            }
            else
            {
                // point outside in both dirs,
                // extend surface, then extend a curve in the other direction, then evaluate point
                pnt = new IwVector3d(); // initialization suppresses compiler error for unassigned variable
                // When uv lies outside in both directions, a whole extended surface is built on
                // every call before the second extension.
                CreateExtendedSurface(IwSrfParamType.UDirection, uv.x,
                                      IwContinuityType.GeometricContinuity1, true, out IwNurbsSurface extendedSurface);

                IwNurbsCurve isoCurve = extendedSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection, uv.x);
                isoCurve.CreateExtendedCurve(uv.y, IwContinuityType.GeometricContinuity1, out isoCurve, false);
                isoCurve.EvaluatePoint(uv.y, out pnt);
            }
        }

        /// <summary>
        /// A straight generator runs from the bottom circle to the top circle at the start angle
        /// and is revolved through the sweep. Angles of 30° and 120° give a 90° patch, and a bottom
        /// radius of 0 puts the apex at the frame origin.
        /// </summary>
        internal static void CreateConePatch(IwAxis2Placement referenceFrame,
            double bottomRadius,
            double topRadius,
            double startAngleDeg,
            double endAngleDeg,
            double height,
            out IwNurbsSurface bSplineSurface)
        {
            double startAngleRad = IwMath.DegreesToRadians(startAngleDeg);
            double endAngleRad = IwMath.DegreesToRadians(endAngleDeg);

            IwVector3d bottomPt = new IwVector3d(
                Math.Cos(startAngleRad) * bottomRadius,
                Math.Sin(startAngleRad) * bottomRadius,
                0.0);

            IwVector3d topPt = new IwVector3d(
                Math.Cos(startAngleRad) * topRadius,
                Math.Sin(startAngleRad) * topRadius,
                height);

            // xform to the appropriate location
            bottomPt = referenceFrame.TransformPoint(bottomPt);
            // The generator ends are mapped from the local frame into place before the revolution,
            // so the axis passed below must be the frame's own origin and Z axis.
            topPt = referenceFrame.TransformPoint(topPt);

            IwNurbsCurve generator;
            var knotVector = new List<double>();
            IwNurbsCurve.CreateLineSegment(bottomPt, topPt, out generator, knotVector);

            // call the revolution routine and set as the curves of the surface
            CreateSurfOfRevolution(generator, referenceFrame.Origin, referenceFrame.ZAxis,
                endAngleDeg - startAngleDeg, out bSplineSurface, false);
        }

        internal static void GetExtraKnots(List<double> surfKnots, List<double> crvKnots,
                                           out double rKnot)
        {
            // A value near the maximum double acts as the "no extra knot" result. It is returned
            // whenever the surface has no more knots than the curve.
            rKnot = 1.7976931348623158e+307;
            if (surfKnots.Count <= crvKnots.Count) { return; }

            // now we are going to calculate a parameter for a new internal knot

            // now scale surf span to crv span
            double surfVecSpan = surfKnots[surfKnots.Count - 1] - surfKnots[0];

            // now calculate the scaling factor between knot[1] - knot[0] of the surface
            double surfScaleFactor = (surfKnots[1] - surfKnots[0]) / surfVecSpan;

            // now scale surfScaleFactor to the crv knot vector span
            double crvVecSpan = crvKnots[crvKnots.Count - 1] - crvKnots[0];

            // The ratio of the first surface span to the whole surface span is carried over to the
            // curve's span. For surface knots 0, 0.5, 1 and curve knots 0..4, the ratio is 0.5 and
            // rKnot = 0 + 0.5 × 4 = 2.
            rKnot = crvKnots[0] + (surfScaleFactor * crvVecSpan);
        }


        internal void AdjustBoundaryCurve(IwNurbsCurve boundaryCurve, IwSrfParamType surfDir,
            bool isNewBdryAtMin, double percentAffected)
        {
            // first make a copy of the current CPs before adjusted,
            var hCPsArrays = MakeCopyOfHControlPoints();

            // now assign the curve's CPs to the proper place in the surface's CPs
            int n = 99999999;
            int m = boundaryCurve.NumberControlPoints;
            IwNurbsCurve neCurve;
            {
                if (surfDir == IwSrfParamType.UDirection)
                {
                    // the boundaryCurve must be in the U direction
                    int rsn = NumVCtrlPts;
                    if (m > rsn) { n = rsn; }
                    if (m < rsn) { n = rsn; }
                }
                else
                {
                    // the boundaryCurve must be in the V direction
                    int rsm = NumUCtrlPts;
                    if (m > rsm) { n = rsm; }
                    if (m < rsm) { n = rsm; }
                }

                neCurve = boundaryCurve;

                if (n != 99999999 && n > m)
                {
                    var rnc = new IwNurbsCurve(neCurve);
                    int unDiff = n - m;
                    switch (n - m)
                    {
                        case 2:
                            List<double> bdryKnots = new List<double>();
                            List<double> surfKnots = new List<double>();

                            // this is pretty painful, so lets just fix one simple case.
                            rnc.GetKnots(bdryKnots);  // get the boundary crv's knot values
                            if (surfDir == IwSrfParamType.UDirection)
                            {
                                GetKnots(IwSrfParamType.VDirection, surfKnots);
                            }
                            else
                            {
                                GetKnots(IwSrfParamType.UDirection, surfKnots);
                            }

                            // Only the case of two boundary knots against three surface knots is
                            // handled. In every other case the method returns and the surface is
                            // left untouched.
                            if (bdryKnots.Count != 2 || surfKnots.Count != 3) { return; }

                            GetExtraKnots(surfKnots, bdryKnots, out double extraKnot);
                            // Inserting the knot twice adds two control points, which closes the
                            // gap of two checked above.
                            rnc.InsertKnot(extraKnot, 2);

                            neCurve = rnc;
                            break;  // fix the simplest of adjustments, if unsupported just do nothing
                        default:
                            return;
                    }
                }

                // swap the CPs back and reset the knots
                if (surfDir == IwSrfParamType.UDirection)
                {
                    using (ObjectPool.CheckoutList(neCurve.NumberControlPoints, out List<IwVector4d> hControlPoints))
                    {
                        neCurve.MakeCopyOfHControlPoints(hControlPoints);

                        if (isNewBdryAtMin)
                        {
                            // In the U direction the boundary replaces the whole first or last row
                            // of the homogeneous control net.
                            hCPsArrays[0] = hControlPoints.ToArray();
                        }
                        else
                        {
                            hCPsArrays[NumUCtrlPts - 1] = hControlPoints.ToArray();
                        }
                    }
                }
                else
                {
                    if (isNewBdryAtMin)
                    {
                        for (int i = 0; i < NumUCtrlPts; i++)
                        {
                            // In the V direction the boundary replaces the first or last entry of
                            // each row.
                            hCPsArrays[i][0] = neCurve.GetHomCtrlPt(i);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < NumUCtrlPts; i++)
                        {
                            hCPsArrays[i][NumVCtrlPts - 1] = neCurve.GetHomCtrlPt(i);
                        }
                    }
                }

                // The surface itself changes only here. Every earlier return leaves it as it was.
                SetUsingHControlPoints(hCPsArrays);
            }
        }

        private void JoinWithNextTangent(double tol, IwSrfParamType surfDir, IwSrfParamType otherSurfDir,
                                         IwContinuityType continuity, ref IwNurbsSurface otherSurf)
        {
            int surfDegree;
            List<double> surfKnots;

            // The other surface is turned so that both join along the same parameter direction.
            if (surfDir != otherSurfDir)
            {
                otherSurf.SwapUV();
            }

            IwSrfParamType tanDir;
            if (surfDir == IwSrfParamType.UDirection)
                tanDir = IwSrfParamType.VDirection;
            else
                tanDir = IwSrfParamType.UDirection;

            // The knots across the seam are made to match so that row i of one surface pairs with
            // row i of the other when the curves are joined.
            SynchronizeSurfaceKnots(otherSurf, tanDir);

            CopyKnotVectorAndDegree(surfDir, out surfKnots, out surfDegree);

            otherSurf.CopyKnotVectorAndDegree(surfDir, out var otherSurfKnotBuf, out int otherSurfDegree);

            // First make sure that the degrees of both surface are the same.

            int newDegree = surfDegree;
            // Only the lower-degree surface is elevated, so both sides end up with the higher
            // degree.
            if (surfDegree > otherSurfDegree)
            {
                otherSurf.DegreeElevateSurface(surfDir, surfDegree - otherSurfDegree);
                newDegree = surfDegree;
            }
            else if (surfDegree < otherSurfDegree)
            {
                DegreeElevateSurface(surfDir, otherSurfDegree - surfDegree);
                newDegree = otherSurfDegree;
            }

            // The knot vectors and degrees are read again here because degree elevation has
            // changed them.
            CopyKnotVectorAndDegree(surfDir, out surfKnots, out surfDegree);

            otherSurf.CopyKnotVectorAndDegree(surfDir, out otherSurfKnotBuf, out otherSurfDegree);

            // Do knot manipulation to for new combined surface,
            // Need to use the last knot of the original surface and offset the
            // new knot span to match the other surface

            // Catenate the new knot vector from the original
            var surfKnotsTemp = surfKnots;

            // Offset the second knot vector begining from the higher
            // initial parameter, so that the result is still a valid 
            // knot vector for the surface.

            var otherSurfKnotTemp = otherSurfKnotBuf;
            // Shifts the other knot vector so that it starts where this one ends. If this vector
            // ends at 2 and the other spans 0..1, the other becomes 2..3.
            double knotOffsetValue = surfKnots[surfKnots.Count - 1] - otherSurfKnotBuf[0];

            // offset one knot buffer by the other knot buffer so they line up
            for (int i = 0; i < otherSurfKnotBuf.Count; i++)
            {
                otherSurfKnotTemp[i] += knotOffsetValue;
            }

            // Now create new knot vector
            var combiKnots = ArrayListUtils.CreateListWithSize((surfKnots.Count + otherSurfKnotTemp.Count) - surfDegree - 2, 0.0);

            for (int i = 0; i < surfKnots.Count; i++)
            {
                combiKnots[i] = surfKnotsTemp[i];
            }

            int k = 0;
            // Copying starts at this surface's last index, so this surface's final knot is
            // overwritten by the other's first interior knot.
            for (int i = surfDegree + 1; i < otherSurfKnotTemp.Count; i++)
            {
                combiKnots[k + surfKnotsTemp.Count - 1] = otherSurfKnotTemp[i];
                k++;
            }

            // The last slot always receives the other surface's end knot.
            combiKnots[combiKnots.Count - 1] = otherSurfKnotTemp[otherSurfKnotTemp.Count - 1];

            // If the surface to tangent contiued is in the U direction,
            // then need to tangent continue the control points in the V direction

            if (surfDir == IwSrfParamType.VDirection)
            {
                //this goes to the Nu direction of control points
                var control = new IwVector4d[NumUCtrlPts][];

                //Iterate through all the possible U
                //change only Vs here,  When summing the sizes here, remember to use +k-1,
                //because otherwise we will overlap the same point twice.
                for (int i = 0; i < NumUCtrlPts; ++i)
                {
                    IwNurbsCurve thisCrv = MakeCurve(surfDir, i);
                    IwNurbsCurve otherCrv = otherSurf.MakeCurve(surfDir, i);

                    IwNurbsCurve.JoinTangentCurves(thisCrv, otherCrv, tol, tol,
                                                   continuity, out IwNurbsCurve catC);

                    using (ObjectPool.CheckoutList(catC.NumberControlPoints, out List<IwVector4d> hControlPoints))
                    {
                        catC.MakeCopyOfHControlPoints(hControlPoints);
                        control[i] = hControlPoints.ToArray();
                    }
                }

                KnotVectorV.Clear();
                KnotVectorV.AddRange(combiKnots);
                DegreeV = newDegree;

                SetUsingHControlPoints(control);
            }
            else /* surfDir == IwSrfParamType.kUDirection */
            {
                // For the V direction add the number of control points of both surfaces and subtract one.
                // This is because we wouldn't want to double count a control point

                var control = new IwVector4d[NumUCtrlPts + otherSurf.NumUCtrlPts - 1][];
                for (int i = 0; i < control.Length; i++)
                    control[i] = new IwVector4d[NumVCtrlPts];

                for (int i = 0; i < NumVCtrlPts; i++)
                {
                    IwNurbsCurve thisCrv = MakeCurve(surfDir, i);
                    IwNurbsCurve otherCrv = otherSurf.MakeCurve(surfDir, i);

                    IwNurbsCurve.JoinTangentCurves(thisCrv, otherCrv, tol, tol,
                                                   continuity, out IwNurbsCurve catC);

                    // pack up our new CPs assuming that the serial is: first surf, then other surf
                    for (int j = 0; j < control.Length; j++)
                    {
                        control[j][i] = catC.GetHomCtrlPt(j);
                    }
                }

                KnotVectorU.Clear();
                KnotVectorU.AddRange(combiKnots);
                DegreeU = newDegree;

                SetUsingHControlPoints(control);
            }

            // Tabulate all internal knots
            // We could also call MergeKnotsEqual, but we know what
            // the new knot vector should look like
            RemoveAllKnots(1.0e-10);
        }

        /// <summary>
        /// Joins the with tangent.
        /// </summary>
        /// <param name="surfDir">The surf dir.</param>
        /// <param name="isAtMin">if set to <c>true</c> [is at min].</param>
        /// <param name="other">The other.</param>
        /// <param name="otherSurfDir">The other surf dir.</param>
        /// <param name="isOtherAtMin">if set to <c>true</c> [is other at min].</param>
        /// <param name="continuity">The continuity.</param>
        /// <param name="tolerance">The tolerance.</param>
        internal void JoinWithTangent(IwSrfParamType surfDir,
            bool isAtMin,
            ref IwNurbsSurface other,
            IwSrfParamType otherSurfDir,
            bool isOtherAtMin,
            IwContinuityType continuity,
            double tolerance)
        {
            // Both edges are at their minimum. This surface is reversed so that its minimum edge
            // becomes its end, the two are joined, and the parameterization is reversed back
            // afterwards.
            if (isAtMin & isOtherAtMin) //kStart
            {
                ReverseParameterization(surfDir);

                JoinWithNextTangent(tolerance, surfDir, otherSurfDir, continuity, ref other);

                ReverseParameterization(surfDir);
            }
            else if (!isAtMin & isOtherAtMin) //kEnd
            {
                JoinWithNextTangent(tolerance, surfDir, otherSurfDir, continuity, ref other);
            }
            else if (!isAtMin && !isOtherAtMin)
            {
                // Both edges are at their maximum. The other surface is reversed so that its
                // maximum edge becomes its start.
                other.ReverseParameterization(otherSurfDir);

                JoinWithNextTangent(tolerance, surfDir, otherSurfDir, continuity, ref other);
            }
            else if (isAtMin && !isOtherAtMin) //this edge is at end, other edge at start
            {
                // This edge is at its minimum and the other edge is at its maximum. The join runs
                // on copies with the other surface first, and the result is then copied into this
                // surface. In this branch the other surface itself is left unchanged.
                IwNurbsSurface otherCopy = new IwNurbsSurface(other);
                IwNurbsSurface thisCopy = new IwNurbsSurface(this);

                otherCopy.JoinWithNextTangent(tolerance, otherSurfDir, surfDir, continuity, ref thisCopy);

                // these surfaces may have different numbers of knots, need to take this account so
                // as not to get clamp errors with altering the system in mid loop
                SetUsingHControlPoints(otherCopy.MakeCopyOfHControlPoints());
                // The knot lists are taken from the copy by reference, not duplicated.
                KnotVectorU = otherCopy.KnotVectorU;
                DegreeU = otherCopy.DegreeU;

                KnotVectorV = otherCopy.KnotVectorV;
                DegreeV = otherCopy.DegreeV;
            }
        }


        #endregion

        #region Drawing Functions

        internal void DrawPoints()
        {
            for (int i = 0; i < NumUCtrlPts; i++)
            {
                for (int j = 0; j < NumVCtrlPts; j++)
                {
                    IwVector3d euPt = GetEuclideanControlPoint(i, j);

                    euPt.Draw();
                }
            }
        }

        internal void DrawNet()
        {
            var pnts = new List<IwVector3d>();

            for (int i = 0; i < NumUCtrlPts; i++)
            {
                pnts.Clear();

                for (int j = 0; j < NumVCtrlPts; j++)
                {
                    IwVector3d euPt = GetEuclideanControlPoint(i, j);

                    pnts.Add(euPt);
                }
                Gfx.DrawPolyLine(pnts);
            }

            for (int j = 0; j < NumVCtrlPts; j++)
            {
                pnts.Clear();

                for (int i = 0; i < NumUCtrlPts; i++)
                {
                    IwVector3d euPt = GetEuclideanControlPoint(i, j);

                    pnts.Add(euPt);
                }

                Gfx.DrawPolyLine(pnts);
            }
        }

        internal void DrawSubset(IwExtent2d subsetDomain, int numU, int numV)
        {
            IwExtent1d intrvlU = subsetDomain.GetXInterval();
            IwExtent1d intrvlV = subsetDomain.GetYInterval();

            for (int i = 0; i <= numU; i++)
            {
                double param = intrvlU.Evaluate(i / (double)numU);
                IwNurbsCurve curve = CreateIsoParametricCurve(IwSrfParamType.VDirection, param);
                curve.Trim(intrvlV);
                curve.Draw();
            }

            for (int i = 0; i <= numV; i++)
            {
                double param = intrvlV.Evaluate(i / (double)numV);
                IwNurbsCurve curve = CreateIsoParametricCurve(IwSrfParamType.UDirection, param);
                curve.Trim(intrvlU);
                curve.Draw();
            }

            Gfx.Red();
            EvaluatePoint(new IwVector2d(intrvlU.Min, intrvlV.Min), out IwVector3d minMin);
            minMin.Draw();
            EvaluatePoint(new IwVector2d(intrvlU.Evaluate(0.25), intrvlV.Min), out IwVector3d pt25Min);
            pt25Min.Draw();
            Gfx.DrawLine(minMin, pt25Min);
        }


        internal void DrawZoom()
        {
            IwExtent3d? bbox = CalculateBoundingBox();

            // Without a bounding box nothing is drawn.
            if (bbox == null) { return; }

            // find maximum radius
            bbox.Value.ComputeSphereBound(out IwVector3d center, out double radius);

            // draw a sphere for reference
            Gfx.HighPrecisionCenter(true, center, radius);

            // draw the iso params
            DrawWithKnots();
        }

        internal void DrawWithKnots()
        {
            IwExtent1d uIntrvl = m_uBasis.Interval;
            IwExtent1d vIntrvl = m_vBasis.Interval;

            var params1 = new List<double>();
            this.GetKnots(IwSrfParamType.VDirection, params1);

            for (int i = 0; i < params1.Count; i++)
            {
                double param = params1[i];
                IwNurbsCurve curve = CreateIsoParametricCurve(IwSrfParamType.VDirection, param);
                curve.Draw();
            }

            this.GetKnots(IwSrfParamType.UDirection, params1);

            for (int i = 0; i < params1.Count; i++)
            {
                double param = params1[i];
                IwNurbsCurve curve = CreateIsoParametricCurve(IwSrfParamType.UDirection, param);
                curve.Draw();
            }

            Gfx.Red();
            EvaluatePoint(new IwVector2d(uIntrvl.Min, vIntrvl.Min), out IwVector3d minMin);
            minMin.Draw();
            EvaluatePoint(new IwVector2d(uIntrvl.Evaluate(0.25), vIntrvl.Min), out IwVector3d pt25Min);
            pt25Min.Draw();
            Gfx.DrawLine(minMin, pt25Min);
        }


        internal void Draw(int numU, int numV)
        {
            IwExtent1d uIntrvl = m_uBasis.Interval;
            IwExtent1d vIntrvl = m_vBasis.Interval;

            for (int i = 0; i <= numU; i++)
            {
                double param = vIntrvl.Evaluate(i / (double)numU);
                IwNurbsCurve curve = CreateIsoParametricCurve(IwSrfParamType.VDirection, param);
                curve.Draw();
            }

            for (int i = 0; i <= numV; i++)
            {
                double param = uIntrvl.Evaluate(i / (double)numV);
                IwNurbsCurve curve = CreateIsoParametricCurve(IwSrfParamType.UDirection, param);
                curve.Draw();
            }

            Gfx.Red();
            EvaluatePoint(new IwVector2d(uIntrvl.Min, vIntrvl.Min), out IwVector3d minMin);
            minMin.Draw();
            EvaluatePoint(new IwVector2d(uIntrvl.Evaluate(0.25), vIntrvl.Min), out IwVector3d pt25Min);
            pt25Min.Draw();
            Gfx.DrawLine(minMin, pt25Min);
        }

        #endregion

        #region Query

        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.AppendFormat("IwNurbsSurface Degs={0},{1} NumKnots={2},{3} NumPoly={4}x{5}, ",
                            DegreeU, DegreeV,
                            NumUKnots, NumVKnots,
                            NumUCtrlPts, NumVCtrlPts);

            // The knot range is printed only when both knot vectors have entries, so reading the
            // first and last knot is always in range.
            if (NumUKnots > 0 && NumVKnots > 0)
            {
                sb.AppendFormat("UKnots={0},{1}; VKnots={2},{3}",
                                KnotVectorU[0], KnotVectorU[NumUKnots - 1],
                                KnotVectorV[0], KnotVectorV[NumVKnots - 1]);
                sb.AppendLine();
            }
            else
            {
                sb.Append($" Not initialized IwNNurbsSurface");
                sb.AppendLine();
            }
            return sb.ToString();
        }

        private static void OutputKnot(StringBuilder output, IwNurbsBasis knu)
        {
            var initialKnot = knu.m_knots[0];

            int multiplicity = 1;
            var outputIndex = 0;
            // The loop runs one index past the last knot so that the final group is still printed.
            // At that index curKnot is left at 0.0 and is never printed.
            for (int index = 1; index <= knu.NumberKnots; index++)
            {
                double curKnot = 0.0;
                if (index <= knu.NumberKnots - 1)
                {
                    // Knots within IwMath.IsZero of the start of the current group count as
                    // repeats, so values that differ only by round-off are printed as one knot
                    // with a higher multiplicity.
                    curKnot = knu.m_knots[index];
                    if (IwMath.IsZero(curKnot - initialKnot))
                    {
                        multiplicity++;
                        continue;
                    }
                }

                // For knots 0,0,0,1,1,1 this prints "[0] 0.000… 3" and then "[1] 1.000… 3".
                output.AppendFormat("   [{0}]     {1:F15}   {2}\n", outputIndex, initialKnot, multiplicity);
                multiplicity = 1;
                outputIndex++;
                initialKnot = curKnot;
            }
        }

        public override string ToStringDetailed(int mode)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("IwNurbsSurface Degs={0},{1} NumKnots={2},{3} NumPoly={4}x{5}, ",
                            DegreeU, DegreeV,
                            NumUKnots, NumVKnots,
                            NumUCtrlPts, NumVCtrlPts);
            sb.AppendLine();
            sb.AppendFormat("   index - U Knots  -          Multiplicities");
            sb.AppendLine();

            m_uBasis.OutputKnot(sb);

            sb.AppendFormat("   index - V Knots  -          Multiplicities");
            sb.AppendLine();

            m_vBasis.OutputKnot(sb);

            sb.AppendFormat("Control Net");
            sb.AppendLine();

            // avoid the heap allocation
            IwVector4d hcp = new IwVector4d();
            for (int i = 0; i < NumUCtrlPts; i++)
            {
                for (int j = 0; j < NumVCtrlPts; j++)
                {
                    // This is the homogeneous point. The w component is printed only for rational
                    // surfaces.
                    hcp = GetHomCtrlPt(i, j);
                    sb.AppendFormat("[{0},{1}] - ({2:F15},{3:F15},{4:F15}", i, j, hcp.x, hcp.y, hcp.z);
                    if (IsRational())
                    {
                        sb.AppendFormat(",{0:F15}", hcp.w);
                    }
                    sb.AppendFormat(")");
                    sb.AppendLine();
                }
            }

            return sb.ToString();
        }

        #endregion

        #region Adjust Surface

        /// <summary>
        /// Gets the Nurbs surface U or V element isoparameterlines.
        /// Calling function must allocate the memory for rArray
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="DArray">The D array.</param>
        /// <param name="srfType">Type of the surf.</param>
        /// <param name="lIndex">Index of the l.</param>
        /// <param name="rArray">The r array.</param>
        /// <returns>IwStatus.</returns>
        internal static IwStatus GetUVElementsFromDoubleArray<T>
        (
            T[,] DArray,
            IwSrfParamType srfType,
            int lIndex,
            List<T> rArray)
        {
            rArray.Clear();

            int m = DArray.GetLength(0);
            int n = DArray.GetLength(1);

            if (srfType == IwSrfParamType.UDirection)
            {
                // In the U direction lIndex selects a column, and all m entries of that column are
                // returned.
                if (lIndex >= n) { return IwStatus.Error; }

                rArray.SetSize(m);

                for (int i = 0; i < m; i++)
                {
                    rArray[i] = DArray[i, lIndex];
                }
            }
            else
            {
                // In the V direction lIndex selects a row, and all n entries of that row are
                // returned.
                if (lIndex >= m) { return IwStatus.Error; }

                rArray.SetSize(n);

                for (int i = 0; i < n; i++)
                {
                    rArray[i] = DArray[lIndex, i];
                }
            }

            return IwStatus.Success;
        }

        internal static IwStatus SetUVElementsForDoubleArray<T>(
            List<T> sArray,
            IwSrfParamType srfType,
            int lIndex,
            T[,] DArray
            )
        {
            int arraySize = sArray.Count;
            int m = DArray.GetLength(0); int n = DArray.GetLength(1);

            // The source list must exactly fill a column (U) or a row (V), and the index must lie
            // inside the array. Otherwise nothing is written.
            if ((srfType == IwSrfParamType.UDirection && (arraySize != m || lIndex >= n)) ||
                (srfType == IwSrfParamType.VDirection && (arraySize != n || lIndex >= m)))
            {
                return IwStatus.Error;
            }

            if (srfType == IwSrfParamType.UDirection)
            {
                for (int i = 0; i < m; i++)
                {
                    DArray[i, lIndex] = sArray[i];
                }
            }
            else
            {
                for (int i = 0; i < n; i++)
                {
                    DArray[lIndex, i] = sArray[i];
                }
            }

            return IwStatus.Success;
        }

        internal static IwStatus UnClampSurfaceData(
            IwVector3d[,] ctlPnts,
            double[,] weights,
            List<double> knotVecs,
            bool bOnLeft,
            IwSrfParamType srfType,
            int lDegree,
            IwVector3d[,] rNewCtlPnts,
            double[,] rNewWeights,
            List<double> rNewKnotVecs)
        {
            // The output arrays must have the same number of rows as the input arrays.
            if (ctlPnts.GetLength(0) != rNewCtlPnts.GetLength(0)) { return IwStatus.Error; }

            if (weights != null && weights.GetLength(0) != rNewWeights.GetLength(0)) { return IwStatus.Error; }

            rNewKnotVecs.Clear();

            int numRows = ctlPnts.GetLength(0);
            int numCols = ctlPnts.GetLength(1);

            int n = 0;
            if (srfType == IwSrfParamType.UDirection)
                n = numCols;
            else
                n = numRows;

            bool bRational = false;
            // A non-empty weight array marks the data as rational. Otherwise wRow stays empty for
            // every row.
            if (weights != null && weights.Length > 0) { bRational = true; }


            var lRKnots = new List<double>();
            lRKnots.AddRange(knotVecs);

            var pnts = new List<IwVector3d>();
            var wRow = new List<double>();

            for (int i = 0; i < n; i++)
            {
                GetUVElementsFromDoubleArray(ctlPnts, srfType, i, pnts);

                if (bRational)
                {
                    GetUVElementsFromDoubleArray(weights, srfType, i, wRow);
                }

                // The first row is unclamped with no knot output. Later rows pass lRKnots both as
                // input and as output.
                if (i == 0) // first run
                {
                    IwNurbsCurve.UnClampCurveData(bOnLeft,
                                                  lDegree,
                                                  pnts,
                                                  lRKnots,
                                                  wRow,
                                                  null);
                }
                else
                {
                    IwNurbsCurve.UnClampCurveData(bOnLeft,
                                                  lDegree,
                                                  pnts,
                                                  lRKnots,
                                                  wRow,
                                                  lRKnots);
                }

                SetUVElementsForDoubleArray<IwVector3d>(pnts, srfType, i, rNewCtlPnts);

                if (bRational)
                {
                    SetUVElementsForDoubleArray<double>(wRow, srfType, i, rNewWeights);
                }
            }

            rNewKnotVecs.AddRange(lRKnots);

            return IwStatus.Success;
        }
        
        /// <summary>
        /// Fix the knot vector and CPs of the surface to have the proper out knots
        /// </summary>
        internal void ClampSurface()
        {
            // The U ends are clamped first and the V ends second.
            ClampEnds(IwSrfParamType.UDirection);
            ClampEnds(IwSrfParamType.VDirection);
        }

        #endregion
    }
}
