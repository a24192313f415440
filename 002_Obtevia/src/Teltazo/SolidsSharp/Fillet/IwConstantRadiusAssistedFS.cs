/*
 * Runs a bounded local solve for a UV pair on each of two surfaces and writes any result into an
 * IwTsectPnt. The solve uses an IwGuessSphereSolveENFO engine built from a plane's normal and
 * constant term. If the first attempt finds nothing, it retries once with plane adjustment
 * switched on. Radii, orientations and offset surfaces all come from the IwConstantRadiusFS base.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Obtevia;

namespace Teltazo.SolidsSharp.Fillet
{
    public class IwConstantRadiusAssistedFS : IwConstantRadiusFS
    {
        /// <summary>
        /// dFilletRadius2 is passed to the base as its optional second radius, so radii 2 and 3
        /// give offset distances of 2 and 3 times each side's orientation sign.
        /// </summary>
        public IwConstantRadiusAssistedFS(double dApproximationTol, double dAngleTolerance, double dTangencyTolerance, double dFilletRadius1, double dFilletRadius2, Brep.IwEdgeuse pEdgeuse)
            : base(dApproximationTol, dAngleTolerance, dTangencyTolerance, dFilletRadius1, pEdgeuse, dFilletRadius2)
        {
        }

        public override IwFilletSolverType SolverType => IwFilletSolverType.ConstRadiusAssisted;

        /// <summary>
        /// rbFoundSolution tells the caller whether a solution was found; only then are
        /// rTsectPnt's contents written.
        /// </summary>
        public void GuessPointOnPlaneSolve(IwVector3d crPlaneOrig, IwVector3d crPlaneNormal, IwExtent2d crUVDomain1, IwExtent2d crUVDomain2, IwVector2d rUV1, IwVector2d rUV2, out bool rbFoundSolution, IwTsectPnt rTsectPnt)
        {
            // The variables are laid out as u1, v1, u2, v2. Each variable gets one bound, taken
            // from the matching axis of its surface's UV domain, and one non-periodic flag. The
            // starting values come from rUV1 and rUV2.
            using (var __checkout = ObjectPool.CheckoutList(GetJacobianSize(), out List<IwExtent1d> result))
            {
                result.Add(new IwExtent1d(crUVDomain1.Min.x, crUVDomain1.Max.x));
                result.Add(new IwExtent1d(crUVDomain1.Min.y, crUVDomain1.Max.y));
                result.Add(new IwExtent1d(crUVDomain2.Min.x, crUVDomain2.Max.x));
                result.Add(new IwExtent1d(crUVDomain2.Min.y, crUVDomain2.Max.y));
                using (var __checkout2 = ObjectPool.CheckoutList(16, out List<bool> result2))
                {
                    result2.Add(false);
                    result2.Add(false);
                    result2.Add(false);
                    result2.Add(false);
                    using (var __checkout3 = ObjectPool.CheckoutList(16, out List<double> result3))
                    {
                        result3.Add(rUV1.x);
                        result3.Add(rUV1.y);
                        result3.Add(rUV2.x);
                        result3.Add(rUV2.y);
                        _ = m_pSurfaces[0];
                        _ = m_pSurfaces[1];
                        int num = 0;
                        int num2 = 2;
                        using (var __checkout4 = ObjectPool.CheckoutList(16, out List<double> result4))
                        {
                            // This is the plane's constant term: an origin of (1,2,3) with a
                            // normal of (0,0,1) gives -3.
                            double num3 = 0.0 - crPlaneOrig.Dot(in crPlaneNormal);
                            IwGuessSphereSolveENFO engine = new IwGuessSphereSolveENFO(crPlaneNormal, num3, this);
                            IwLocalSolveNd iwLocalSolveNd = new IwLocalSolveNd(engine, result, result2);
                            iwLocalSolveNd.SetDesiredAccuracy(1E-20);
                            // The solve asks for 1e-20 accuracy and allows at most 8 total
                            // boundary hits and 30 iterations; m_dApproximationTol is the
                            // tolerance handed to SolveIt.
                            iwLocalSolveNd.SetBoundaryHandler(IwBoundaryHandlerType.TotalBoundaryHits, 8);
                            iwLocalSolveNd.SetMaximumItterations(30);
                            iwLocalSolveNd.SolveIt(result3, m_dApproximationTol, out rbFoundSolution, result4);
                            if (!rbFoundSolution)
                            {
                                // The retry keeps the same engine, bounds and starting list, and
                                // only its result decides rbFoundSolution.
                                engine.SetPlaneAdjusts(true);
                                iwLocalSolveNd.SolveIt(result3, m_dApproximationTol, out rbFoundSolution, result4);
                            }
                            if (rbFoundSolution)
                            {
                                // num and num2 are the offsets of the two UV pairs in the result.
                                // A result of [u1, v1, u2, v2, x] puts UV (u1, v1) into entry
                                // [0,0], (u2, v2) into [1,0], and x into m_adUserDoubles[0].
                                rTsectPnt.m_vUVCurvePV[0, 0].x = result4[num];
                                rTsectPnt.m_vUVCurvePV[0, 0].y = result4[num + 1];
                                rTsectPnt.m_vUVCurvePV[1, 0].x = result4[num2];
                                rTsectPnt.m_vUVCurvePV[1, 0].y = result4[num2 + 1];
                                for (int i = 4; i < result4.Count; i++)
                                {
                                    rTsectPnt.m_adUserDoubles[i - 4] = result4[i];
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
