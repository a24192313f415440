using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;


namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// This IwSurface class is the base class for all IwSurface classes.
    /// It provides a set of services which implement a common interface
    /// for derived classes in dealing with parametric surfaces.  The
    /// IwSurface class allows an application to use derived class
    /// IwSurface objects to generate 3D points on the surface, as well
    /// as derivatives.  Some derived classes may also provide creation
    /// services, if the entity was defined using some mathematical formula
    /// such as circle or cylinder, which require specific parameter
    /// values to establish their definition.
    /// </summary>
    /// <remarks>
    /// An entity must be created in order to be instantiated.
    /// This class cannot be instantiated.
    /// </remarks>
    /// <seealso cref="IwSrfParamType">IwSrfParamType</seealso>
    /// <seealso cref="IwSrfPeriodicType">IwSrfPeriodicType</seealso>
    /// <seealso cref="IwSrfRationalType">IwSrfRationalType</seealso>
    /// <seealso cref="IwSrfTransformType">IwSrfTransformType</seealso>
    public abstract partial class IwSurface : IwAObject
    {
        /// <summary>
        /// This utility function computes the pieces of UV curve(s) which
        /// fit inside the bounds of the surface.
        /// </summary>
        /// <param name="pUVCurve">
        /// A spline UV curve to subdivide.
        /// </param>
        /// <param name="eOrientation">
        /// The type of the face's orientation.
        /// </param>
        /// <param name="d3dTolerance">
        /// The tolerance to be used in splitting the UV Curve into components
        /// which are bounded by periodic boundaries.
        /// </param>
        /// <param name="rpUVCCurve">
        /// If the input curve extends outside the domain bounds, a pointer
        /// to a new IwUVCompositeCurve will be passed back to contain the
        /// various split components within the domain. If the original
        /// curve lies entirely within the domain, a pointer to the input
        /// curve will be passed back.</param>
        /// <exception cref="IwApplicationErrorException"></exception>
        public void SubdivideUVCurveToDomain(IwCurve pUVCurve, IwOrientationType eOrientation,
            double d3dTolerance, out IwCurve rpUVCCurve)
        {
            IwCurve pOffsetCurve = null;

            IwAssert.IsTrue(pUVCurve.Dimension == 2);

            rpUVCCurve = null;

            var oPeriodicUVDomain = PeriodicUVDomain;

            // A direction counts as periodic for splitting only when the surface is periodic in it
            // and its interval spans a full period; a partial periodic interval is treated like a
            // bounded one.
            var bPeriodicInU = oPeriodicUVDomain.IsPeriodicU && oPeriodicUVDomain.UInterval.IsFullPeriod;
            var bPeriodicInV = oPeriodicUVDomain.IsPeriodicV && oPeriodicUVDomain.VInterval.IsFullPeriod;

            // With no full-period direction there is no seam to cross, so the input curve is
            // handed back unchanged.
            if (!bPeriodicInU && !bPeriodicInV)
            {
                rpUVCCurve = pUVCurve;
                return;
            }

            var pNewUVCurve = new IwUVCompositeCurve(this);

            var crUV = new IwVector2d(pUVCurve.StartPoint);
           
            Evaluate1stDerivatives(crUV, false, false, out var _, out var x, out var y);

            // A start point at a singularity can have vanishing derivatives, so the derivatives
            // are taken at the curve's parameter midpoint instead.
            if (IsSingularity(crUV, d3dTolerance, out _))
            {
                pUVCurve.EvaluatePoint(pUVCurve.NaturalInterval.Evaluate(0.5), out crUV);
                Evaluate1stDerivatives(crUV, false, false, out _, out x, out y);
            }

            // The UV tolerance is the 3D tolerance divided by the larger first-derivative length,
            // so a 3D gap maps to a parameter gap; e.g. 0.01 with a largest derivative of 5 gives
            // 0.002 in UV. A zero derivative here would make this tolerance infinite.
            var dMaximumDerivative = Math.Max(x.Length(), y.Length());
            var d2dUVTolerance = d3dTolerance / dMaximumDerivative;

            // Work stack of curve pieces still to be split. Each piece has a matching pair of seam
            // indices on the index stack, with U on top of V, so pushes must put V first and then
            // U.
            var pendingGeom = new Stack<IwCurve>();
            var pendingIndices = new Stack<int>();

            pendingGeom.Push(pUVCurve);
            pendingIndices.Push(0);
            pendingIndices.Push(0);

            var aCurrentDomain = NaturalUVDomain;

            var aDomain = NaturalUVDomain;
            // Boundary lines come in a fixed order of four, possibly null; the boundary index
            // added to each solution's second parameter later identifies which side was hit.
            List<IwLine> aBoundaries = BoundaryLines(in aDomain, bPeriodicInU, bPeriodicInV);

            using (ObjectPool.CheckoutList<IwSolution>(4, out var aSolutions))
            using (ObjectPool.CheckoutList<IwSolution>(4, out var aTempSolutions))
            {
                while (pendingGeom.Count != 0)
                {
                    aSolutions.Clear();
                    var pCurve = pendingGeom.Pop();
                    var lIndexU = pendingIndices.Pop();
                    var lIndexV = pendingIndices.Pop();

                    pCurve.Evaluate1st(pCurve.NaturalInterval.Evaluate(0.0), false, out var tvPoint, out var tvDeriv);

                    var tvStart = new IwVector2d(tvPoint.x, tvPoint.y);
                    // The piece start is normalized into the periodic domain. If it lands on a
                    // seam, the derivative decides which side it belongs to: a piece starting at
                    // the minimum but heading backwards belongs at the maximum, and vice versa.
                    var tvPermittedStart = oPeriodicUVDomain.NormalizePoint(in  tvStart);

                    if (IwMath.AreSame(tvPermittedStart.x, aCurrentDomain.Min.x, d2dUVTolerance) && oPeriodicUVDomain.IsPeriodicU)
                    {
                        if (tvDeriv.x < -1e-10)
                        {
                            tvPermittedStart.x = aCurrentDomain.Max.x;
                        }
                    }
                    else if (IwMath.AreSame(tvPermittedStart.x, aCurrentDomain.Max.x, d2dUVTolerance) && oPeriodicUVDomain.IsPeriodicU)
                    {
                        if (tvDeriv.x > 1e-10)
                        {
                            tvPermittedStart.x = aCurrentDomain.Min.x;
                        }
                    }

                    if (IwMath.AreSame(tvPermittedStart.y, aCurrentDomain.Min.y, d2dUVTolerance) && oPeriodicUVDomain.IsPeriodicV)
                    {
                        if (tvDeriv.y < -1e-10)
                        {
                            tvPermittedStart.y = aCurrentDomain.Max.y;
                        }
                    }
                    else if (IwMath.AreSame(tvPermittedStart.y, aCurrentDomain.Max.y, d2dUVTolerance) && oPeriodicUVDomain.IsPeriodicV)
                    {
                        if (tvDeriv.y > 1e-10)
                        {
                            tvPermittedStart.y = aCurrentDomain.Min.y;
                        }
                    }

                    // When normalization moved the start, the seam indices are reduced by the
                    // whole number of periods shifted. For example, a shift of −2π in U with a
                    // period of 2π raises the U index by one.
                    if (!tvPermittedStart.Equals(tvStart))
                    {
                        var tvShift = (IwVector3d)(tvPermittedStart - tvStart);
                        if (bPeriodicInU)
                        {
                            lIndexU -= (int)Math.Round(tvShift.x / oPeriodicUVDomain.UPeriod.Value);
                        }
                        if (bPeriodicInV)
                        {
                            lIndexV -= (int)Math.Round(tvShift.y / oPeriodicUVDomain.VPeriod.Value);
                        }

                        var a2Place = new IwAxis2Placement(false);
                        a2Place.Translate(tvShift);

                        // The untransformed copy is kept so the curve can be restored at the end
                        // if splitting yields a single piece that still falls outside the domain.
                        pOffsetCurve = pCurve.Copy();
                        pCurve.Transform(a2Place);
                    }

                    for (var lBoundaryIndex = 0; lBoundaryIndex < 4; lBoundaryIndex++)
                    {
                        IwLine oBoundaryLine = aBoundaries[lBoundaryIndex];
                        if (oBoundaryLine != null)
                        {
                            aTempSolutions.Clear();

                            var tvEndPoint = oBoundaryLine.EndPoint;
                            var tvStartPoint = oBoundaryLine.StartPoint;
                            // The intersection tolerance is capped at a tenth of the boundary
                            // line's length, so short boundaries do not get a tolerance wider than
                            // themselves.
                            var dBoundaryTolerance = Math.Min(tvEndPoint.DistanceBetween(in tvStartPoint) / 10.0, d2dUVTolerance);

                            pCurve.GlobalCurveIntersect(pCurve.NaturalInterval, oBoundaryLine,
                                oBoundaryLine.NaturalInterval, dBoundaryTolerance, aTempSolutions);

                            for (var lIndex = 0; lIndex < aTempSolutions.Count; lIndex++)
                            {
                                var oSolution = aTempSolutions[lIndex];
                                // Adding the boundary index to the boundary-line parameter encodes
                                // which side was hit as the integer part and the position along
                                // that side as the fraction. For example, 2.3 means boundary 2 at
                                // 30% along.
                                oSolution.m_vStart[1] += lBoundaryIndex;
                                aTempSolutions[lIndex] = oSolution;
                            }

                            aSolutions.AddRange(aTempSolutions);
                        }
                    }

                    // Near-duplicate hits are removed, for instance the same corner found on two
                    // adjacent boundaries. The list is rescanned from the start after every
                    // removal, which keeps the indices valid.
                    if (aSolutions.Count > 1)
                    {
                        var bFound = false;

                        var diag = PeriodicUVDomain.DiagonalVector;
                        // The duplicate tolerances are 1% of one plus the domain's diagonal extent
                        // in each direction. The curve parameter is compared with the U tolerance
                        // and the encoded boundary value with the V tolerance.
                        var uTol = 0.01 * (1 + diag.x);
                        var vTol = 0.01 * (1 + diag.y);

                        while (!bFound)
                        {
                            bFound = true;
                            for (var i = 0; i < aSolutions.Count; i++)
                            {
                                IwVector2d rgdVarStart = new IwVector2d(aSolutions[i].m_vStart[0], aSolutions[i].m_vStart[1]);
                                for (var j = i + 1; j < aSolutions.Count; j++)
                                {
                                    IwVector2d rgdVarEnd = new IwVector2d(aSolutions[j].m_vStart[0], aSolutions[j].m_vStart[1]);

                                    if (Math.Abs(rgdVarStart.x - rgdVarEnd.x) < uTol &&
                                        Math.Abs(rgdVarStart.y - rgdVarEnd.y) < vTol)
                                    {
                                        bFound = false;
                                        aSolutions.RemoveAt(j);
                                        break;
                                    }
                                }

                                if (!bFound)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    // We need to throw away intersections outside of trim domain
                    for (var lIndex = 0; lIndex < aSolutions.Count; ++lIndex)
                    {
                        if (!pCurve.NaturalInterval.ContainsValue(aSolutions[lIndex].m_vStart[0]))
                        {
                            // The post-decrement keeps the index pointing at the element that
                            // moves into the removed slot.
                            aSolutions.RemoveAt(lIndex--);
                        }
                    }

                    var bCurveHasSplitOccured = false;

                    if (aSolutions.Count > 0)
                    {
                        // The parameter tolerance is relative to the piece's length: 1e-5 of its
                        // interval.
                        var dTrueTolerance = pCurve.NaturalInterval.Length * 0.00001;

                        for (var lSolutionIndex = 0; lSolutionIndex < aSolutions.Count; lSolutionIndex++)
                        {
                            var oSolution = aSolutions[lSolutionIndex];

                            IwCurve pSplitCurve = null;
                            var dResultParam = oSolution.m_vStart[0];
                            var dPeriodicCorrection = oSolution.m_vStart[1];

                            if (oSolution.m_eSolutionType == IwSolutionType.RangeOfValues)
                            {
                                var bSplitStartPart = false;

                                var dRangeStart = dPeriodicCorrection;
                                var dRangeEnd = oSolution.m_vEnd[1];
                                var dRangeMid = (dRangeStart + dRangeEnd) / 2.0;

                                // A range that collapses to a single curve parameter is retyped as
                                // a single value and reprocessed in the same slot. This works
                                // because the index is decremented before continuing.
                                if (IwMath.AreSame(dResultParam, oSolution.m_vEnd[0], dTrueTolerance))
                                {
                                    oSolution.m_eSolutionType = IwSolutionType.SingleValue;
                                    aSolutions[lSolutionIndex] = oSolution;
                                    --lSolutionIndex;
                                    continue;
                                }

                                IwSrfParamType? crossedSide = null;

                                // An encoded midpoint strictly inside (1,2) or (3,4) means the
                                // overlap runs along boundary 1 or 3, which is treated as a
                                // V-direction side. Everything else is treated as a U-direction
                                // side.
                                if ((dRangeMid > 1.0 && dRangeMid < 2.0) ||
                                    (dRangeMid > 3.0 && dRangeMid < 4.0))
                                {
                                    if (!bPeriodicInV)
                                    {
                                        bSplitStartPart = true;
                                    }
                                    crossedSide = IwSrfParamType.VDirection;
                                }
                                else
                                {
                                    if (!bPeriodicInU)
                                    {
                                        bSplitStartPart = true;
                                    }
                                    crossedSide = IwSrfParamType.UDirection;
                                }

                                // An overlap along a non-periodic side is not a seam. Only its
                                // ends that fall exactly on a boundary start, meaning an integer
                                // encoded value, are queued as single-value splits. These splits
                                // are appended and handled later in this same loop.
                                if (bSplitStartPart)
                                {
                                    if (Math.Abs(dRangeStart - (int)dRangeStart) < 1e-10)
                                    {
                                        var oSplitSolution = new IwSolution();
                                        oSplitSolution.CopyDataFrom(oSolution);
                                        oSplitSolution.m_eSolutionType = IwSolutionType.SingleValue;
                                        aSolutions.Add(oSplitSolution);
                                    }

                                    if (Math.Abs(dRangeEnd - (int)dRangeEnd) < 1e-10)
                                    {
                                        var oSplitSolution = new IwSolution();
                                        oSplitSolution.CopyDataFrom(oSolution);
                                        oSplitSolution.m_eSolutionType = IwSolutionType.SingleValue;
                                        oSplitSolution.m_vStart = oSolution.m_vEnd;
                                        aSolutions.Add(oSplitSolution);
                                    }

                                    continue;
                                }

                                double dEndOfFirstPart = oSolution.m_vStart[0];
                                double dStartOfSecondPart = oSolution.m_vEnd[0];

                                IwCurve pSplitOffCurve = null;
                                IwCurve pAfterSplitCurve = null;

                                IwCurve pToBeSplit = pCurve;

                                // The curve is split only when the parameter lies strictly inside
                                // the piece by at least the tolerance. This avoids creating
                                // zero-length components at an end.
                                if (pToBeSplit.NaturalInterval.ContainsValue(dEndOfFirstPart - dTrueTolerance) &&
                                    pToBeSplit.NaturalInterval.ContainsValue(dEndOfFirstPart + dTrueTolerance))
                                {
                                    pToBeSplit.CreateBySplitCurve(dEndOfFirstPart, out pAfterSplitCurve);

                                    pNewUVCurve.AddUVComponent(pToBeSplit, pToBeSplit.NaturalInterval,
                                        null, lIndexU, lIndexV, eOrientation, d2dUVTolerance);
                                }
                                else
                                {
                                    pAfterSplitCurve = pToBeSplit;
                                }

                                pToBeSplit = pAfterSplitCurve;
                                pAfterSplitCurve = null;

                                if (pToBeSplit.NaturalInterval.ContainsValue(dStartOfSecondPart - dTrueTolerance) &&
                                    pToBeSplit.NaturalInterval.ContainsValue(dStartOfSecondPart + dTrueTolerance))
                                {
                                    pToBeSplit.CreateBySplitCurve(dStartOfSecondPart, out pSplitOffCurve);

                                    pSplitCurve = pSplitOffCurve;
                                    dResultParam = dStartOfSecondPart;
                                }

                                // The overlapping middle part is recorded as lying on the crossed
                                // side. Any remainder beyond the overlap continues below as the
                                // split-off curve.
                                pNewUVCurve.AddUVComponent(pToBeSplit, pToBeSplit.NaturalInterval,
                                    crossedSide, lIndexU, lIndexV, eOrientation, d2dUVTolerance);

                                if (pSplitCurve == null)
                                {
                                    bCurveHasSplitOccured = true;
                                    break;
                                }
                            }
                            else if (oSolution.m_eSolutionType == IwSolutionType.SingleValue)
                            {
                                // Hits at either end of the piece are not crossings, since
                                // splitting there would leave an empty piece.
                                if (Math.Abs(dResultParam - pCurve.NaturalInterval.Min) < dTrueTolerance)
                                {
                                    continue;
                                }

                                if (Math.Abs(dResultParam - pCurve.NaturalInterval.Max) < dTrueTolerance)
                                {
                                    continue;
                                }

                                // The probe offset is one hundredth of the parameter value itself,
                                // not of the interval. For example, a hit at 40 is probed at 39.6
                                // and 40.4, and a hit at parameter 0 is never probed.
                                var dPieceLength = dResultParam / 1e2;

                                // Check if the intersection point corresponds to one of the sides we're crossing
                                var dLeftVal = dResultParam - dPieceLength;
                                var dRightVal = dResultParam + dPieceLength;

                                pCurve.EvaluatePoint(dLeftVal, out IwVector2d tvBefore);
                                pCurve.EvaluatePoint(dRightVal, out IwVector2d tvAfter);

                                bool bCrossesU = oPeriodicUVDomain.IsLineCrossingUPeriod(tvBefore.x, tvAfter.x);
                                bool bCrossesV = oPeriodicUVDomain.IsLineCrossingVPeriod(tvBefore.y, tvAfter.y);

                                // Only a hit where points just before and after lie across a
                                // period is a real seam crossing. A tangential touch is skipped.
                                if (!bCrossesU && !bCrossesV)
                                {
                                    // It turns out that the intersection isn't a valid domain crossing
                                    continue;
                                }

                                pCurve.CreateBySplitCurve(dResultParam, out pSplitCurve);

                                pNewUVCurve.AddUVComponent(pCurve, pCurve.NaturalInterval,
                                    null, lIndexU, lIndexV, eOrientation, d2dUVTolerance);
                            }

                            if (pSplitCurve != null)
                            {
                                var tvCorrection = new IwVector3d();
                                int lCorrectedIndexU = lIndexU;
                                int lCorrectedIndexV = lIndexV;

                                // The encoded boundary value picks the wrap applied to the
                                // remainder: up to 1 shifts it by +U period with U index −1, up to
                                // 2 by −V period with V index +1, up to 3 by −U period with U
                                // index +1, and otherwise by +V period with V index −1. A branch
                                // applies only when that direction is periodic.
                                if (dPeriodicCorrection <= 1 && bPeriodicInU)
                                {
                                    tvCorrection = new IwVector3d(oPeriodicUVDomain.UPeriod.Value, 0, 0);
                                    --lCorrectedIndexU;
                                }
                                else if (dPeriodicCorrection <= 2 && bPeriodicInV)
                                {
                                    tvCorrection = new IwVector3d(0, -oPeriodicUVDomain.VPeriod.Value, 0);
                                    ++lCorrectedIndexV;
                                }
                                else if (dPeriodicCorrection <= 3 && bPeriodicInU)
                                {
                                    tvCorrection = new IwVector3d(-oPeriodicUVDomain.UPeriod.Value, 0, 0);
                                    ++lCorrectedIndexU;
                                }
                                else if (bPeriodicInV)
                                {
                                    tvCorrection = new IwVector3d(0, oPeriodicUVDomain.VPeriod.Value, 0);
                                    --lCorrectedIndexV;
                                }
                                else
                                {
                                    IwAssert.Fails();
                                }

                                var a2Place = new IwAxis2Placement(false);
                                a2Place.Translate(tvCorrection);

                                pSplitCurve.Transform(a2Place);

                                // The remainder is pushed with its corrected indices, V before U
                                // to match the pop order. The rest of this piece's solutions are
                                // then abandoned, because the remainder is re-intersected as a new
                                // piece.
                                pendingGeom.Push(pSplitCurve);
                                pendingIndices.Push(lCorrectedIndexV);
                                pendingIndices.Push(lCorrectedIndexU);

                                bCurveHasSplitOccured = true;
                                break;
                            }
                        }
                    }

                    if (!bCurveHasSplitOccured)
                    {
                        pNewUVCurve.AddUVComponent(pCurve, pCurve.NaturalInterval,
                            null, lIndexU, lIndexV, eOrientation, d2dUVTolerance);
                    }
                }

                // A composite is returned only if splitting produced more than one component, or
                // if its single component lies on a boundary.
                if (pNewUVCurve.NumComponents > 1 || 
                    pNewUVCurve.Components[0].LiesOnBoundary != null)
                {
                    rpUVCCurve = pNewUVCurve;
                    return;
                }

                // Just return the original
                rpUVCCurve = pUVCurve;

                if (pOffsetCurve == null)
                {
                    return;
                }

                // Workaround for splitting problems
                {
                    // The input curve is kept only if its start, end and midpoint fall inside the
                    // natural domain; otherwise the pre-shift copy is returned. The start and end
                    // tests use the UV tolerance, while the midpoint test uses the default
                    // containment test.
                    var tvCurveStart = new IwVector2d(rpUVCCurve.StartPoint);
                    if (aDomain.ContainsPoint2d(in tvCurveStart, d2dUVTolerance))
                    {
                        var tvCurveEnd = new IwVector2d(rpUVCCurve.EndPoint);
                        if (aDomain.ContainsPoint2d(in tvCurveEnd, d2dUVTolerance))
                        {
                            var tvCurveMid = new IwVector2d(rpUVCCurve.EvaluatePoint(rpUVCCurve.NaturalInterval.Mid));
                            if (aDomain.ContainsPoint2d(in tvCurveMid))
                            {
                                return;
                            }
                        }
                    }

                    rpUVCCurve = pOffsetCurve;
                }
            }
        }

        public static void TrimUVCurveToDomain(IwBSplineCurve pUVCurve, double dParamInside, IwExtent2d rTrimDomain)
        {

        }

        /// <summary>
        /// This function is used as default method to determine if
        /// current sufrace and pSurface have the compatible parameterization.
        /// To understand if the surface is compatible, the default method requires that the 
        /// surface u and v domain ranges are the same.
        /// </summary>
        /// <param name="pSurface">Surface to compare with the current one.</param>
        /// <returns></returns>
        public virtual bool UnionCoincidenceDomains(IwSurface pSurface)
        {
            var thisDomain = NaturalUVDomain;
            var itsDomain = pSurface.NaturalUVDomain;

            // Domains match when both corners coincide within an absolute 1e-10, regardless of
            // their scale.
            return thisDomain.Min.DistanceBetween(itsDomain.Min) <= 1e-10 &&
                thisDomain.Max.DistanceBetween(itsDomain.Max) <= 1e-10;
        }

        /// <summary>
        /// This function is used as default method to determine if
        /// point is on the surface withing distTol distance tolerance or angleTolDegrees angle tollerance.
        /// The default method using 'intersect GlobalPointSolve strategy.
        /// </summary>
        /// <param name="point">Point to check.</param>
        /// <param name="distTol">Distance tolerance.</param>
        /// <param name="angleTolDegrees">Angle tolerance.</param>
        /// <returns></returns>
        public virtual bool IsPointOnSurface(in IwVector3d point,
            in IwExtent2d domain, double distTol, double angleTolDegrees, bool checkOnlyDomain = false)
        {
            using (ObjectPool.CheckoutList<IwSolution>(4, out var solutions))
            {
                // Only the point-solve result in the given domain decides the answer; the angle
                // tolerance and the domain-only flag are not consulted here.
                GlobalPointSolve(domain, IwSolverOperationType.Intersect, point,
                    distTol, null, IwSolutionRequestedType.Single, solutions);
                return solutions.Any();
            }
        }

        /// <summary>
        /// Use this function to draw a surface's vector field, showing
        /// first derivative vectors scattered on the surface.
        /// </summary>
        /// <param name="crUVDomain">
        /// The portion of the surface's parameter space to plot.
        /// </param>
        /// <param name="lNumUPoints">
        /// The number of vectors to draw in the u-direction.
        /// </param>
        /// <param name="lNumVPoints">
        /// The number of vectors to draw in the v-direction.
        /// </param>
        /// <param name="lMode">
        /// The vector field drawing method to use. The available modes are
        /// DRAW_SRF_VECTORS_PARALLEL and DRAW_SRF_VECTORS_ORTHO_U.
        /// </param>
        /// <exception cref="IwApplicationErrorException"></exception>
        public void DrawVectorField(IwExtent2d crUVDomain, int lNumUPoints, int lNumVPoints, int lMode)
        {
            for (var lNumU = 0; lNumU < lNumUPoints; lNumU++)
                for (var lNumV = 0; lNumV < lNumVPoints; lNumV++)
                {
                    // Sample positions are fractions of the domain from 0 to 1 inclusive, so fewer
                    // than two points in a direction divides by zero.
                    var crUV = new IwVector2d((lNumU * 1.0) / (lNumUPoints - 1), (lNumV * 1.0) / (lNumVPoints - 1));
                    // Mode 4 draws only the samples on the grid's outer border.
                    if (lMode == 4 &&
                        lNumU > 0 && lNumU < lNumUPoints - 1 && lNumV > 0 && lNumV < lNumVPoints - 1)
                        continue;
                    DrawAt(crUVDomain.Evaluate(crUV.x, crUV.y), lMode);
                }
        }
        
        /// <summary>
        /// This function is intended for use only with periodic entities.
        /// It will draw a surface's natural domain.  However, it will
        /// trim the domain back from the edges of the domain.
        /// </summary>
        /// <param name="dTrimBack">
        /// The amount to trim the domain, percentage-wise.
        /// Cannot trim back to half of the domain.
        /// </param>
        /// <param name="lNumBetweenU">
        /// The number of parametric isocurves to draw in the domain
        /// in the u-direction.
        /// </param>
        /// <param name="lNumBetweenV">
        /// The number of parametric isocurves to draw in the domain
        /// in the v-direction.
        /// </param>
        /// <exception cref="IwApplicationErrorException"></exception>
        public void DrawTrimmed(double dTrimBack, int lNumBetweenU, int lNumBetweenV)
        {
            IwAssert.IsTrue((dTrimBack < 0.5));
            IwExtent2d crExtent = NaturalUVDomain;
            // Trimming by a fraction on each side keeps the middle (1 − 2·trim) of each direction;
            // for example, 0.1 keeps 10%–90%. The assert requires the trim to be below 0.5 so the
            // domain does not collapse or invert.
            var crTrimUVDomain = new IwExtent2d(crExtent.Evaluate(dTrimBack, dTrimBack),
                crExtent.Evaluate(1.0 - dTrimBack, 1.0 - dTrimBack));
            Copy(out IwSurface pNewSurface);
            pNewSurface.TrimWithDomain(crTrimUVDomain);
            pNewSurface.DrawUV(lNumBetweenU, lNumBetweenV);
            pNewSurface.Unlink();
        }


        /// <summary>
        /// This function is only intended for use with periodic entities.
        /// It will show the underlying polygonal structure of the surface.
        /// </summary>
        /// <param name="lNumBetweenU">
        /// The number of parametric isocurves to draw in the u-direction.
        /// </param>
        /// <param name="lNumBetweenV">
        /// The number of parametric isocurves to draw in the v-direction.
        /// </param>
        /// <exception cref="IwApplicationErrorException"></exception>
        public virtual void DrawUV(int lNumBetweenU, int lNumBetweenV)
        {
            IwVector2d crMin;
            IwVector2d crMax;
            IwExtent2d crUVDomain = NaturalUVDomain;
            crMin = crUVDomain.Min;
            crMax = crUVDomain.Max;
            var lNumU = (int)(lNumBetweenU * (crMax.x - crMin.x));
            // The count computed from the domain width is overwritten, so the number of iso lines
            // is exactly the argument. The loop draws that count plus one lines, with the last one
            // pinned to the maximum to avoid rounding drift.
            lNumU = lNumBetweenU;
            // A count of zero gives an infinite increment; only the pinned last line then has a
            // finite parameter.
            var dIncrement = (crMax.x - crMin.x) / lNumU;
            int i;
            double dParam;
            for (i = 0; i <= lNumU; i++)
            {
                dParam = crMin.x + dIncrement * i;
                if (i == lNumU)
                    dParam = crMax.x;
                var pu = new IwIsoCurve(this, IwSrfParamType.UDirection, dParam);
                if (!pu.IsDegenerate())
                    pu.DrawWDeriv(pu.NaturalInterval);
            }

            var lNumV = (int)(lNumBetweenV * (crMax.y - crMin.y));
            lNumV = lNumBetweenV;
            dIncrement = (crMax.y - crMin.y) / lNumV;
            for (i = 0; i <= lNumV; i++)
            {
                var dParam1 = crMin.y + dIncrement * i;
                if (i == lNumV)
                    dParam1 = crMax.y;
                var pv = new IwIsoCurve(this, IwSrfParamType.VDirection, dParam1);
                if (!pv.IsDegenerate())
                    pv.DrawWDeriv(pv.NaturalInterval);
            }
        }


        /// <summary>
        /// This function extracts the tessellated points for drawing with arrow points for direction
        /// </summary>
        /// <param name="numUBetweenKnots">
        /// Number of tessellated points between min and max knots vector
        /// </param>
        /// <param name="numVBetweenKnots">
        /// Number of tessellated points between min and max knots vector
        /// </param>
        /// <param name="numPolyLinePoints">
        /// Returns the list of polyline end points index of polyLinePoints list
        /// </param>
        /// <param name="polyLinePoints">
        /// Returns the list of tessellated points for drawing in 3D form   
        /// </param>
        /// <exception cref="IwApplicationErrorException"></exception>
        public void GetTessellatedPolylinesForDrawing(int numUBetweenKnots, int numVBetweenKnots,
            List<int> numPolyLinePoints, List<IwVector3d> polyLinePoints)
        {
            numPolyLinePoints.Clear();
            polyLinePoints.Clear();

            var aKnots = new List<double>();
            var aPolyLinePoints = new List<IwVector3d>();

            GetKnots(IwSrfParamType.UDirection, aKnots);

            for (var i = 0; i < aKnots.Count; ++i)
            {
                var dParam = aKnots[i];
                var pu = new IwIsoCurve(this, IwSrfParamType.UDirection, dParam);

                if (!pu.IsDegenerate())
                {
                    pu.GetTessellatedPointsForDrawing(aPolyLinePoints);
                    // Each entry records the point count of one polyline, in the same order its
                    // points were appended to the flat list.
                    numPolyLinePoints.Add(aPolyLinePoints.Count);
                    polyLinePoints.AddRange(aPolyLinePoints);
                }

                if (i == 0)
                {
                    continue;
                }

                var aExtent = new IwExtent1d(aKnots[i - 1], aKnots[i], false);
                for (var j = 0; j < numUBetweenKnots; ++j)
                {
                    // Interior parameters are evenly spaced strictly inside each knot span. For
                    // example, two per span gives fractions 1/3 and 2/3.
                    dParam = (j + 1.0) / (numUBetweenKnots + 1.0);
                    pu = new IwIsoCurve(this, IwSrfParamType.UDirection, aExtent.Evaluate(dParam));

                    if (!pu.IsDegenerate())
                    {
                        pu.GetTessellatedPointsForDrawing(aPolyLinePoints);
                        numPolyLinePoints.Add(aPolyLinePoints.Count);
                        polyLinePoints.AddRange(aPolyLinePoints);
                    }
                }
            }

            // The same knot list is refilled for V, assuming the call replaces its contents rather
            // than appending to them.
            GetKnots(IwSrfParamType.VDirection, aKnots);

            for (var i = 0; i < aKnots.Count; ++i)
            {
                var dParam = aKnots[i];
                var pv = new IwIsoCurve(this, IwSrfParamType.VDirection, dParam);

                if (!pv.IsDegenerate())
                {
                    pv.GetTessellatedPointsForDrawing(aPolyLinePoints);
                    numPolyLinePoints.Add(aPolyLinePoints.Count);
                    polyLinePoints.AddRange(aPolyLinePoints);
                }

                if (i == 0)
                {
                    continue;
                }

                var aExtent = new IwExtent1d(aKnots[i - 1], aKnots[i], false);
                for (var j = 0; j < numVBetweenKnots; ++j)
                {
                    dParam = (j + 1.0) / (numVBetweenKnots + 1.0);
                    pv = new IwIsoCurve(this, IwSrfParamType.VDirection, aExtent.Evaluate(dParam));

                    if (!pv.IsDegenerate())
                    {
                        pv.GetTessellatedPointsForDrawing(aPolyLinePoints);
                        numPolyLinePoints.Add(aPolyLinePoints.Count);
                        polyLinePoints.AddRange(aPolyLinePoints);
                    }
                }
            }
        }

        /// <summary>
        /// This function draws a surface showing its isocurve knots.
        /// </summary>
        /// <param name="numUBetweenKnots">
        /// The number of isocurves to draw between knot intervals.
        /// If less than 1, then no intervals will be drawn.
        /// </param>
        /// <param name="numVBetweenKnots">
        /// The number of isocurves to draw between knot intervals.
        /// If less than 1, then no intervals will be drawn.
        /// </param>
        /// <exception cref="IwApplicationErrorException"></exception>
        public void DrawWithKnots(int numUBetweenKnots, int numVBetweenKnots)
        {
            var aKnots = new List<double>();

            GetKnots(IwSrfParamType.UDirection, aKnots);

            for (var i = 0; i < aKnots.Count; ++i)
            {
                var dParam = aKnots[i];
                var pu = new IwIsoCurve(this, IwSrfParamType.UDirection, dParam);
                if (!pu.IsDegenerate())
                    pu.DrawWDeriv(pu.NaturalInterval);

                if (i == 0)
                    continue;

                var aExtent = new IwExtent1d(aKnots[i - 1], aKnots[i], false);
                for (var j = 0; j < numUBetweenKnots; ++j)
                {
                    dParam = (j + 1.0) / (numUBetweenKnots + 1.0);
                    pu = new IwIsoCurve(this, IwSrfParamType.UDirection, aExtent.Evaluate(dParam));
                    if (!pu.IsDegenerate())
                        pu.DrawWDeriv(pu.NaturalInterval);

                }
            }

            GetKnots(IwSrfParamType.VDirection, aKnots);

            for (var i = 0; i < aKnots.Count; ++i)
            {
                var dParam = aKnots[i];
                var pv = new IwIsoCurve(this, IwSrfParamType.VDirection, dParam);
                if (!pv.IsDegenerate())
                    pv.DrawWDeriv(pv.NaturalInterval);

                if (i == 0)
                    continue;

                var aExtent = new IwExtent1d(aKnots[i - 1], aKnots[i], false);
                for (var j = 0; j < numVBetweenKnots; ++j)
                {
                    dParam = (j + 1.0) / (numVBetweenKnots + 1.0);
                    pv = new IwIsoCurve(this, IwSrfParamType.VDirection, aExtent.Evaluate(dParam));
                    if (!pv.IsDegenerate())
                        pv.DrawWDeriv(pv.NaturalInterval);
                }
            }
        }

        /// <summary>
        /// This function draws a surface showing its isocurve knots.
        /// </summary>
        /// <exception cref="IwApplicationErrorException"></exception>
        public void DrawWithKnots()
        {
            DrawWithKnots(0, 0);
        }


        /// <summary>
        /// This function will draw the entity at the current viewing
        /// distance and magnification, with its center at the entity's
        /// natural center.
        /// </summary>
        /// <exception cref="IwApplicationErrorException"></exception>
        public void DrawZoom()
        {
            var crExtent = CalculateBoundingBox(false);
            if (!crExtent.HasValue)
            {
                return;
            }

            crExtent.Value.ComputeSphereBound(out var tvCenter, out var dRadius);
            Teltazo.SolidsSharp.Core.Gfx.HighPrecisionCenter(true, tvCenter, dRadius);
            DrawWithKnots();
        }

        /// <summary>
        /// This function draws the parameter space of a surface in the
        /// 2D Screen Window representation.  The upper-left corner of the
        /// window corresponds to the minimum surface parameter of the
        /// NaturalUVDomain.
        /// </summary>
        /// <param name="pSurface">
        /// The surface whose parameter space is to be drawn.
        /// </param>
        /// <param name="crUVStart">
        /// The starting point of the curve to draw, using the surface's
        /// parameter space domain.
        /// </param>
        /// <param name="crUVEnd">
        /// The ending point of the curve to draw, using the surface's
        /// parameter space domain.
        /// </param>
        /// <param name="dChordHeightTolerance">
        /// The desired curve accuracy, measured with respect to the chord
        /// height. The chord height is the straight-line distance between
        /// the arc midpoint and a point on the line which joins the arc
        /// endpoints so that it is perpendicular to the arc curve
        /// tangent direction. Specifying a value of 0.01 will result in the
        /// arc midpoint being no more than 0.01 units away from the chord
        /// midpoint. Curve sample points are added until the chord heights
        /// of all spans are no bigger than this value.
        /// </param>
        /// <param name="dAngleToleranceDeg">
        /// The sample points added in the draw process will be added until
        /// all angle deviations are below this value.
        /// </param>
        /// <exception cref="IwApplicationErrorException"></exception>
        public static void my_draw_UV_curve(IwSurface pSurface, IwVector2d crUVStart,
            IwVector2d crUVEnd, double dChordHeightTolerance, double dAngleToleranceDeg)
        {
            // Equal start and end U values draw a U iso-curve at that U. Any other input draws a V
            // iso-curve at the start V, and the end point is otherwise unused.
            if (IwMath.AreSame(crUVStart.x, crUVEnd.x))
            {
                pSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection, crUVStart.x, 0.0, out IwCurve crCurve);
                crCurve.Draw();
                crCurve.Unlink();
                return;
            }

            {
                pSurface.CreateIsoParametricCurve(IwSrfParamType.VDirection, crUVStart.y, 0.0, out IwCurve crCurve);
                crCurve.Draw();
                crCurve.Unlink();
            }
        }

        public void DrawShrunk(int numU, int numV, double shrinkRatio)
        {
            Copy(out IwSurface pNewSurface);
            // A negative relative expansion shrinks the domain by the given ratio before it is
            // drawn.
            var aExtent = pNewSurface.NaturalUVDomain.GetRelativeExpanded(-shrinkRatio);
            pNewSurface.TrimWithDomain(aExtent);
            pNewSurface.DrawUV(numU, numV);
        }

        /// <summary>
        /// This function draws a surface in the 2D Screen Window
        /// representation. This representation
        /// displays the unit square of an isoparametric curve.
        /// </summary>
        /// <exception cref="IwApplicationErrorException"></exception>
        public override void Draw()
        {
            DrawUV(10, 10);
        }
    }
}
