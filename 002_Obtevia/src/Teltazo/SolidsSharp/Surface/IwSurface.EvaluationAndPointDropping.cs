using System;
using System.Collections.Generic;

using Obtevia;
using Obtevia.Utils;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Brep;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// <para>Base class representing a type of surface.</para>
    /// </summary>
    public abstract partial class IwSurface : IwAObject
    {
        /// <summary>
        /// <para>Evaluates the surface at the point specified.</para>
        /// </summary>
        /// <param name="crUV">
        /// <para>The U/V coordinates at which to evaluate surface.</para>
        /// </param>
        /// <param name="rPoint">
        /// <para>Evaluated point.</para>
        /// </param>
        abstract public void EvaluatePoint(IwVector2d crUV, out IwVector3d rPoint);

        /// <summary>
        /// <para>Returns the knots of a surface.</para>
        /// </summary>
        /// <param name="eSurfParam">
        /// <para>The parameter direction for which to obtain the knots:
        /// <list type="bullet">
        /// <item>
        /// <description><para><b>IwSrfParamType.UDirection</b> - U parameter direction.</para></description></item>
        /// <item>
        /// <description><para><b>IwSrfParamType.VDirection</b> - V parameter direction.</para></description>
        /// </item>
        /// </list>
        /// </para>
        /// </param>
        /// <param name="rKnots">
        /// <para>Knots in the U or V direction.</para>
        /// </param>
        /// <param name="pKnotMultiplicities">
        /// <para>Optional multiplicities associated with the knots.</para>
        /// <para>To obtain the number of U/V interior knots call <see cref="IwBSplineSurface.GetNumKnots" />.</para>
        /// </param>
        /// <remarks>
        /// <para>For example, a piecewise Bezier surface with a U direction degree of 3 would contain the following knots: 
        /// $[0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 3, 3]$ (for illustration purposes, view the numbers as double-precision values), and the multiplicities associated with the 
        /// knots would be $[4, 2, 2, 4]$.</para>
        /// </remarks>
        public abstract void GetKnots(IwSrfParamType eSurfParam, List<double> rKnots, List<int> pKnotMultiplicities);

        /// <summary>
        /// <para>Converts a 3D curve (not lying on the surface) into UV curves that lie on the surface.</para>
        /// </summary>
        /// <param name="crUVDomain">
        /// <para>UV domain for converting the curve.</para>
        /// </param>
        /// <param name="cr3dCurve">
        /// <para>The curve to convert.</para>
        /// </param>
        /// <param name="crInterval">
        /// <para>Interval on <paramref name="cr3dCurve"/> to convert. <paramref name="cr3dCurve" />'s natural parameter range is split according to the 
        /// piecewise polynomial segment(s) that the interval overlaps.</para>
        /// </param>
        /// <param name="dApproximationTolerance">
        /// <para>Max allowed deviation tolerance for approximation, zero indicates no limit to subdivision.  Use <paramref name="rdMaxDistToSurf" /> to verify 
        /// if an adequate approximation was achieved.
        /// </para>
        /// </param>
        /// <param name="rdMaxDistToSurf">
        /// <para>Maximum distance from <paramref name="cr3dCurve"/> to the resulting UV curve.</para>
        /// </param>
        /// <param name="rdTheoreticalDeviation">
        /// <para>Theoretical deviation from the dropping algorithm. This value is often much larger than <paramref name="rdMaxDistToSurf" />.</para>
        /// </param>
        /// <param name="rpUVCurves">
        /// <para>Output array containing \ref IwCurve "2D curves" that represent the UV curves on the surface.</para>
        /// </param>
        /// <param name="bKeepIfOnSurface">
        /// <para>Determines if each resulting UV curve is checked against <paramref name="cr3dCurve" />.  By passing in true, 
        /// UV curves that deviate from <paramref name="cr3dCurve" /> by more than ten times <paramref name="dApproximationTolerance" /> are rejected.
        /// </para>
        /// </param>
        /// <param name="bOptCurveIsOnSurface">
        /// <para>Warns IwSurfaceDropCurve to skip some adding of curves that won't be needed.  This saves time but can also be wrong.</para>
        /// </param>
        public void DropAndTrimCurve(in IwExtent2d crUVDomain, IwCurve cr3dCurve, in IwExtent1d crInterval, double dApproximationTolerance, out double rdMaxDistToSurf, out double rdTheoreticalDeviation,
                List<IwCurve> rpUVCurves, bool bKeepIfOnSurface, bool bOptCurveIsOnSurface)
        {
            // Both outputs are cleared and zeroed first, so a trace that yields no curves returns
            // an empty list with zero deviations.
            rpUVCurves.Clear();
            rdTheoreticalDeviation = 0.0;
            rdMaxDistToSurf = 0.0;
            // The drop is bounded by the given UV domain and curve interval; the on-surface hint
            // must be set before tracing because it changes which curves the trace adds.
            IwSurfaceDropCurve drop_curve = new IwSurfaceDropCurve(this, crUVDomain, cr3dCurve, crInterval);
            drop_curve.SetCurveIsOnSurface(bOptCurveIsOnSurface);
            List<IwCurve> uv_curves = new List<IwCurve>();
            List<double> deviations = new List<double>();
            // The 20 degree angle limit is fixed here; only the distance tolerance comes from the
            // caller.
            drop_curve.DoTrace(dApproximationTolerance, IwMath.DegreesToRadians(20.0),null, uv_curves, deviations);
            // The deviations list is read by the same index as uv_curves, so the trace must fill
            // both in step.
            for (int i = 0; i < uv_curves.Count; i++)
            {
                IwCurve uv_curve = uv_curves[i];
                IwExtent1d  uvInterval = uv_curve.NaturalInterval;
                double dMaxError;
                // The error is measured over each UV curve's own natural interval, with the UV
                // curve lifted onto this surface for the comparison.
                cr3dCurve.CurveMaxDistanceBetween(uvInterval, new IwCrvOnSurf(uv_curve, this), uvInterval.Min, uvInterval.Max, 0, null, out dMaxError);
                // With the keep flag off every traced curve is kept; with it on, a curve is
                // dropped only when its error exceeds ten times the tolerance, so with a zero
                // tolerance any positive error rejects the curve.
                if ((!bKeepIfOnSurface) || !(dMaxError > dApproximationTolerance * 10.0)) // 10 times is arbitrary - reject if more than 10 times error might be acceptable
                {
                    // Both reported maxima cover only the curves that were kept, not the rejected
                    // ones.
                    rdMaxDistToSurf = Math.Max(dMaxError, rdMaxDistToSurf);
                    rdTheoreticalDeviation = Math.Max(rdTheoreticalDeviation, deviations[i]);
                    rpUVCurves.Add(uv_curve);
                }
            }

        }

        /// <summary>
        /// <para>Converts a 3D curve (not lying on the surface) into UV curves that lie on the surface.</para>
        /// </summary>
        public void DropAndTrimCurve(in IwExtent2d crUVDomain, IwCurve cr3dCurve, in IwExtent1d crInterval, double dApproximationTolerance, out double rdMaxDistToSurf, out double rdTheoreticalDeviation,
                List<IwCurve> rpUVCurves) => DropAndTrimCurve(in crUVDomain, cr3dCurve, in crInterval, dApproximationTolerance, out  rdMaxDistToSurf, out  rdTheoreticalDeviation, rpUVCurves, false, false);

        // Especially in Revolve Surfaces, we need to force non-periodic, Bezier surfaces 
        // to use the "real" min and max values.  This method takes a UV point, and 
        // "snaps" it to an extreme when it is close.
        private static void my_FixBoundaryUVPoint(IwExtent2d crUVDomain, ref IwVector3d crPoint)
        {
            // Snap window is 1e-4 of the domain size in each direction; for a U range of 0 to 10
            // that is 0.001, so u = 9.9995 becomes exactly 10.
            double tol_fac = 1.0e-4;
            IwVector2d du_du_dv = crUVDomain.DiagonalVector;
            double delta_u = du_du_dv.x * tol_fac;
            double delta_v = du_du_dv.y * tol_fac;
            IwVector2d uv1 = crUVDomain.Min;
            IwVector2d uv2 = crUVDomain.Max;
            // The max checks run after the min checks, so on a domain narrow enough for both
            // windows to hold a coordinate, the max value wins.
            if (Math.Abs(crPoint.x - uv1.x) < delta_u) crPoint.x = uv1.x;
            if (Math.Abs(crPoint.y - uv1.y) < delta_v) crPoint.y = uv1.y;
            if (Math.Abs(crPoint.x - uv2.x) < delta_u) crPoint.x = uv2.x;
            if (Math.Abs(crPoint.y - uv2.y) < delta_v) crPoint.y = uv2.y;
        }

        /// <summary>
        /// <para>Returns the closest U/V parameters for the given <paramref name="pointToDrop"/>.</para>
        /// </summary>
        /// <returns>
        /// <para>The closest U/V parameter pair for the <paramref name="pointToDrop"/> or <see langword="null" /> if the drop was not found within the specified tolerance.</para>
        /// </returns>
        public IwVector2d? DropPoint(IwVector3d pointToDrop, double? distanceTol = null)
        {
            // Null means the global solve found no solution; a found point is returned no matter
            // how far it lies from the surface.
            return DropPoint(pointToDrop, out var parameterSpacePoint, distanceTol)
                ? parameterSpacePoint
                : (IwVector2d?)null;
        }

        /// <summary>
        /// <para>Returns the closest U/V parameters for the given <paramref name="pointToDrop"/>.</para>
        /// </summary>
        /// <param name="distanceTol">
        /// <para>Tolerance for computations. If this value is unspecified, distanceTol = 1.0e-6.</para>
        /// </param>
        /// <param name="parameterSpacePoint">
        /// <para>The closest U/V parameter pair for the <paramref name="pointToDrop"/>.</para>
        /// </param>
        /// <returns>
        /// <para>True, if the drop was found within the specified tolerance, false otherwise.</para>
        /// </returns>
        public bool DropPoint(IwVector3d pointToDrop, out IwVector2d parameterSpacePoint, double? distanceTol = null)
        {
            return DropPoint(pointToDrop, out parameterSpacePoint, out _, distanceTol);
        }

        /// <summary>
        /// <para>Returns the closest U/V parameters for the given <paramref name="pointToDrop"/>.</para>
        /// </summary>
        /// <param name="distanceTol">
        /// <para>Tolerance for computations. If this value is unspecified, distanceTol = 1.0e-6.</para>
        /// </param>
        /// <param name="parameterSpacePoint">
        /// <para>The closest U/V parameter pair for the <paramref name="pointToDrop"/>.</para>
        /// </param>
        /// <param name="distanceToSurface">
        /// <para>The distance between the drop on the surface and the original 3d point.</para>
        /// </param>
        /// <returns>
        /// <para>True, if the drop was found within the specified tolerance, false otherwise.</para>
        /// </returns>
        public bool DropPoint(IwVector3d pointToDrop, out IwVector2d parameterSpacePoint, out double distanceToSurface, double? distanceTol = null)
        {
            // A null tolerance falls back to 1.0e-6.
            var tol = (distanceTol is {} val) 
                      ? val
                      : 1.0e-6;
            // The pooled solution list is handed back when the using block ends, so no solution
            // may be kept past it.
            using (ObjectPool.CheckoutList<IwSolution>(4, out var solutions))
            {
                // The search covers the whole natural domain and asks for a single minimum
                // distance solution.
                GlobalPointSolve(NaturalUVDomain, IwSolverOperationType.Minimize, pointToDrop, tol, null, IwSolutionRequestedType.Single, solutions);

                // With no solution the outputs are a zero vector and a zero distance, so callers
                // must check the return value before using them.
                if (solutions.Count == 0)
                {
                    parameterSpacePoint = new IwVector2d();
                    distanceToSurface = 0.0;
                    return false;
                }

                // Only the first solution is read; the solver was asked for one.
                var solutionPnt = solutions[0];
                parameterSpacePoint.x = solutionPnt.m_vStart[0];
                parameterSpacePoint.y = solutionPnt.m_vStart[1];
                distanceToSurface = solutionPnt.m_vStart.m_dSolutionValue;
                return true;
            }
        }

        /// <summary>
        /// <para>Drop a point onto a surface in the neighbourhood of guessUV, using a local method.</para>
        /// </summary>
        ///<remarks>
        ///<para>More efficient but less robust than DropPoint.</para>
        ///</remarks>
        public IwVector2d DropPointLocally(IwVector3d pointToDrop, IwVector2d guessUV, out double distanceToSurface)
        {
            // This will test the guess and return it, if it happens to be close enough...
            EvaluatePoint(guessUV, out var guessPoint);
            // The guess itself is the fallback answer, so the result is never farther from the
            // point than the guess.
            var distanceToBeat = guessPoint.DistanceBetween(in pointToDrop);

            IwSolution nearestSolution = new IwSolution();
            // The local solve starts from the guess and can converge to a nearby minimum that is
            // worse than the guess itself.
            LocalPointSolve(NaturalUVDomain, IwSolverOperationType.Minimize, pointToDrop, guessUV, out var success, ref nearestSolution);
            // The solver result replaces the guess only when it succeeded and is strictly closer;
            // a tie keeps the guess.
            if ((success) && (nearestSolution.m_vStart.m_dSolutionValue < distanceToBeat))
            {
                var resultUV = new IwVector2d(nearestSolution.m_vStart[0], nearestSolution.m_vStart[1]);
                distanceToSurface = nearestSolution.m_vStart.m_dSolutionValue;
                return resultUV;
            }
            else
            {
                distanceToSurface = distanceToBeat;
                return guessUV;
            }
        }

        /// <summary>
        /// <para>Drops a sequence of vectors down a surface.</para>
        /// </summary>
        /// <param name="crUV">
        /// <para>The U/V coordinates of the surface from which to return the associated vectors.</para>
        /// </param>
        /// <param name="bUFromLeft">
        /// <para>
        /// The U value is approaching from the left (<see langword="true" />) or right (<see langword="false" />).
        /// </para>
        /// </param>
        /// <param name="bVFromLeft">
        /// <para>
        /// The V value is approaching from the bottom (<see langword="true" />) or top (<see langword="false" />).
        /// </para>
        /// </param>
        /// <param name="lNumVectorsToDrop">
        /// <para>
        /// Number of vectors to drop.
        /// </para>
        /// </param>
        /// <param name="caVectorsToDrop">
        /// <para>
        /// The vectors to drop.
        /// </para>
        /// </param>
        /// <param name="aResultingUVVectors">
        /// <para>
        /// The returned U/V vectors corresponding to the 3D vectors. 
        /// The array specified must be dimensioned at least to <paramref name="lNumVectorsToDrop"/>.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// <see cref="IwStatus.BAD_RESULT"/> - Unable to succesfully complete the operation. <br/>
        /// <see cref="IwStatus.NON_LINEAR"/> - Vectors are not pure, and drop into non-linear U/V combinations. Error can be restricted by increasing differential resolution.<br/>
        /// <see cref="IwStatus.BAD_DERIVATIVE"/> - Bad partial derivatives on the surface - either no 1st partials, or surface is not evaluatable.
        /// </para>
        /// </returns>
        public virtual IwStatus DropVectors(IwVector2d crUV, bool bUFromLeft, bool bVFromLeft, int lNumVectorsToDrop, Span<IwVector3d> caVectorsToDrop, Span<IwVector2d> aResultingUVVectors)
        {
            // Only the two first partials are used; the evaluated point is thrown away.
            IwVector3d _ = new IwVector3d();
            IwVector3d Sdu = new IwVector3d();
            IwVector3d Sdv = new IwVector3d();
            // The side flags pick one-sided derivatives, which matter at knots and seams where the
            // partials differ on either side.
            Evaluate1stDerivatives(crUV, bUFromLeft, bVFromLeft,
                out _, out Sdu, out Sdv);
            return iwsurf_DropVectors(Sdu, Sdv, lNumVectorsToDrop, caVectorsToDrop, aResultingUVVectors);
        }

        /// <summary>
        /// <para>Evaluates the surface at the point specified along with its 1st partials.</para>
        /// </summary>
        /// <param name="crUV">
        /// <para>The U/V coordinates of the surface from which to return the associated vectors.</para>
        /// </param>
        /// <param name="bUFromLeft">
        /// <para>
        /// The U value is approaching from the left (<see langword="true" />) or right (<see langword="false" />).
        /// </para>
        /// </param>
        /// <param name="bVFromLeft">
        /// <para>
        /// The V value is approaching from the bottom (<see langword="true" />) or top (<see langword="false" />).
        /// </para>
        /// </param>
        /// <param name="rPoint">
        /// <para>
        /// Evaluated point.
        /// </para>
        /// </param>
        /// <param name="rDU">
        /// <para>
        /// Evaluated 1st partial u derivative.
        /// </para>
        /// </param>
        /// <param name="rDV">
        /// <para>
        /// Evaluated 1st partial v derivative.
        /// </para>
        /// </param>
        /// <param name="rDUV">
        /// <para>
        /// Evaluated 2nd u-v cross derivative.
        /// </para>
        /// </param>
        public void Evaluate1stDerivativesWithPartial(
            IwVector2d crUV, bool bUFromLeft, bool bVFromLeft,
            out IwVector3d rPoint,
            out IwVector3d rDU,
            out IwVector3d rDV,
            out IwVector3d rDUV)
        {
            // Four slots hold a 2 by 2 grid indexed [u order, v order], so [1,0] is the U partial,
            // [0,1] the V partial and [1,1] the cross partial.
            Span<IwVector3d> a4Derivatives = stackalloc IwVector3d[4];
            Span2d<IwVector3d> aDerivatives = new Span2d<IwVector3d>(a4Derivatives, 2, 2);
            // Passing false for the upper-half flag makes the whole grid, the point included, get
            // filled.
            Evaluate(crUV, 1, 1, bUFromLeft, bVFromLeft, false, aDerivatives);
            rPoint = aDerivatives[0, 0];
            rDU = aDerivatives[1, 0];
            rDV = aDerivatives[0, 1];
            rDUV = aDerivatives[1, 1];
        }

        /// <summary>
        /// <para>Evaluates the surface at the point specified along with its 1st partials using approximations.</para>
        /// </summary>
        /// <param name="crUV">
        /// <para>The U/V coordinates of the surface from which to return the associated vectors.</para>
        /// </param>
        /// <param name="bUFromLeft">
        /// <para>
        /// The U value is approaching from the left (<see langword="true" />) or right (<see langword="false" />).
        /// </para>
        /// </param>
        /// <param name="bVFromLeft">
        /// <para>
        /// The V value is approaching from the bottom (<see langword="true" />) or top (<see langword="false" />).
        /// </para>
        /// </param>
        /// <param name="rPoint">
        /// <para>
        /// Evaluated point.
        /// </para>
        /// </param>
        /// <param name="rDU">
        /// <para>
        /// Evaluated 1st partial u derivative.
        /// </para>
        /// </param>
        /// <param name="rDV">
        /// <para>
        /// Evaluated 1st partial v derivative.
        /// </para>
        /// </param>
        public virtual void EvaluateApprox1stDerivatives(IwVector2d crUV, bool bUFromLeft, bool bVFromLeft, out IwVector3d rPoint, out IwVector3d rDU, out IwVector3d rDV)
        {
            // The base version returns exact derivatives; derived surfaces may override it with a
            // cheaper approximation.
            Evaluate1stDerivatives(crUV, bUFromLeft, bVFromLeft, out rPoint, out rDU, out rDV);
        }

        /// <summary>
        /// <para>Calculates the surface normal vector of the surface at a given location.</para>
        /// </summary>
        /// <param name="crUV">
        /// <para>
        /// The U/V coordinates at which to evaluate the surface.
        /// </para>
        /// </param>
        /// <param name="bUFromLeft">
        /// <para>
        /// The U value is approaching from the left (<see langword="true" />) or right (<see langword="false" />).
        /// </para>
        /// </param>
        /// <param name="bVFromLeft">
        /// <para>
        /// The V value is approaching from the top (<see langword="true" />) or bottom (<see langword="false" />).
        /// </para>
        /// </param>
        /// <param name="rSurfaceNormal">
        /// <para>
        /// Returns a unit length normal vector.
        /// </para>
        /// </param>
        public void EvaluateNormal(in IwVector2d crUV, bool bUFromLeft, bool bVFromLeft, out IwVector3d rSurfaceNormal)
        {
            // Call virtual normal evaluator, ignoring the point
            EvaluateNormal(crUV, bUFromLeft, bVFromLeft, out var _, out rSurfaceNormal);
        }

        /// <summary>
        /// <para>Calculates the surface normal vector of the surface at a given location.</para>
        /// </summary>
        /// <param name="uv">
        /// <para>
        /// The U/V coordinates at which to evaluate the surface.
        /// </para>
        /// </param>
        /// <param name="uFromLeft">
        /// <para>
        /// The U value is approaching from the left (<see langword="true" />) or right (<see langword="false" />).
        /// </para>
        /// </param>
        /// <param name="vFromLeft">
        /// <para>
        /// The V value is approaching from the top (<see langword="true" />) or bottom (<see langword="false" />).
        /// </para>
        /// </param>
        /// <returns>
        /// <para>Unit length normal.</para>
        /// </returns>
        public IwVector3d EvaluateNormal(in IwVector2d uv, bool uFromLeft = true, bool vFromLeft = true)
        {
            // The defaults approach both parameters from the left and bottom, which matters only
            // where the normal differs across a seam or knot.
            EvaluateNormal(in uv, uFromLeft, vFromLeft, out var n);
            return n;
        }

        /// <summary>
        /// <para>Evaluates the surface at the point specified, ignoring any STEP derivative flags.</para>
        /// </summary>
        /// <param name="crUV">
        /// <para>The U/V coordinates at which to evaluate the surface.</para>
        /// </param>
        /// <param name="lHighestUDeriv">
        /// <para>Highest U derivative to evaluate.</para>
        /// </param>
        /// <param name="lHighestVDeriv">
        /// <para>Highest V derivative to evaluate.</para>
        /// </param>
        /// <param name="bUFromLeft">
        /// <para>U value is approaching from the left (true) or right (false).</para>
        /// </param>
        /// <param name="bVFromLeft">
        /// <para>V value is approaching from the top (true) or bottom (false).</para>
        /// </param>
        /// <param name="bOnlyUpperHalf">
        /// <para>True (values on the left half of the array will not be touched) or false (values on the left half of the array will also be touched).</para>
        /// </param>
        /// <param name="aDerivatives">
        /// <para>Storage for the evaluated partial derivatives up to the number specified.  Values are stored as follows: 
        /// $aDerivatives->GetCoord(l, j) = (dx/du^l dv^j, dy/du^l dv^j, dz/du^l dv^j)$
        /// where $l$ = 0 .. <paramref name="lHighestUDeriv"/> and $j$=0 .. <paramref name="lHighestVDeriv"/>.</para>
        /// </param>
        public virtual void EvaluateSimple(IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv, bool bUFromLeft, bool bVFromLeft, bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives)
        {
            // The base version is the plain evaluation; only derived surfaces with STEP specific
            // behaviour make it differ.
            Evaluate(crUV, lHighestUDeriv, lHighestVDeriv, bUFromLeft, bVFromLeft, bOnlyUpperHalf, aDerivatives);
        }

        /// <summary>
        /// <para>Evaluates the surface at the point specified, ignoring any STEP specific parameter space or differentiability behaviour.</para>
        /// </summary>
        /// <param name="crUV">
        /// <para>The U/V coordinates at which to evaluate surface.</para>
        /// </param>
        /// <returns>
        /// <para>The location of the 3D point corresponding to the U/V coordinates provided.</para>
        /// </returns>
        public IwVector3d EvaluatePoint(IwVector2d crUV)
        {
            EvaluatePoint(crUV, out var point);
            return point;
        }

        /// <summary>
        /// <para>Evaluates the surface at the point specified.</para>
        /// </summary>
        /// <param name="crUV">
        /// <para>The U/V coordinates at which to evaluate surface.</para>
        /// </param>
        /// <param name="lHighestUDeriv">
        /// <para>Highest U derivative to evaluate.</para>
        /// </param>
        /// <param name="lHighestVDeriv">
        /// <para>Highest V derivative to evaluate.</para>
        /// </param>
        /// <param name="bUFromLeft">
        /// <para>U value is approaching from the left (true) or right (false).</para>
        /// </param>
        /// <param name="bVFromLeft">
        /// <para>V value is approaching from the bottom (true) or top (false).</para>
        /// </param>
        /// <param name="bOnlyUpperHalf">
        /// <para>True (values on the left half of the array will not be touched) or false (values on the left half of the array will also be touched).</para>
        /// </param>
        /// <param name="aDerivatives">
        /// <para>Storage for the evaluated partial derivatives up to the number specified.  Values are stored as follows: 
        /// $aDerivatives->GetCoord(l, j) = (dx/du^l dv^j, dy/du^l dv^j, dz/du^l dv^j)$
        /// where $l$ = 0 .. <paramref name="lHighestUDeriv"/> and $j$ = 0 .. <paramref name="lHighestVDeriv"/>.</para>
        /// </param>
        public virtual void EvaluateSTEP(IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv, bool bUFromLeft, bool bVFromLeft, bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives)
        {
            // Same as EvaluateSimple in the base class; derived surfaces override this to apply
            // their STEP parameter space rules.
            Evaluate(crUV, lHighestUDeriv, lHighestVDeriv, bUFromLeft, bVFromLeft, bOnlyUpperHalf, aDerivatives);
        }

        /// <summary>
        /// <para>Evaluates the surface at the point specified.</para>
        /// <para>Behavior deviates from STEP file schema.</para>
        /// </summary>
        /// <param name="crUV">
        /// <para>The U/V coordinates at which to evaluate surface.</para>
        /// </param>
        /// <param name="rPoint">
        /// <para>Evaluated point.</para>
        /// </param>
        /// <remarks>
        /// <para>See \ref IwSurface::EvaluateSTEP(const IwVector2d&amp;,int,int,bool,bool,bool,IwPoint3d**)const "EvaluateSTEP(const IwVector2d&, int, int, bool, bool, bool, IwPoint3d**)" for more information.</para>
        /// </remarks>
        public virtual void EvaluateSTEPPoint(IwVector2d crUV, out IwVector3d rPoint)
        {
            this.EvaluatePoint(crUV, out rPoint);
        }

        /// <summary>
        /// <para>
        /// Find knots with C<i>n</i> <paramref name="eMaxContinuity"/> where <i>n</i> is less than or greater than (see <paramref name="bAtContinuity"/>) than the given 
        /// maximum geometric continuity with U/V parameter on each side of the knot.
        /// </para>
        /// </summary>
        /// <param name="eMaxContinuity"> 
        /// <para>
        /// Used for setting the maximum geometric continuty.  The valid values are:
        /// <list type="bullet">
        /// <item>
        /// <description><para><b>C0</b> - C-0 geometric continuity in both parametric directions.</para></description>
        /// </item>
        /// <item>
        /// <description><para><b>C1</b> - C-1 geometric continuity in both parametric directions.</para></description>
        /// </item>
        /// <item>
        /// <description><para><b>C2</b> - C-2 geometric continuity in both parametric directions.</para></description>
        /// </item>
        /// </list>
        /// </para>
        /// </param>
        /// <param name="bAtContinuity"> 
        /// <para>
        /// <see langword="true"/> - Find C<i>n</i> continuous at exactly <paramref name="eMaxContinuity"/> <i>n</i>. 
        /// <see langword="false"/> - Find C<i>n</i> continuous at exactly <paramref name="eMaxContinuity"/> <i>n</i> and discontinuous at all levels above <i>n</i>.
        /// </para>
        /// </param>
        /// <param name="rUKnots"> 
        /// <para>
        /// An array (exiting on input) to store the U parameter of each U knot's max continuity off.  
        /// </para>
        /// </param>
        /// <param name="rVKnots"> 
        /// <para>
        /// An array (exiting on input) to store the V parameter of each V knot's max continuity.  
        /// </para>
        /// </param>
        /// <remarks>
        /// <para>
        /// <see cref="IwBSplineCurve.CalculateContinuities(ref IwContinuityType, List{IwContinuityType}?)"/> may be used if a list of all continuities for the surface in the 
        /// U and V directions.
        /// </para>
        /// </remarks>
        public virtual void FindKnotsByMaxContinuity(IwContinuityType eMaxContinuity, bool bAtContinuity, List<double> rUKnots, List<double> rVKnots)
        {
            // Both output lists are cleared, so results from earlier calls are never merged in.
            rUKnots.Clear();
            rVKnots.Clear();

            IwContinuityType _;
            List<IwContinuityType> continuityCodes = new List<IwContinuityType>();

            // The continuity codes are read by the same index as the knot list, so both must
            // describe the same knot sequence.
            CalculateContinuities(IwSrfParamType.UDirection, out _, continuityCodes);

            List<double> knots = new List<double>();
            GetKnots(IwSrfParamType.UDirection, knots);

            // The first and last knots are skipped because they bound the domain and are not
            // interior joins.
            for (int i = 1; i < knots.Count - 1; i++)
            {
                // With the exact flag off, a knot qualifies at the given continuity or any lower
                // one; with it on, only an exact match counts.
                if((!bAtContinuity && continuityCodes[i] <= eMaxContinuity) ||
                    (bAtContinuity && continuityCodes[i] == eMaxContinuity))
                {
                    rUKnots.Add(knots[i]);
                }
            }

            // The code list is reused for the V direction, so it is cleared before being filled
            // again.
            continuityCodes.Clear();

            CalculateContinuities(IwSrfParamType.VDirection, out _, continuityCodes);

            knots.Clear();
            GetKnots(IwSrfParamType.VDirection, knots);

            for (int i = 1; i < knots.Count - 1; i++)
            {
                if ((!bAtContinuity && continuityCodes[i] <= eMaxContinuity) ||
                    (bAtContinuity && continuityCodes[i] == eMaxContinuity))
                {
                    rVKnots.Add(knots[i]);
                }
            }
        }

        /// <summary>
        /// <para>Finds the U/V curve interval so that the Trim segment is fully within crTrimDomain</para>
        /// </summary>
        ///<remarks>
        ///<para>Seeds the search with dParamInside, which must be inside both the Trim interval and crTrimDomain.</para>
        /// </remarks>
        public static void FindUVCurveTrimInDomain(IwCurve crUVCurve, IwExtent1d crInterval, double dParamInside, IwExtent2d crTrimDomain, ref IwExtent1d rTrimIvl)
        {
            // The interval ends always seed the split list, so at least one span exists before any
            // boundary intersections are added.
            List<double> domain_splits = new List<double>(16);
            domain_splits.Add(crInterval.Min);
            domain_splits.Add(crInterval.Max);
            // The first two lines pass through the domain's lower-left corner, one along U and one
            // along V, giving the min U and min V edges.
            IwVector3d line_pnt = new IwVector3d(crTrimDomain.Min.x, crTrimDomain.Min.y, 0.0);
            IwVector3d line_dir = new IwVector3d(-1.0, 0.0, 0.0);
            my_intersect_and_split(crUVCurve, crInterval, line_pnt, line_dir, domain_splits);
            line_dir.Set(0.0, -1.0, 0.0);
            my_intersect_and_split(crUVCurve, crInterval, line_pnt, line_dir, domain_splits);
            // The last two lines pass through the upper-right corner, giving the max U and max V
            // edges.
            line_pnt.Set(crTrimDomain.Max.x, crTrimDomain.Max.y, 0.0);
            line_dir.Set(1.0, 0.0, 0.0);
            my_intersect_and_split(crUVCurve, crInterval, line_pnt, line_dir, domain_splits);
            line_dir.Set(0.0, 1.0, 0.0);
            my_intersect_and_split(crUVCurve, crInterval, line_pnt, line_dir, domain_splits);
            // The spans are half-open, so a seed lying exactly on a split belongs to the span that
            // starts there; the scan assumes the splits are in ascending order.
            for (int i = 1; i < domain_splits.Count; i++)
            {
                if (domain_splits[i - 1] <= dParamInside && dParamInside < domain_splits[i])
                {
                    rTrimIvl = new IwExtent1d(domain_splits[i - 1], domain_splits[i]);
                    return;
                }
            }
            // Reaching here means no span held the seed, which breaks the precondition that it
            // lies inside the interval; the output is left unchanged.
            IwAssert.Fails();
        }

        /// <summary>
        /// <para>
        /// Merges two sorted lists of parameters (which may contain duplicate values). An approximated comparison is used for
        /// testing equality of parameters.
        /// </para>
        /// </summary>
        /// <param name="crParams1"> 
        /// <para>
        /// First parameter to merge
        /// </para>
        /// </param>
        /// <param name="crParams2"> 
        /// <para>
        /// Second parameter to merge
        /// </para>
        /// </param>
        /// <param name="rSortedResults"> 
        /// <para>
        /// Merged results.  Note this array is expected to be empty.
        /// </para>
        /// </param>
        public static void my_merge_double_arrays(List<double> crParams1, List<double> crParams2, List<double> rSortedResults)
        {
            // The output is cleared here, so callers do not need to empty it first.
            rSortedResults.Clear();
            // When one list is empty the other is copied as is, duplicates included.
            if (crParams1.Count == 0)
            {
                rSortedResults.AddRange(crParams2);
                return;
            }
            if (crParams2.Count == 0)
            {
                rSortedResults.AddRange(crParams1);
                return;
            }
            int p1i = 0;
            int p2i = 0;
            while (p1i < crParams1.Count || p2i < crParams2.Count)
            {
                // An exhausted list gets a huge sentinel value so the other list always wins the
                // comparison until both run out.
                double p1 = 1.7976931348623158e+307;
                if (p1i < crParams1.Count)
                    p1 = crParams1[p1i];

                double p2 = 1.7976931348623158e+307;
                if (p2i < crParams2.Count)
                    p2 = crParams2[p2i];

                // Values that compare as the same under the approximate test are written once,
                // using the value from the first list, and both lists advance.
                if (IwMath.AreSame(p1, p2))
                {
                    rSortedResults.Add(p1);
                    p1i++;
                    p2i++;
                }
                else if (p1 < p2)
                {
                    rSortedResults.Add(p1);
                    p1i++;
                }
                else
                {
                    rSortedResults.Add(p2);
                    p2i++;
                }
            }
        }

        private void my_append_with_spacing(List<double> original, double dMinStep, List<double> rResult)
        {
            // Empty input adds nothing; any other input always keeps its first and last values.
            if (original.Count == 0)
                return;

            // The first value is always kept as the start of the spacing chain.
            rResult.Add(original[0]);

            // Interior values are tested against the last kept value, not the previous input
            // value, so a run of close values collapses to its first member.
            for (int i = 1; i < original.Count - 1; i++)
            {
                // A step of 1e-10 or less turns spacing off and every interior value is kept.
                // Example: with step 0.1, inputs 0, 0.05, 0.2, 1 keep 0 and 0.2.
                if (!(dMinStep > 1.0e-10) || !(original[i] < (rResult[rResult.Count - 1] + dMinStep)))
                {
                    rResult.Add(original[i]);
                }
            }
            // When the last value would sit closer than one step to the last kept interior value,
            // that interior value is dropped so the true end can take its place.
            if (dMinStep > 1.0e-10 && rResult.Count > 1 && original[original.Count - 1] < (rResult[rResult.Count - 1] + dMinStep))
            {
                rResult.RemoveLast();
            }
            // The last value is appended even when it is too close, so the end of the range is
            // never lost.
            rResult.Add(original[original.Count - 1]);
        }

        /// <summary>
        /// <para>Find parameters that are okay to split surface evaluations to facilitate efficient tessellation.</para>
        /// </summary>
        public List<double> FindTessellationSplits(IwSrfParamType eSurfParam, IwExtent2d crUVDomain, double dChordHeightTolerance, double dAngleToleranceDeg, double dMaximumSideLength, double dMinUVParameterStep) 
        {
            // A fresh list is built per call, so this overload never adds to results of an earlier
            // call.
            List<double> pSplits = new List<double>();
            FindTessellationSplits(eSurfParam, crUVDomain, dChordHeightTolerance, dAngleToleranceDeg, dMaximumSideLength, dMinUVParameterStep, pSplits);
            return pSplits;
        }

        /// <summary>
        /// <para>Find parameters that are okay to split surface evaluations to facilitate efficient tessellation.</para>
        /// </summary>
        /// <remarks>
        ///<para>Passing in the same <paramref name="rSplits"/> array in multiple calls between clears will result in the union of the splits of individual calls.
        /// However, you must call FindTessellationSplits againt with the same tessellation values to obtain the same consistent results.</para>
        /// </remarks>
        public void FindTessellationSplits(IwSrfParamType eSurfParam, IwExtent2d crUVDomain, double dChordHeightTolerance, double dAngleToleranceDeg,
            double dMaximumSideLength, double dMinUVParameterStep, List<double> rSplits)
        {
            // The two working lists are static and made once, then reused by every call, so their
            // contents never carry meaning between calls.
            if (sParams2_FindTessellationSplits == null)
            {
                sParams_FindTessellationSplits = new List<double>(256);
                sParams2_FindTessellationSplits = new List<double>(256);
            }
            List<double> params1 = sParams_FindTessellationSplits!;
            List<double> params2 = sParams2_FindTessellationSplits!;

            // The output is cleared on entry, so results of earlier calls are never kept.
            params1.Clear();
            params2.Clear();
            rSplits.Clear();

            // A mixture of chord height and max length says look at each (Max side length).
            if (dMaximumSideLength > 0.0 && dChordHeightTolerance == 0.0 && dAngleToleranceDeg == 0.0)
            {
                List<double> tempSplits = new List<double>(32);
                // Six iso-curves are sampled at fractions 0, 0.2, up to 1 of the domain, both ends
                // included.
                for (int i = 0; i <= 5; i++)
                {
                    double p = ((double)i) * 1.0 / 5.0;

                    // The same fraction is used in U and V; only the coordinate for the chosen
                    // direction is used.
                    IwVector2d uv = crUVDomain.Evaluate(p, p);

                    double di = uv.x;
                    IwExtent1d dvr = new IwExtent1d(crUVDomain.Min.y, crUVDomain.Max.y);
                    if (eSurfParam == IwSrfParamType.VDirection)
                    {
                        di = uv.y;
                        dvr = new IwExtent1d(crUVDomain.Min.x, crUVDomain.Max.x);
                    }
                    IwCurve crv;

                    // Create iso-curve at 1% of max side length's tolerance.
                    using (PooledCreateIsoParametricCurve(eSurfParam, di, dMaximumSideLength / 100.0, out crv))
                    using (crv.PooledGetNURBS(false, out var nc))
                    {
                        // Degenerate iso-curves, such as those collapsing to a pole, are skipped
                        // because they have no length to split.
                        if (nc.IsDegenerate())
                            continue;
                        // Measure the approximated length of line with some tolerance - we are okay with this loose of a tolerance.
                        // Ideally this wouldn't be needed for curves already in NURBS form...
                        // Really wish the criteria for approximations didn't have a tolerance associated with it.
                        double dLen = nc.ApproximateLength(dvr, 30);
                        // Point count is length over side length plus one, truncated: a length of
                        // 10 with a side of 3 gives 4.33, so 4 points.
                        int num_cnt = (int)((dLen / dMaximumSideLength) + 1.0);
                        // The spacing tolerance is a thousandth of the measured length.
                        nc.EquallySpacedPoints(dvr.Min, dvr.Max, num_cnt, dLen / 1000.0, null, tempSplits);

                        // Only keep the the longest "split path"
                        // Really a pre-cursor of TessellateByBisection...
                        if (tempSplits.Count > rSplits.Count)
                        {
                            rSplits.Clear();
                            my_append_with_spacing(tempSplits, dMinUVParameterStep, rSplits);
                        }
                    }
                }
                return;
            }
            else
            {
                // Evaluate the surface at two points and use the distance between them to determine the 
                // default max distance tolerance
                IwVector3d point1 = new IwVector3d(), point2 = new IwVector3d();
                // The distance from the domain min to its mid point sets the scale for the
                // tolerance below.
                this.EvaluatePoint(crUVDomain.Min, out point1);
                this.EvaluatePoint(crUVDomain.Mid, out point2);
                double dDistanceTol = point1.DistanceBetween(point2);
                // The tolerance grows with both the surface size and the coordinate size: a 100
                // unit span with a largest coordinate of 50 gives 0.00001 times 151, about 0.0015.
                double dAbsoluteDistanceTol = 0.00001 * (1.0 + dDistanceTol + point1.MaxDimension);

                // First try testing the surface along the isocurve running along the minimum edge of the domain
                // in the direction we are trying to tessellate.
                double edgeParam = crUVDomain.Min.x;
                IwExtent1d iter_ext = new IwExtent1d(crUVDomain.Min.y, crUVDomain.Max.y);
                if (eSurfParam == IwSrfParamType.VDirection)
                {
                    edgeParam = crUVDomain.Min.y;
                    iter_ext = new IwExtent1d(crUVDomain.Min.x, crUVDomain.Max.x);
                }

                IwCurve tempCurve;
                CreateIsoParametricCurve(eSurfParam, edgeParam, dAbsoluteDistanceTol, out tempCurve);
                int iNumErrors = 0;
                // A degenerate edge, such as a pole, cannot be bisected, so the interior iso-curve
                // is used instead.
                if (!tempCurve.IsDegenerate(dAbsoluteDistanceTol)) // Seam test for rational isoparams
                {
                    if (tempCurve.TessellateByBisection(iter_ext, this, eSurfParam, edgeParam,
                        dChordHeightTolerance, dAngleToleranceDeg, dMaximumSideLength, true, params1) != IwStatus.Success
                        || params1.Count > 100)
                    {
                        // The fallback for the min edge sits at 40 percent of the domain, just
                        // inside it.
                        double loc = crUVDomain.Evaluate(0.4, 0.4).x;
                        if (eSurfParam == IwSrfParamType.VDirection)
                            loc = crUVDomain.Evaluate(0.4, 0.4).y;
                        using (var co = IwIsoCurve.PooledCreate(this, eSurfParam, loc, true, out var crv2))
                        {
                            if (crv2!.TessellateByBisection(iter_ext, this, eSurfParam, loc,
                                dChordHeightTolerance, dAngleToleranceDeg, dMaximumSideLength, true, params1) != IwStatus.Success)
                            {
                                ++iNumErrors;
                            }
                        }
                    }
                }
                else
                {
                    double loc = crUVDomain.Evaluate(0.4, 0.4).x;
                    if (eSurfParam == IwSrfParamType.VDirection)
                        loc = crUVDomain.Evaluate(0.4, 0.4).y;
                    using (var co = IwIsoCurve.PooledCreate(this, eSurfParam, loc, true, out var crv2))
                    {
                        if (crv2!.TessellateByBisection(iter_ext, this, eSurfParam, loc,
                            dChordHeightTolerance, dAngleToleranceDeg, dMaximumSideLength, true, params1) != IwStatus.Success)
                        {
                            ++iNumErrors;
                        }
                    }
                }
                // The edge iso-curve is unlinked before the variable is reused for the max edge.
                tempCurve.Unlink();

                // The max edge repeats the same test with its results kept in the second list.
                edgeParam = crUVDomain.Max.x;
                if (eSurfParam == IwSrfParamType.VDirection)
                    edgeParam = crUVDomain.Max.y;

                CreateIsoParametricCurve(eSurfParam, edgeParam, dAbsoluteDistanceTol, out tempCurve);
                if (!tempCurve.IsDegenerate(dAbsoluteDistanceTol)) // Seam test for rational isoparams
                {
                    if (tempCurve.TessellateByBisection(iter_ext, this, eSurfParam, edgeParam,
                        dChordHeightTolerance, dAngleToleranceDeg, dMaximumSideLength, true, params2) != IwStatus.Success
                        || params2.Count > 100)
                    {
                        // The fallback for the max edge sits at 60 percent of the domain, the
                        // mirror of the 40 percent used for the min edge.
                        double loc = crUVDomain.Evaluate(0.6, 0.6).x;
                        if (eSurfParam == IwSrfParamType.VDirection)
                            loc = crUVDomain.Evaluate(0.6, 0.6).y;
                        using (var co = IwIsoCurve.PooledCreate(this, eSurfParam, loc, true, out var crv2))
                        {
                            if (crv2!.TessellateByBisection(iter_ext, this, eSurfParam, loc,
                                dChordHeightTolerance, dAngleToleranceDeg, dMaximumSideLength, true, params2) != IwStatus.Success)
                            {
                                ++iNumErrors;
                            }
                        }
                    }
                }
                else
                {
                    double loc = crUVDomain.Evaluate(0.6, 0.6).x;
                    if (eSurfParam == IwSrfParamType.VDirection)
                        loc = crUVDomain.Evaluate(0.6, 0.6).y;
                    using (var co = IwIsoCurve.PooledCreate(this, eSurfParam, loc, true, out var crv2))
                    {
                        if (crv2!.TessellateByBisection(iter_ext, this, eSurfParam, loc,
                            dChordHeightTolerance, dAngleToleranceDeg, dMaximumSideLength, true, params2) != IwStatus.Success)
                        {
                            ++iNumErrors;
                        }
                    }
                }
                // The second edge curve is unlinked once its parameters are taken.
                tempCurve.Unlink();

                // Only one error is counted per edge, so more than one means both edges and their
                // fallbacks failed.
                if (iNumErrors > 1)
                {
                    // Both tessellators failed, clear params
                    rSplits.SetSize(0);
                }

                // Merge the two lists - resulting list rParams is disjoint
                my_merge_double_arrays(params1, params2, rSplits);

                // If cos chord is greater than dChordHeightTolerance on the bisected curve in either
                // direction, dChordHeightTolerance becomes useless, so force the array of values to be
                // at least 2, the max min in U and V.
                if (rSplits.Count == 0)
                {
                    rSplits.Add(iter_ext.Min);
                    rSplits.Add(iter_ext.Max);
                }

                // Copy to a temporary array, then re-append the parameters with the minimum
                // uv parameter step as spacing.
                params1.Clear();
                // The merged values are copied out so the same output list can be refilled with
                // spacing applied.
                params1.AddRange(rSplits);
                rSplits.Clear();

                my_append_with_spacing(params1, dMinUVParameterStep, rSplits);
            }
        }

        /// <summary>
        /// <para>Returns the UV subdomain that has a minimum continuity across the surface</para>
        /// </summary>
        /// <remarks>
        /// <para>Override this in derived classes, default implementation optimizes for Nurbs</para>
        /// </remarks>
        public virtual IwExtent2d GetDomainWithContinuity(IwContinuityType eMinimumContinuity, IwVector2d crUV, IwVector2d crUVVector)
        {
            // Looking for the smallest domain that contains crUV and has the required continuity

            IwSurfaceCacheRef cache = GetCache(true)!;
            // The loops below read continuity arrays from the cache, so a null cache is reported
            // here.
            if (cache == null)
            {
                IwAssert.Message("Possible Problem");
            }

            // The result starts as the full natural domain and each low continuity knot can only
            // narrow it.
            IwExtent2d ret_domain = NaturalUVDomain;
            IwVector2d maxU_minV = ret_domain.Min;
            IwVector2d minU_maxV = ret_domain.Max;
            List<double> knots = new List<double>(100);
            IwVector2d uv_Vector = crUVVector;
            // Near-zero direction components are set to exactly zero so the sign tests below treat
            // them as no direction.
            if (Math.Abs(uv_Vector.x) < 1.0e-7)
                uv_Vector.x = 0.0;
            if (Math.Abs(uv_Vector.y) < 1.0e-7)
                uv_Vector.y = 0.0;

            // Two or fewer knots means no interior knots in that direction, so it keeps its full
            // range.
            GetKnots(IwSrfParamType.UDirection, knots);
            if (knots.Count > 2)
            {
                // The continuity codes are read by the same index as the knots.
                List<IwContinuityType> cont_types = cache.GetUContinuitiesArray();
                for (int i = 0; i < cont_types.Count; i++)
                { // if beyond the min continuity, then new estimates for ret_domain
                    if (cont_types[i] < eMinimumContinuity)
                    {
                        // The first and last knots bound the domain by a direction test that
                        // compares a direction component with a knot value.
                        if ((i == 0) && (uv_Vector.x < knots[i]))
                        {
                            maxU_minV.x = knots[i];
                        }
                        else if ((i == cont_types.Count - 1) && (uv_Vector.x > knots[i]))
                        {
                            minU_maxV.x = knots[i];
                        }
                        else if (Math.Abs(knots[i] - crUV.x) < 1e-5)
                        {
                            // A non-positive direction at an interior knot makes the knot the
                            // upper bound and ends the search.
                            if ((uv_Vector.x <= 0.0) && (i > 0))
                            {
                                minU_maxV.x = knots[i];
                                break;
                            }
                            if (i == (knots.Count - 1))
                            {
                                minU_maxV.x = knots[i];
                            }
                            else
                            {
                                maxU_minV.x = knots[i];
                            }
                        }
                        else if (knots[i] < crUV.x)
                        {
                            maxU_minV.x = knots[i];
                        }
                        else if (i == 0)
                        {
                            maxU_minV.x = crUV.x;
                        }
                        else
                        {
                            // The first low continuity knot past the point is the upper bound, so
                            // the search stops.
                            minU_maxV.x = knots[i];
                            break;
                        }
                    }/// else not needed - continuity is enough
                }
            }

            // The V direction follows the same rules as U, and the knot list is refilled with V
            // knots.
            GetKnots(IwSrfParamType.VDirection, knots);
            if (knots.Count > 2)
            {
                List<IwContinuityType> cont_types = cache.GetVContinuitiesArray();
                for (int i = 0; i < cont_types.Count; i++)
                {
                    if (cont_types[i] < eMinimumContinuity)
                    {
                        if ((i == 0) && (uv_Vector.y < knots[i]))
                        {
                            maxU_minV.y = knots[i];
                        }
                        else if ((i == cont_types.Count - 1) && (uv_Vector.y > knots[i]))
                        {
                            minU_maxV.y = knots[i];
                        }
                        else if (Math.Abs(knots[i] - crUV.y) < 1e-5)
                        {
                            if ((uv_Vector.y <= 0.0) && (i > 0))
                            {
                                minU_maxV.y = knots[i];
                                break;
                            }
                            if (i == (knots.Count - 1))
                            {
                                minU_maxV.y = knots[i];
                            }
                            else
                            {
                                maxU_minV.y = knots[i];
                            }
                        }
                        else if (knots[i] < crUV.y)
                        {
                            maxU_minV.y = knots[i];
                        }
                        else if (i == 0)
                        {
                            maxU_minV.y = crUV.y;
                        }
                        else
                        {
                            minU_maxV.y = knots[i];
                            break;
                        }
                    }
                }
            }

            // The corner names come from the variable names; the result runs from the narrowed
            // lower bounds to the narrowed upper bounds.
            return new IwExtent2d(maxU_minV, minU_maxV);
        }

        /// <summary>
        /// <para>Returns the knots of a surface.</para>
        /// </summary>
        /// <param name="eSurfParam">
        /// <para>The parameter direction for which to obtain the knots:
        /// <list type="bullet">
        /// <item>
        /// <description><para><b>IwSrfParamType.UDirection</b> - U parameter direction.</para></description></item>
        /// <item>
        /// <description><para><b>IwSrfParamType.VDirection</b> - V parameter direction.</para></description>
        /// </item>
        /// </list>
        /// </para>
        /// </param>
        /// <param name="rKnots">
        /// <para>Knots in the U or V direction.</para>
        /// </param>
        /// <remarks>
        /// <para>For example, a piecewise Bezier surface with a U direction degree of 3 would contain the following knots: 
        /// $[0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 3, 3]$ (for illustration purposes, view the numbers as double-precision values), and the multiplicities associated with the 
        /// knots would be $[4, 2, 2, 4]$.</para>
        /// </remarks>
        public virtual void GetKnots(IwSrfParamType eSurfParam, List<double> rKnots)
        {
            // Multiplicities are not asked for here, so only the knot values are filled.
            GetKnots(eSurfParam, rKnots, null);
        }

        /// <summary>
        /// <para>Returns the periodic UV domain.</para>
        /// </summary>
        /// <return>
        /// <para>The periodic UV domain.</para>
        /// </return>
        /// <remarks>
        /// <para>This may be different than <see cref="IwSurface.NaturalUVDomain"/>.</para>
        /// </remarks>
        public virtual IwPeriodicUVDomain PeriodicUVDomain
        {
            get
            {
                // The base periodic domain is built from the natural domain; derived surfaces
                // override this.
                IwExtent2d domain = this.NaturalUVDomain;
                return new IwPeriodicUVDomain(in domain);
            }
        }

        /// <summary>
        /// <para>Returns the periodic UV domain where there is no (u, v) to enforce the range.</para>
        /// </summary>
        /// <return>
        /// <para>The periodic UV domain.</para>
        /// </return>
        public virtual IwExtent2d PeriodicUVDomainUnbounded => NaturalUVDomain;

        /// <summary>
        /// <para>Returns the STEP UV domain.</para>
        /// </summary>
        /// <return>
        /// <para>The STEP UV domain.</para>
        /// </return>
        public virtual IwExtent2d STEPUVDomain => NaturalUVDomain;

        /// <summary>
        /// <para>Returns the owner of this surface or NULL if this isn't linked as owned to anything else yet.</para>
        /// </summary>
        /// <return>
        /// <para>The owner of this surface or <see langword="NULL" />.</para>
        /// </return>
        /// <remarks>
        /// <para>If @nl the surface is a simple planar face, the owner can be an instance of an \ref IwPlane object.</para>
        /// </remarks>
		public IwAObject? SurfaceOwner { get; private set; }

        /// <summary>
        /// <para>
        /// Returns the \ref IwFace "face" owning this surface, if there is one. If there is no owning face, returns <see langword="NULL" />.
        /// </para>
        /// </summary>
        /// <return>
        /// <para>
        /// The \ref IwFace "face" owning this surface, if there is one.
        /// </para>
        /// </return>
        public IwFace? OwningFace
        {
            // Face and surface owners share one field, so each getter returns null when the owner
            // is of the other type.
            get => this.SurfaceOwner as IwFace;
            // Setting a face replaces any surface owner, and setting it to null clears the owner.
            set => this.SurfaceOwner = value;
        }

        /// <summary>
        /// <para>
        /// Returns the \ref IwSurface "surface" owning this surface, if there is one. If there is no owning surface, returns <see langword="NULL" />.
        /// </para>
        /// </summary>
        /// <return>
        /// <para>
        /// The \ref IwSurface "surface" owning this surface, if there is one.
        /// </para>
        /// </return>
        public IwSurface? OwningSurface
        {
            get => this.SurfaceOwner as IwSurface;
            set => this.SurfaceOwner = value;
        }

        /// <summary>
        /// <para>Sets the owner of this surface.</para>
        /// </summary>
        /// <param name="pNewOwner">
        /// <para>The new owner of this surface.</para>
        /// </param>
        /// <remarks>
        /// <para>For most cases, this function will be called by an owning object.  This function does not call \ref IwAObject::AddReference "IwAObject::AddReference" to apply the reference count automatically.</para>
        /// </remarks>
        public void SetOwner(IwAObject? pNewOwner)
        {
            // The owner is stored as given; no reference count is added.
            this.SurfaceOwner = pNewOwner;
        }

        /// <summary>
        /// <para>Returns true if there is a owner linked into to this surface.</para>
        /// </summary>
        public bool IsLinked => this.SurfaceOwner != null;

        /// <summary>
        /// <para>Unlinks any ownership of the specified surface.</para>
        /// </summary>
        public void Unlink()
        {
            // Only this surface's link is cleared; the former owner is not changed.
            SurfaceOwner = null;
        }

    }       // end IwSurface class
} // end Teltazo.SolidsSharp.Surface namespace
