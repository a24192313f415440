/*
 * Sets up a constant-distance fillet between two faces by offsetting each face's surface by a
 * signed distance and solving for the point pair where the offsets meet. Either constructor fixes
 * a sign per side in m_dOrientations and builds the two IwOffsetSurface objects in m_pSurfaces.
 * The edgeuse constructor derives the signs from vectors evaluated at the edge midpoint, and the
 * surface constructor takes them from two flags. LoadInitialValues appends the solver's variable
 * ranges, periodicity flags and starting guesses, and resets both offsets to the starting
 * distance. During solving, SetupOffsetValues reads the current distance from an intersection
 * point and reapplies it to both offsets with the same signs.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using Obtevia.Utils;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
    public partial class IwConstantDistanceFS : IwFilletSolver
    {
        
        /// <summary>
        /// Nominal distance as passed to a constructor; LoadInitialValues also uses it to bound the
        /// distance variable's range and to test the refined UV guess.
        /// </summary>
        private double m_dDistance;
        // constructor
        public IwConstantDistanceFS(double dApproximationTol, double dAngleTolerance, double dTangencyTolerance, double dDistance, IwEdgeuse pEdgeuse) : base(dApproximationTol, dAngleTolerance, dTangencyTolerance)
        {
            this.m_dDistance = dDistance;
            IwAssert.IsTrue(pEdgeuse != null);

            // Slot 0 holds the given edgeuse and slot 1 its radial partner, so both sides refer to
            // the same edge.
            m_pEdgeuses[0] = pEdgeuse;
            m_pEdgeuses[1] = pEdgeuse.Radial;


            IwVector3d v10, v11, v12, v20, v21, v22, dmv;

            dmv = new IwVector3d();
            v10 = new IwVector3d();
            v11 = new IwVector3d();
            v12 = new IwVector3d();
            v20 = new IwVector3d();
            v21 = new IwVector3d();
            v22 = new IwVector3d();

            IwEdge pEdge1 = m_pEdgeuses[0].Edge;
            // Both uses are evaluated at the same parameter, the midpoint of the first edge's
            // interval; dmv receives an output from both calls that is never read afterwards.
            m_pEdgeuses[0].EvaluateBinormal(pEdge1.Interval.Evaluate(0.5), false, out v10, out v12, out dmv, out v20);
            m_pEdgeuses[1].EvaluateBinormal(pEdge1.Interval.Evaluate(0.5), false, out v11, out v21, out dmv, out v22);

            // The third output vector of a use is negated when its face use has opposite
            // orientation, so the sign tests below take the face use orientation into account.
            if (m_pEdgeuses[0].Loopuse.Faceuse.Orientation == IwOrientationType.OppositeOrientation)
            {
                v20 = -v20;
            }
            if (m_pEdgeuses[1].Loopuse.Faceuse.Orientation == IwOrientationType.OppositeOrientation)
            {
                v22 = -v22;
            }

            m_dOrientations[0] = 1.0;
            m_dOrientations[1] = 1.0;

            // Side 0's sign compares v21 of the radial use with v20 of this use. If |dot| is below
            // TangencyTolerance, both edgeuses are cleared and the constructor returns before any
            // offset surface is built. A negative dot makes side 0 offset the other way.
            double dot = v21.Dot(v20);
            if (Math.Abs(dot) < TangencyTolerance)
            {
                this.m_pEdgeuses[0] = null;
                this.m_pEdgeuses[1] = null;
                IwAssert.Message("Possible Problem");
                return;
            }
            else if (dot < 0.0)
            {
                m_dOrientations[0] = -1.0;
            }

            // Side 1 is decided the same way, from v12 of this use and v22 of the radial use.
            dot = v12.Dot(v22);
            if (Math.Abs(dot) < TangencyTolerance)
            {
                this.m_pEdgeuses[0] = null;
                this.m_pEdgeuses[1] = null;
                IwAssert.Message("Possible Problem");
                return;
            }
            else if (dot < 0.0)
            {
                m_dOrientations[1] = -1.0;
            }

            IwSurface pIwSurface0 = this.m_pEdgeuses[0].Loopuse.Faceuse.Face.Surface;
            IwSurface pIwSurface1 = this.m_pEdgeuses[1].Loopuse.Faceuse.Face.Surface;

            // The offsets use the distance times sqrt(2)/2, the same starting value
            // LoadInitialValues sets later. For m_dDistance = 2, each surface is offset by about
            // 1.4142, negated on a side whose sign is -1.
            double distance = m_dDistance * IwMath.Sqrt(2.0) / 2.0;

            this.m_pSurfaces[0] = new IwOffsetSurface(distance * m_dOrientations[0], pIwSurface0);
            this.m_pSurfaces[1] = new IwOffsetSurface(distance * m_dOrientations[1], pIwSurface1);

            // Both offsets are marked extendable; LoadInitialValues gives the solver UV intervals
            // that reach past the base surface's natural domain.
            m_pSurfaces[0].SetAllowExtension(true);
            m_pSurfaces[1].SetAllowExtension(true);
        }
        /// <summary>
        /// Builds the offsets directly from two surfaces, where a false flag gives that side the
        /// sign -1. Unlike the edgeuse constructor, the offsets here use dDistance unscaled, and
        /// this constructor sets no edgeuses.
        /// </summary>
        public IwConstantDistanceFS(double dApproximationTol, double dAngleTolerance, double dTangencyTolerance, double dDistance, IwSurface crSurface1, IwSurface crSurface2, bool bOrientationSurface1, bool bOrientationSurface2) : base(dApproximationTol, dAngleTolerance, dTangencyTolerance)
        {
            this.m_dDistance = dDistance;

            m_dOrientations[0] = 1.0;
            if (bOrientationSurface1 == false)
            {
                m_dOrientations[0] = -1.0;
            }

            m_dOrientations[1] = 1.0;
            if (bOrientationSurface2 == false)
            {
                m_dOrientations[1] = -1.0;
            }

            this.m_pSurfaces[0] = new IwOffsetSurface(dDistance * m_dOrientations[0], crSurface1);
            this.m_pSurfaces[1] = new IwOffsetSurface(dDistance * m_dOrientations[1], crSurface2);

            m_pSurfaces[0].SetAllowExtension(true);
            m_pSurfaces[1].SetAllowExtension(true);
        }
        // query
        public override bool CanMakeAnalyticFlag
        {
            get { return true; }
        }

        public double Distance
        {
            get{ return m_dDistance; }
        }

        /// <summary>
        /// Matches two UV pairs plus the one distance value that LoadInitialValues appends last.
        /// </summary>
        public override int GetJacobianSize()
        {
            return 3 + 2;
        }

        public override void GetName(string pcMyName)
        {
            pcMyName = "IwConstantDistanceFS";
        }

        public override IwFilletSolverType SolverType
        {
            get { return IwFilletSolverType.ConstantDistance; }
        }

        /// <summary>
        /// Appends to rIntervals, rPeriodicities and rGuessT in step, so index i of each describes
        /// the same variable. Surface 1's UV guess must already sit at rGuessT[lSurface1Index] and
        /// the index after it. When rpSurface2 is null, the opposite offset surface is chosen, a UV
        /// guess on it is found, two UV variables are added, and rlSurface2Index is set to their
        /// position. In every case one distance variable is appended last.
        /// </summary>
        public override void LoadInitialValues(int rlNumVariables, int lRailIndex, IwSurface crSurface1,
                                      int lSurface1Index, ref IwSurface rpSurface2, ref int rlSurface2Index,
                                      IList<IwExtent1d> rIntervals, List<bool> rPeriodicities,
                                      List<double> rGuessT)
        {
            double offset_dist;

            if (rpSurface2 == null)
            {
                // create a point on the filleted face
                IwVector3d point = new IwVector3d();
                IwVector2d vGuessUV = new IwVector2d(rGuessT[lSurface1Index], rGuessT[lSurface1Index + 1]);
                // The 3D point of surface 1 at the guess is the target whose nearest point on the
                // other side is sought.
                crSurface1.EvaluatePoint(vGuessUV, out point);
                // find a point on the other side by intersecting with the basis curve edge
                IwVector3d uvOnsurface2 = new IwVector3d();
                // Rails are indexed 0 and 1, so this picks the other one: rail 0 gives 1, and rail
                // 1 gives 0.
                int lRailIndexOther = 1 - lRailIndex;
                rpSurface2 = m_pSurfaces[lRailIndexOther];

                // The using declaration hands the pooled list back when this block ends.
                using var _ = Obtevia.ObjectPool.CheckoutList<IwSolution>(16, out var solutions);

                IwSurface pBaseSurface2 = ((IwOffsetSurface)rpSurface2).BaseSurface;

                bool worked = false;

                // try to use the edge curve as a guide
                if (m_pEdgeuses[lRailIndexOther] != null && m_pEdgeuses[lRailIndexOther].UVTrimCurve != null)
                {
                    IwCurve pCurve3d = m_pEdgeuses[lRailIndexOther].Edge.Curve;
                    IwExtent1d r3dInterval = m_pEdgeuses[lRailIndexOther].Edge.Interval;

                    pCurve3d.GlobalPointSolve(r3dInterval, IwSolverOperationType.Minimize,
                                                   point, m_dApproximationTol,
                                                   null, null,
                                                   IwSolutionRequestedType.Single, solutions);
                    if (solutions.Count != 1)
                    {
                        IwAssert.Fails();
                    }

                    IwSolution pSolution;
                    // t is the parameter of the closest point on the edge curve to the target
                    // point.
                    double t = solutions[0].m_vStart[0];
                    // On a closed edge, t is recomputed by dropping the curve point along surface
                    // 1's inward vector at the guess, and the new value is kept only if the drop
                    // reports success.
                    if (pCurve3d.IsClosed(r3dInterval))
                    {
                        IwVector3d ptOnCurve = new IwVector3d();
                        // projecting from off the surface off closed curve is always a problem
                        pCurve3d.EvaluatePoint(t, out ptOnCurve);
                        IwVector3d vUnitVectorInsideSurface = new IwVector3d();
                        crSurface1.ComputeInwardVector(vGuessUV, out vUnitVectorInsideSurface);
                        pCurve3d.DropPoint(r3dInterval, ptOnCurve, vUnitVectorInsideSurface, this.m_dApproximationTol, null, 
                                           out bool does_drop, out double t_mate, out double adcktemp3);
                        if (does_drop == true)
                        {
                            t = t_mate;
                        }
                    }

                    m_pEdgeuses[lRailIndexOther].UVTrimCurve.EvaluatePoint(t, out uvOnsurface2);

                    pSolution = new IwSolution();
                    IwVector2d guessUV = new IwVector2d(uvOnsurface2.x, uvOnsurface2.y);
                    // Local minimization starting from the trim-curve UV. Its answer replaces the
                    // guess only when it converged and its reported value is under twice
                    // m_dDistance, for example below 4 for a distance of 2. worked is set even
                    // when the refinement is rejected.
                    rpSurface2.LocalPointSolve(rpSurface2.NaturalUVDomain, IwSolverOperationType.Minimize,
                                              point, guessUV, out var converged_flag, ref pSolution);

                    if (converged_flag && pSolution.m_vStart.m_dSolutionValue < 2.0 * m_dDistance)
                    {
                        uvOnsurface2.x = pSolution.m_vStart[0];
                        uvOnsurface2.y = pSolution.m_vStart[1];
                    }
                    worked = true;
                }

                if (worked)
                {
                    // make sure the base surface's uv derivatives are not degenerate
                    IwVector3d dP_dU = new IwVector3d();
                    IwVector3d dP_dV = new IwVector3d();
                    unsafe
                    {
                        // Four slots viewed as a 2x2 grid; [1,0] holds the u derivative and [0,1]
                        // the v derivative, as read below.
                        Span<IwVector3d> aPAndDeriv = stackalloc IwVector3d[4];                        
                        Span2d<IwVector3d> pSpan = new(aPAndDeriv, 2, 2);
                        IwVector2d guessUV = new IwVector2d(uvOnsurface2.x, uvOnsurface2.y);
                        pBaseSurface2.Evaluate(guessUV, 1, 1, true, true, true,
                                            pSpan);
                        dP_dU = pSpan[1, 0];
                        dP_dV = pSpan[0, 1];
                    }

                    // The angle between the two partial derivatives is converted to degrees;
                    // outside 30 to 150 the trim-curve guess is discarded.
                    dP_dU.AngleBetweenInRadians(dP_dV, out var vAngle);
                    vAngle = IwMath.RadiansToDegrees(vAngle);

                    if (vAngle < 30.0 || vAngle > 150.0)
                    {
                        worked = false;
                    }

                    // The guess is also discarded when one derivative's largest component exceeds
                    // 10000 times the other's, for example 2e4 against 1.
                    if (dP_dU.MaxDimension > 10000.0 * dP_dV.MaxDimension ||
                        dP_dV.MaxDimension > 10000.0 * dP_dU.MaxDimension)
                    {
                        worked = false;
                    }
                }

                // This fallback runs when there is no trim curve or the derivative checks failed,
                // and it searches the offset surface's whole natural domain.
                if (worked == false)
                {
                    // use any solve by dropping to surface
                    rpSurface2.GlobalPointSolve(rpSurface2.NaturalUVDomain, IwSolverOperationType.Minimize,
                                               point, 1.0e-20,
                                               null, IwSolutionRequestedType.Single, solutions);
                    if (solutions.Count != 1)
                    {
                        IwAssert.Fails();
                    }

                    IwSolution pSolution = solutions[0];
                    uvOnsurface2.x = pSolution.m_vStart[0];
                    pSolution = solutions[0];
                    uvOnsurface2.y = pSolution.m_vStart[1];
                }

                // The UV ranges come from the base surface domain, widened at both ends by
                // m_dSurfaceExtensionFactor times its diagonal. With a diagonal of (1, 2) and a
                // factor of 0.1, u gains 0.1 and v gains 0.2 on each side. Both ranges are marked
                // non-periodic.
                IwExtent2d cvDom = m_pSurfaces[lRailIndexOther].BaseSurface.NaturalUVDomain;
                IwVector2d vExtend = cvDom.DiagonalVector;
                vExtend = m_dSurfaceExtensionFactor * vExtend;

                rIntervals.Add(new IwExtent1d(cvDom.Min.x - vExtend.x, cvDom.Max.x + vExtend.x, false));
                rIntervals.Add(new IwExtent1d(cvDom.Min.y - vExtend.y, cvDom.Max.y + vExtend.y, false));
                rPeriodicities.Add(false);
                rPeriodicities.Add(false);

                // The index where surface 2's UV starts is recorded before its two values are
                // appended.
                rlSurface2Index = rGuessT.Count;

                rGuessT.Add(uvOnsurface2.x);
                rGuessT.Add(uvOnsurface2.y);
            }
            // The distance variable ranges from 0 to ten times m_dDistance, and its guess is
            // m_dDistance times sqrt(2)/2. Both offsets are reset to that guess with their signs,
            // as in the edgeuse constructor.
            rIntervals.Add(new IwExtent1d(0.0, m_dDistance * 10.0, false));
            rPeriodicities.Add(false);

            offset_dist = this.m_dDistance * IwMath.Sqrt(2.0) / 2.0;
            m_pSurfaces[0].SetOffsetDistance(offset_dist * this.m_dOrientations[0]);
            m_pSurfaces[1].SetOffsetDistance(offset_dist * this.m_dOrientations[1]);

            rGuessT.Add(offset_dist);
        }
        
        
        /// <summary>
        /// The first user double of the point holds the current distance. That value is returned
        /// and applied to both offsets, negated on a side whose sign is -1.
        /// </summary>
        public override void SetupOffsetValues(IwTsectPnt rTsectPnt, out double pOffsetDist)
        {
            double dist = rTsectPnt.m_adUserDoubles[0];
            pOffsetDist = dist;
            m_pSurfaces[0].SetOffsetDistance(dist * m_dOrientations[0]);
            m_pSurfaces[1].SetOffsetDistance(dist * m_dOrientations[1]);
        }
    }
}
