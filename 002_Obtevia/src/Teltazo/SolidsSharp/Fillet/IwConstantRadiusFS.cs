/*
 * Builds and holds two offset surfaces, each a face surface moved by a signed fillet radius, for a
 * two-surface fillet solve. The edge-use constructor picks each side's sign from geometry sampled
 * at the edge midpoint, while the surface constructor takes the signs as flags. LoadInitialValues
 * appends bounds, flags and a UV starting guess for the side opposite a rail. That guess comes
 * from the edge's trim curve when it gives a usable point, and otherwise from point solves on the
 * surfaces. SetupOffsetValues reapplies the signed distances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.Utils;

namespace Teltazo.SolidsSharp.Fillet
{
    public partial class IwConstantRadiusFS : IwFilletSolver
    {
        /// <summary>
        /// Index 0 holds the radius for the first edge use's face or the first surface, and index 1
        /// holds it for the other side.
        /// </summary>
        public double[] m_dFilletRadii = new double[2];

        public override bool CanMakeAnalyticFlag => true;

        /// <summary>
        /// Both radii start at dFilletRadius, and the second is replaced only when
        /// pdOptSecondRadius is given. Edge use 0 is the one passed in, and edge use 1 is its
        /// Radial partner, whose face supplies the second surface.
        /// </summary>
        public IwConstantRadiusFS(double dApproximationTol, double dAngleTolerance, double dTangencyTolerance, double dFilletRadius, IwEdgeuse pEdgeuse, double? pdOptSecondRadius = null)
            : base(dApproximationTol, dAngleTolerance, dTangencyTolerance)
        {
            m_dFilletRadii = new double[2];
            if (pEdgeuse is null)
            {
                IwAssert.Message("Possible Problem");
            }
            m_dFilletRadii[0] = dFilletRadius;
            m_dFilletRadii[1] = dFilletRadius;
            if (pdOptSecondRadius.HasValue)
            {
                m_dFilletRadii[1] = pdOptSecondRadius.Value;
            }
            m_pEdgeuses[0] = pEdgeuse;
            m_pEdgeuses[1] = pEdgeuse.Radial;
            IwVector3d rvPoint = default(IwVector3d);
            IwVector3d rvPoint2 = default(IwVector3d);
            IwVector3d rvPoint3 = default(IwVector3d);
            IwVector3d rvPoint4 = default(IwVector3d);
            IwVector3d iwVector3d = default(IwVector3d);
            IwVector3d iwVector3d2 = default(IwVector3d);
            IwVector3d iwVector3d3 = default(IwVector3d);
            IwEdge edge = m_pEdgeuses[0].Edge;
            // Both edge uses are sampled halfway through the edge interval. The third output is
            // not used afterwards. The fourth output is negated for a face use with
            // OppositeOrientation.
            m_pEdgeuses[0].EvaluateBinormal(edge.Interval.Evaluate(0.5), false, out rvPoint, out rvPoint2, out iwVector3d3, out iwVector3d);
            m_pEdgeuses[1].EvaluateBinormal(edge.Interval.Evaluate(0.5), false, out rvPoint3, out rvPoint4, out iwVector3d3, out iwVector3d2);
            if (m_pEdgeuses[0].Loopuse.Faceuse.Orientation == IwOrientationType.OppositeOrientation)
            {
                iwVector3d = -iwVector3d;
            }
            if (m_pEdgeuses[1].Loopuse.Faceuse.Orientation == IwOrientationType.OppositeOrientation)
            {
                iwVector3d2 = -iwVector3d2;
            }
            m_dOrientations[0] = 1.0;
            m_dOrientations[1] = 1.0;
            // Each side's sign comes from dotting its own fourth output with the other edge use's
            // second output. For example, a dot of -0.3 makes that side's orientation -1, so a
            // radius of 2 gives an offset distance of -2.
            double num = rvPoint4.Dot(iwVector3d);
            // A dot within 1e-5 of zero gives no usable sign. In that case both edge uses are
            // cleared and the constructor returns before any offset surface is created.
            if (System.Math.Abs(num) < 0.00001)
            {
                m_pEdgeuses[0] = null;
                m_pEdgeuses[1] = null;
                IwAssert.Message("Possible Problem");
                return;
            }
            if (num < 0.0)
            {
                m_dOrientations[0] = -1.0;
            }
            double num2 = rvPoint2.Dot(iwVector3d2);
            if (System.Math.Abs(num2) < 0.00001)
            {
                m_pEdgeuses[0] = null;
                m_pEdgeuses[1] = null;
                IwAssert.Message("Possible Problem");
                return;
            }
            if (num2 < 0.0)
            {
                m_dOrientations[1] = -1.0;
            }
            IwSurface surface = m_pEdgeuses[0].Loopuse.Faceuse.Face.Surface;
            IwSurface surface2 = m_pEdgeuses[1].Loopuse.Faceuse.Face.Surface;
            // Extension is enabled to match the widened UV bounds that LoadInitialValues sets up
            // beyond the base surface's natural domain.
            m_pSurfaces[0] = new IwOffsetSurface(m_dFilletRadii[0] * m_dOrientations[0], surface);
            m_pSurfaces[1] = new IwOffsetSurface(m_dFilletRadii[1] * m_dOrientations[1], surface2);
            m_pSurfaces[0].SetAllowExtension(bAllowExtension: true);
            m_pSurfaces[1].SetAllowExtension(bAllowExtension: true);
        }

        /// <summary>
        /// Takes both radii and both base surfaces directly, and assigns no edge uses. A false
        /// orientation flag makes that side's offset negative, so a radius of 1.5 with false gives
        /// -1.5.
        /// </summary>
        public IwConstantRadiusFS(double dApproximationTol, double dAngleTolerance, double dTangencyTolerance, double dOffsetRadiusSurface1, double dOffsetRadiusSurface2, IwSurface crSurface1, IwSurface crSurface2, bool bOrientationSurface1, bool bOrientationSurface2)
            : base(dApproximationTol, dAngleTolerance, dTangencyTolerance)
        {
            m_dFilletRadii[0] = dOffsetRadiusSurface1;
            m_dFilletRadii[1] = dOffsetRadiusSurface2;
            m_dOrientations[0] = 1.0;
            if (!bOrientationSurface1)
            {
                m_dOrientations[0] = -1.0;
            }
            m_dOrientations[1] = 1.0;
            if (!bOrientationSurface2)
            {
                m_dOrientations[1] = -1.0;
            }
            m_pSurfaces[0] = new IwOffsetSurface(m_dFilletRadii[0] * m_dOrientations[0], crSurface1);
            m_pSurfaces[1] = new IwOffsetSurface(m_dFilletRadii[1] * m_dOrientations[1], crSurface2);
            m_pSurfaces[0].SetAllowExtension(bAllowExtension: true);
            m_pSurfaces[1].SetAllowExtension(bAllowExtension: true);
        }

        /// <summary>
        /// Four variables, a UV pair on each surface, matching the four intervals built in
        /// IwConstantRadiusAssistedFS.GuessPointOnPlaneSolve.
        /// </summary>
        public override int GetJacobianSize()
        {
            return 4;
        }

        public override void GetName(string pcMyName)
        {
            pcMyName = "IwConstantRadiusFS";
        }

        /// <summary>
        /// lIndex must be 0 or 1; any other value throws IndexOutOfRangeException.
        /// </summary>
        public double GetFilletRadius(int lIndex)
        {
            return m_dFilletRadii[lIndex];
        }

        public override IwFilletSolverType SolverType => IwFilletSolverType.ConstantRadius;

        /// <summary>
        /// Does nothing when rpSurface2 is already set. Otherwise it evaluates surface 1 at the
        /// guess UV stored at lSurface1Index and selects the offset surface opposite lRailIndex
        /// (rail 0 gives side 1, rail 1 gives side 0). It then appends that surface's bounds, flags
        /// and UV guess.
        /// </summary>
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Ported code")]
        public override void LoadInitialValues(int rlNumVariables, int lRailIndex, IwSurface crSurface1, int lSurface1Index, ref IwSurface rpSurface2, ref int rlSurface2Index, IList<IwExtent1d> rIntervals, List<bool> rPeriodicities, List<double> rGuessT)
        {
            if (rpSurface2 != null)
            {
                return;
            }
            IwVector3d rvPoint = default(IwVector3d);
            var iwVector2d = new IwVector2d(rGuessT[lSurface1Index], rGuessT[lSurface1Index + 1]);
            crSurface1.EvaluatePoint(iwVector2d, out rvPoint);
            int num = 1 - lRailIndex;
            rpSurface2 = m_pSurfaces[num];
            IwVector3d rvPoint2 = default(IwVector3d);
            using (var __checkout = ObjectPool.CheckoutList(16, out List<IwSolution> result, null))
            {
                bool flag = false;
                // This route is taken only when the opposite side has an edge use with a UV trim
                // curve. The edge-curve parameter nearest the surface-1 point is mapped through
                // the trim curve to a UV on the opposite face.
                if (m_pEdgeuses[num] != null && m_pEdgeuses[num].UVTrimCurve != null)
                {
                    IwCurve curve = m_pEdgeuses[num].Edge.Curve;
                    IwExtent1d iwExtent1d = m_pEdgeuses[num].Edge.Interval;
                    curve.GlobalPointSolve(iwExtent1d, IwSolverOperationType.Minimize, rvPoint, m_dApproximationTol, null, (IwVector3d[])null, IwSolutionRequestedType.Single, result);
                    if (result.Count != 1)
                    {
                        IwAssert.Fails();
                    }
                    IwSolution iwSolution = result[0];
                    double pStart = iwSolution.m_vStart[0];
                    // For a closed curve, the parameter is refined by DropPoint from the curve
                    // point along surface 1's inward vector. rdDistProp replaces the parameter
                    // only when DropPoint succeeds.
                    if (curve.IsClosed(iwExtent1d))
                    {
                        IwVector3d rvPoint3 = default(IwVector3d);
                        curve.EvaluatePoint(pStart, out rvPoint3);
                        IwVector3d riUnitNormal = default(IwVector3d);
                        crSurface1.ComputeInwardVector(iwVector2d, out riUnitNormal);
                        curve.DropPoint(iwExtent1d, rvPoint3, riUnitNormal, m_dApproximationTol, null, out var pbSolutionFound, out var rdDistProp, out var rdParamProp);
                        if (pbSolutionFound)
                        {
                            pStart = rdDistProp;
                        }
                    }
                    m_pEdgeuses[num].UVTrimCurve.EvaluatePoint(pStart, out rvPoint2);
                    flag = true;
                }
                IwSurface baseSurface = ((IwOffsetSurface)rpSurface2).BaseSurface;
                if (flag)
                {
                    IwVector3d rvPoint4 = default(IwVector3d);
                    IwVector3d rvPoint5 = default(IwVector3d);
                    Span<IwVector3d> span = stackalloc IwVector3d[4];
                    Span2d<IwVector3d> rvSrfPnts = new Span2d<IwVector3d>(span, 2, 2);
                    // Compares the [1,0] and [0,1] entries of the evaluation grid at the
                    // trim-curve UV. The guess is dropped when they lie within 5 degrees of
                    // parallel (for example 3 or 178 degrees), or when one's MaxDimension exceeds
                    // 10000 times the other's.
                    baseSurface.Evaluate(new IwVector2d(rvPoint2.x, rvPoint2.y), 1, 1, true, true, true, rvSrfPnts);
                    rvPoint4 = rvSrfPnts[1, 0];
                    rvPoint5 = rvSrfPnts[0, 1];
                    rvPoint4.AngleBetweenInRadians(in rvPoint5, out var pdRadians);
                    pdRadians = IwMath.RadiansToDegrees(pdRadians);
                    if (pdRadians < 5.0 || pdRadians > 175.0)
                    {
                        flag = false;
                    }
                    if (rvPoint4.MaxDimension > 10000.0 * rvPoint5.MaxDimension || rvPoint5.MaxDimension > 10000.0 * rvPoint4.MaxDimension)
                    {
                        flag = false;
                    }
                }
                if (!flag)
                {
                    // This is the fallback guess: the UV on the opposite offset surface nearest
                    // the surface-1 point, searched over its natural domain.
                    rpSurface2.GlobalPointSolve(rpSurface2.NaturalUVDomain, IwSolverOperationType.Minimize, rvPoint, 1E-20, null, IwSolutionRequestedType.Single, result);
                    if (result.Count != 1)
                    {
                        IwAssert.Fails();
                    }
                    IwSolution iwSolution2 = result[0];
                    rvPoint2.x = iwSolution2.m_vStart[0];
                    iwSolution2 = result[0];
                    rvPoint2.y = iwSolution2.m_vStart[1];
                }
                IwExtent2d naturalUVDomain = baseSurface.NaturalUVDomain;
                IwVector2d diagonalVector = naturalUVDomain.DiagonalVector;
                // The bounds widen the base surface's natural domain by m_dSurfaceExtensionFactor
                // times its diagonal on each side. For example, a [0,1] x [0,2] domain with a
                // factor of 0.1 becomes [-0.1,1.1] x [-0.2,2.2].
                diagonalVector = m_dSurfaceExtensionFactor * diagonalVector;
                rIntervals.Add(new IwExtent1d(naturalUVDomain.Min.x - diagonalVector.x, naturalUVDomain.Max.x + diagonalVector.x));
                rIntervals.Add(new IwExtent1d(naturalUVDomain.Min.y - diagonalVector.y, naturalUVDomain.Max.y + diagonalVector.y));
                rPeriodicities.Add(false);
                rPeriodicities.Add(false);
                // This is taken before the two appends, so it indexes the new u entry, with v
                // right after it.
                rlSurface2Index = rGuessT.Count;
                IwSolution riSolution = default(IwSolution);
                IwVector2d item = new IwVector2d(rvPoint2.x, rvPoint2.y);
                // A local solve from the current guess replaces that guess only when its solution
                // value is below the sum of the radii magnitudes, for example under 5 for radii 2
                // and -3. If the local solve fails, a global solve on the base surface supplies
                // the guess when it returns one solution.
                rpSurface2.LocalPointSolve(naturalUVDomain, IwSolverOperationType.Minimize, rvPoint, item, out var pbSolutionFound2, ref riSolution);
                if (pbSolutionFound2)
                {
                    if (riSolution.m_vStart.m_dSolutionValue < System.Math.Abs(m_dFilletRadii[0]) + System.Math.Abs(m_dFilletRadii[1]))
                    {
                        rvPoint2.x = riSolution.m_vStart[0];
                        rvPoint2.y = riSolution.m_vStart[1];
                    }
                }
                else
                {
                    baseSurface.GlobalPointSolve(baseSurface.NaturalUVDomain, IwSolverOperationType.Minimize, rvPoint, 1E-20, null, IwSolutionRequestedType.Single, result);
                    if (result.Count == 1)
                    {
                        IwSolution iwSolution3 = result[0];
                        rvPoint2.x = iwSolution3.m_vStart[0];
                        iwSolution3 = result[0];
                        rvPoint2.y = iwSolution3.m_vStart[1];
                    }
                }
                rGuessT.Add(rvPoint2.x);
                rGuessT.Add(rvPoint2.y);
            }
        }

        public override bool OffsetRadiiCanChange()
        {
            return false;
        }

        public override void SetupOffsetValues(IwTsectPnt rTsectPnt, out double pOffsetDist)
        {
            // Only the first radius is reported, even when the two radii differ. Each surface's
            // signed distance is reapplied, so any distance set earlier through SetOffsetDistance
            // is replaced.
            pOffsetDist = m_dFilletRadii[0];
            m_pSurfaces[0].SetOffsetDistance(m_dFilletRadii[0] * m_dOrientations[0]);
            m_pSurfaces[1].SetOffsetDistance(m_dFilletRadii[1] * m_dOrientations[1]);
        }

        public override bool SurfaceOffsetsCanChange()
        {
            return false;
        }
    }
}
