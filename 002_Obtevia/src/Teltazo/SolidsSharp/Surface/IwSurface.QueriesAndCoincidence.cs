using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using System;
using System.Collections.Generic;

#nullable disable annotations
namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// A base class for surfaces.
    /// </summary>
    /// <remarks>
    /// In SolidsSharp, a surface is a function of two parameters. It is the trace in three-dimensional space of a planar region in parameter 
    /// space under the surface function. SolidsSharp uses two mathematical representations for surfaces: B-splines 
    /// (the base class for SolidsSharp surfaces is @Teltazo.SolidsSharp.Surface.IwBSplineSurface@) and non-parametric surfaces, which 
    /// include TrimmedSurfaces, TubeSurfaces, SweptSurfaces, CarriersSurfaces, and @Teltazo.SolidsSharp.Surface.IwTsplineSurface@. 
    /// You can directly create B-spline surfaces from strings of control points and knot vectors. You can create the other types of surface by 
    /// specifying geometry that can be converted into one of these types of surfaces. For example, you can use various constructors to create 
    /// TubeSurfaces by specifying a spine curve, or you can create TrimmedSurfaces by specifying a surface and trim loops.
    /// 
    /// SolidsSharp surfaces can encapsulate any pre-defined surface type, and you can define surfaces of your own that can encapsulate other  
    /// surface functions that are not otherwise accounted for. In particular, you can define your own surface types by deriving from this 
    /// class and implementing the pure virtual methods defined for @Teltazo.SolidsSharp.Surface.IwSurface@. 
    /// 
    /// This abstract base class defines the interface for IwSurface objects. Even though you cannot instantiate an @Teltazo.SolidsSharp.Surface.IwSurface@ object, 
    /// most of the functionality that you want when dealing with surfaces is available through the pointer functions, which are defined for this 
    /// base class. 
    /// </remarks>
    public abstract partial class IwSurface : IwAObject
    {
       /***************************************************************************
        *Public Functions
        ***************************************************************************/
        
        /// <summary>
        /// Evaluates whether this surface is closed over the given UV domain, within a default 
        /// global tolerance derived from points evaluated on its natural UV domain.
        /// </summary>
        /// <param name="crUVDomain">
        /// The subdomain of this surface's domain to evaluate at.
        /// </param>
        /// <param name="eSurfParam">
        /// An integer representing the direction (paramterization) to evaluate.
        /// </param>
        /// <returns>
        /// Returns true if the evaluation is closed, 
        /// otherwise false.
        /// </returns>
        public virtual bool IsClosed(IwExtent2d crUVDomain, IwSrfParamType eSurfParam)
        {
            // The tolerance grows with the size of the surface so that large models are not judged
            // by an absolute 1e-10. For example, distances summing to 10 and a largest coordinate
            // of 5 give a tolerance of 1e-10 * (1 + 10 + 5) = 1.6e-9.
            IwExtent2d natDomain = NaturalUVDomain;
            IwVector3d point0, point1, point2;
            EvaluatePoint(natDomain.Min, out point0);
            EvaluatePoint(natDomain.Mid, out point1);
            EvaluatePoint(natDomain.Max, out point2);
            double dMagnitude = point0.DistanceBetween(point1) + point1.DistanceBetween(point2);
            double tolerance = 1e-10 * (1.0 + dMagnitude + point0.MaxDimension);
            return IsClosed(crUVDomain, eSurfParam, tolerance);
        }

        /// <summary>
        /// Finds a solution of the intersection between three surfaces in a local domain.
        /// </summary>
        /// <param name="crUVDomain">
        /// The subdomain of this surface's domain to evaluate at.
        /// </param>
        /// <param name="crOtherSurface">
        /// The second surface.
        /// </param>
        /// <param name="crOtherUVDomain">
        /// The subdomain of the second surface to evaluate at.
        /// </param>
        /// <param name="crOtherSurface2">
        /// The third surface.
        /// </param>
        /// <param name="crOtherUVDomain2">
        /// The subdomain of the third surface to evaluate at.
        /// </param>
        /// <param name="crUVGuess">
        /// The guess at the solution for the first surface (either a point or a linear guess).
        /// </param>
        /// <param name="crOtherUVGuess">
        /// The guess at the solution for the second surface(either a point or a linear guess).
        /// </param>
        /// <param name="crOtherUVGuess2">
        /// The guess at the solution for the third surface (either a point or a linear guess).
        /// </param>
        /// <param name="rbFoundAnswer">
        /// Whether the solver found an answer.
        /// </param>
        /// <param name="rSolution">
        /// The solution, if found.
        /// </param>
        public virtual void LocalSurfaceSurfaceIntersect(IwExtent2d crUVDomain, IwSurface crOtherSurface, IwExtent2d crOtherUVDomain, 
              IwSurface crOtherSurface2, IwExtent2d crOtherUVDomain2, IwVector2d crUVGuess, IwVector2d crOtherUVGuess, 
              IwVector2d crOtherUVGuess2, out bool rbFoundAnswer, ref IwSolution rSolution)
        {

            rbFoundAnswer = false;

            // The six extents must follow the same order as initialGuess and results: U then V of
            // this surface, then of the first other surface, then of the second other surface. The
            // solver pairs each unknown with its extent by index.
            using var vDomainExtents = Obtevia.ObjectPool.CheckoutList<IwExtent1d>(2, out var domainExtents);
            domainExtents.Add(new IwExtent1d(crUVDomain.Min.x, crUVDomain.Max.x, false));
            domainExtents.Add(new IwExtent1d(crUVDomain.Min.y, crUVDomain.Max.y, false));
            domainExtents.Add(new IwExtent1d(crOtherUVDomain.Min.x, crOtherUVDomain.Max.x, false));
            domainExtents.Add(new IwExtent1d(crOtherUVDomain.Min.y, crOtherUVDomain.Max.y, false));
            domainExtents.Add(new IwExtent1d(crOtherUVDomain2.Min.x, crOtherUVDomain2.Max.x, false));
            domainExtents.Add(new IwExtent1d(crOtherUVDomain2.Min.y, crOtherUVDomain2.Max.y, false));

            // All six parameters are treated as non-periodic, so the solver never wraps a
            // parameter across a seam.
            using var vIsParamNonPeriodic = Obtevia.ObjectPool.CheckoutList<bool>(6, out var isParamPeriodic);
            isParamPeriodic.Add(false);
            isParamPeriodic.Add(false);
            isParamPeriodic.Add(false);
            isParamPeriodic.Add(false);
            isParamPeriodic.Add(false);
            isParamPeriodic.Add(false);
            using var vInitialGuess = Obtevia.ObjectPool.CheckoutList<double>(6, out var initialGuess);
            initialGuess.Add(crUVGuess.x);
            initialGuess.Add(crUVGuess.y);
            initialGuess.Add(crOtherUVGuess.x);
            initialGuess.Add(crOtherUVGuess.y);
            initialGuess.Add(crOtherUVGuess2.x);
            initialGuess.Add(crOtherUVGuess2.y);


            using var vResults = Obtevia.ObjectPool.CheckoutList<double>(16, out var results);
        
            bool bFinished = false;

            // The three-surface objective is built from this surface and the two other surfaces.
            // The 1.0e-20 value is passed through as given.
            var obj = new IwSSSIntersectENFO(this, crOtherSurface, crOtherSurface2, 1.0e-20);

            IwLocalSolveNd solver = new IwLocalSolveNd(obj, domainExtents, isParamPeriodic);
			// Boundary handling uses the TotalBoundaryHits policy with a limit of 8.
			solver.SetBoundaryHandler(IwBoundaryHandlerType.TotalBoundaryHits, 8);
            // The solve uses 1e-05 as its tolerance. On success, results holds the six parameters
            // in the same order as initialGuess.
            solver.SolveIt(initialGuess, 1e-05, out bFinished, results);
            // When the solver does not finish, rSolution is left exactly as the caller passed it
            // in.
            if (!bFinished)
            {
                rbFoundAnswer = false;
                return;
            }
            else
            {
                rbFoundAnswer = true;

                IwVector3d v3d0 = new IwVector3d(), v3d1 = new IwVector3d(), v3d2 = new IwVector3d();

                IwVector2d uv0 = new IwVector2d(results[0], results[1]);
                this.EvaluatePoint(uv0, out v3d0);

                IwVector2d uv1 = new IwVector2d(results[2], results[3]);
                crOtherSurface.EvaluatePoint(uv1, out v3d1);

                IwVector2d uv2 = new IwVector2d(results[4], results[5]);
                crOtherSurface2.EvaluatePoint(uv2, out v3d2);

                // The largest error of the two constraints is used.
                //v1 - v2
                double max = v3d0.DistanceBetween(v3d1);
                //v1 - v3
                double max1 = v3d0.DistanceBetween(v3d2);
                // The solution value is the worse of the two 3D gaps measured from this surface's
                // point. For example, gaps of 0.002 and 0.005 report 0.005.
                max = Math.Max(max, max1);

                //Compress data to IwSolution
                rSolution.m_eSolutionType = IwSolutionType.SingleValue;
                rSolution.m_vStart.m_dSolutionValue = max;

                // Stuff the answers back to the IwSolution
                rSolution.m_vStart[0] = results[0];
                rSolution.m_vStart[1] = results[1];

                rSolution.m_vStart[2] = results[2];
                rSolution.m_vStart[3] = results[3];

                rSolution.m_vStart[4] = results[4];
                rSolution.m_vStart[5] = results[5];

                return;
            }
        }

        /// <summary>
        /// Returns if this surface is bounded.
        /// </summary>
        public virtual bool IsBounded()
        {
           // The base class assumes every surface is bounded. Unbounded surface types must
           // override this.
           return true;
        }
        
        /// <summary>
        /// This method tests to see if this IwSurface is parallel to a vector for some other reason than that the two are coincident. Subclasses
        /// should override this method to handle special cases.
        /// </summary>
        /// <param name="crVector">
        /// The vector to check against the surface
        /// </param>
        public virtual bool IsParallelToVector(IwVector3d crVector)
        {
            // The base class never reports a non-coincident parallel relation. Only overrides can
            // return true.
            return false;
        }

        /// <summary>
        /// Returns if this surface is rational.
        /// </summary>
        public virtual bool IsRational()
        {
            // The base class reports non-rational. Rational surface types must override this.
            return false;
        }

        /// <summary>
        /// Tests whether a surface is singular at a point in U or V.
        /// </summary>
        /// <param name="crUVToTest">
        /// The UV point to evaluate.
        /// </param>
        /// <param name="distTol">
        /// A tolerance to use in determining if the point is singular (try IwBrep::GetGlobalTolerance()*10.0).
        /// </param>
        /// <param name="reSingularDirection">
        /// The direction in which the singular point occurs. If the surface is not 
        /// singular at this point, this value is meaningless and should be ignored
        /// </param>
        /// <returns>
        /// True if the surface is singular in U or V, false if the surface is not singular.
        /// </returns>
        public virtual bool IsSingularity(IwVector2d crUVToTest, double distTol, out IwSrfParamType reSingularDirection)
        {
            // This is the default direction when no singularity is found; callers must ignore it
            // on a false return.
            reSingularDirection = IwSrfParamType.UDirection;

            // The 2x2 grid holds [0,0] = position, [1,0] = first derivative in U, and [0,1] =
            // first derivative in V.
            System.Span<IwVector3d> derivativesPtr = stackalloc IwVector3d[4];
            var twoByTwo = new Obtevia.Utils.Span2d<IwVector3d>(derivativesPtr, 2, 2);
            EvaluateSimple(crUVToTest, 1, 1, true, true, true, twoByTwo);

            // These are squared lengths, so the 1e-5 gate below compares squared magnitudes.
            double dUDeriv = twoByTwo[1, 0].LengthSquared();
            double dVDeriv = twoByTwo[0, 1].LengthSquared();
            double dMaxRes = twoByTwo[0, 0].MaxDimension;
            if (dUDeriv < 1e-5)
            {
                double dVLength = IwMath.Sqrt(dVDeriv);
                double dULength = IwMath.Sqrt(dUDeriv);
                // Each derivative is scaled by the width of its natural domain so that U and V are
                // compared at the same scale, whatever the parameterisation.
                IwVector2d vUVDiag = NaturalUVDomain.DiagonalVector;
                double uvTest = dULength * vUVDiag.x;
                dVLength *= vUVDiag.y;
                // The U direction is singular when its scaled speed is below 1e-8 of the V speed.
                // For example, with a U length of 1e-4 over a width of 1 and a V length of 2 over
                // a width of 10, the threshold is 20 * 1e-8 = 2e-7, so 1e-4 does not count as
                // singular.
                if ((uvTest < dVLength * 1.0e-5 / 1000.0))
                {
                    reSingularDirection = IwSrfParamType.UDirection;
                    return true;
                }
            };
            // U is tested first, so a point that degenerates in both directions is reported as
            // UDirection.
            if (dVDeriv < 1e-5)
            {
                dVDeriv = IwMath.Sqrt(dVDeriv);
                dUDeriv = IwMath.Sqrt(dUDeriv);
                IwVector2d vUVDiag = NaturalUVDomain.DiagonalVector;
                dUDeriv *= vUVDiag.x;
                dVDeriv *= vUVDiag.y;
                // This is the same 1e-8 ratio test with the roles of U and V swapped.
                if ((dVDeriv < dUDeriv * 1.0e-5 / 1000.0))
                {
                    reSingularDirection = IwSrfParamType.VDirection;
                    return true;
                }
            };
            return false;
        }
        
        
        /// <summary>
        /// Measures how well a set of UV parameters approximates a curve on a surface in 3D.
        /// </summary>
        /// <param name="eParam">
        /// The parameter direction to evaluate.
        /// </param>
        /// <param name="crCurrentParameters">
        /// The current parameter sampling.
        /// </param>
        /// <param name="d3DTolerance">
        /// Tolerance for acceptance.
        /// </param>
        /// <param name="crMinCurve">
        /// The lower 3D boundary curve to sample and improve (match) against.
        /// </param>
        /// <param name="crMaxCurve">
        /// The upper 3D boundary curve to sample and improve (match) against.
        /// </param>
        /// <param name="rbNeedsRefinement">
        /// Whether this parameter direction needs refinement, in terms of sampling in the U or V direction. 
        /// </param>
        /// <param name="rNextParameters">
        /// The next parameter values, to refine the boundary curves for this parameter direction.
        /// </param>
        public void MeasureBoundaryAccuracy(IwSrfParamType eParam, List<double> crCurrentParameters,
                                            double d3DTolerance, IwCurve crMinCurve, IwCurve crMaxCurve, out bool rbNeedsRefinement,
                                            List<double> rNextParameters)
        {
            rbNeedsRefinement = false;

            // eParam selects which pair of natural-domain bounds defines the two boundary iso
            // curves.
            IwExtent2d natDomain = NaturalUVDomain;
            double minParam = natDomain.Min.x;
            double maxParam = natDomain.Max.x;
            if (eParam == IwSrfParamType.VDirection)
            {
                minParam = natDomain.Min.y;
                maxParam = natDomain.Max.y;
            }
            // The iso curves are pooled and are returned when the using blocks end. They must not
            // escape this method.
            using (var iso0 = IwIsoCurve.PooledCreate(this, eParam, minParam, true, out var minIso))
            {
                using (var iso1 = IwIsoCurve.PooledCreate(this, eParam, maxParam, true, out var maxIso))
                {
                    rNextParameters.Clear();
                    // crCurrentParameters must be non-empty, because index 0 is read
                    // unconditionally. The first parameter is always kept.
                    rNextParameters.Add(crCurrentParameters[0]);

                    IwExtent1d minCurveExtent = crMinCurve.NaturalInterval;
                    IwExtent1d maxCurveExtent = crMaxCurve.NaturalInterval;

                    // Each step [i-1, i] is tested at its midpoint. For example, parameters 0.2
                    // and 0.4 are sampled at 0.3.
                    for (int i = 1; i < crCurrentParameters.Count; i++)
                    {
                        //  Find the point in the middle of this step.
                        double stepParam = (crCurrentParameters[i] + crCurrentParameters[i - 1]) / 2;
                        IwVector3d iso0Pt = new IwVector3d();
                        minIso.EvaluatePoint(stepParam, out iso0Pt);

                        // Check how close it is to the lower curve.
                        bool bSuccess;
                        double minDist, prevParam;
                        // stepParam seeds the projection onto the lower curve.
                        crMinCurve.DropPoint(minCurveExtent, iso0Pt, null, d3DTolerance,
                            stepParam, out bSuccess, out prevParam, out minDist);

                        // A failed projection is treated the same as a projection that lies
                        // outside the tolerance.
                        if (!bSuccess || minDist > d3DTolerance)
                        {
                            //  We need a new surface parameter on either side of this step.
                            rNextParameters.Add(stepParam);
                            rNextParameters.Add(crCurrentParameters[i]);
                            rbNeedsRefinement = true;
                        }
                        else
                        {
                            //  It's closest to the lower curve.  Check the upper curve.
                            IwVector3d iso1Pt = new IwVector3d();
                            maxIso.EvaluatePoint(stepParam, out iso1Pt);

                            // The upper curve is checked only when the lower curve passed, so a
                            // failing step is added to the output once, not twice.
                            crMaxCurve.DropPoint(maxCurveExtent, iso1Pt, null, d3DTolerance,
                                stepParam, out bSuccess, out prevParam, out minDist);

                            if (!bSuccess || minDist > d3DTolerance)
                            {
                                //  We need a new surface parameter on either side of this step.
                                rNextParameters.Add(stepParam);
                                rNextParameters.Add(crCurrentParameters[i]);
                                rbNeedsRefinement = true;
                            }
                            else
                            {
                                // A step that passes on both curves keeps only its end parameter,
                                // so the output never repeats a value.
                                rNextParameters.Add(crCurrentParameters[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// PreEditNotification is provided as a means to flush any cached values that are now out-of-date because the class 
        /// instance is about to be edited
        /// </summary>
        protected override void PreEditNotification()
        {
           // The base notification runs first, and then the cached values are dropped before the
           // edit happens.
           base.PreEditNotification();
           ClearCache();
        }

        /// <summary>
        /// Check for defects in this IwSurface that would cause trouble. 
        /// </summary>
        /// <param name="eChecks">
        /// Hint: pass in IW_VC_ALL_CHECKS
        /// </param>
        /// <param name="distTol">
        /// The tolerance to use for any tolerance dependent checks hint: pass in g_dBigTol
        /// </param>
        /// <param name="reCheckFailed">
        /// Which check failed.
        /// </param>
        public virtual bool PassesValidityCheck(IwValidityCheckType eChecks, double distTol, out IwValidityCheckType reCheckFailed)
        {
            // This value stays CheckNone on both return paths.
            reCheckFailed = IwValidityCheckType.CheckNone;

            // Only the midpoint of the natural domain is tested. A singularity found there makes
            // the check fail.
            IwVector2d crUVParam = NaturalUVDomain.Mid;
            IwSrfParamType uEvalEnd;
            
            if (IsSingularity(crUVParam, distTol, out uEvalEnd))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A point-based version of surface-surface intersection.
        /// </summary>
        /// <param name="crUVDomain">
        /// The domain of this surface the UV points are supposed to lie in.
        /// </param>
        /// <param name="crOtherSurface">
        /// The other surface.
        /// </param>
        /// <param name="crOtherUVDomain">
        /// The domain of the other surface the otherUV points are supposed to lie in.
        /// </param>
        /// <param name="crSurface1Points">
        /// A list of #m parameter locations on the surface.
        /// </param>
        /// <param name="crSurface2Points">
        /// A list of #n parameter locations on the other surface.
        /// </param>
        /// <param name="bExtendBeforeStart">
        /// Extend curve in the direction that is before the given uvPointList.
        /// </param>
        /// <param name="bExtendAfterEnd">
        /// Extend curve in the direction that is after the given uvPointList.
        /// </param>
        /// <param name="pOptStartDirection">
        /// Direction to use to determine initial surfaceparameter° direction. If set to NULL, the function 
        /// determines the direction.
        /// </param>
        /// <param name="pdOpt3DApproximationTol">
        /// Optional 3D curve approximation tolerance. If not specified, 
        /// the Surface::GlobalTolerance is used.
        /// </param>
        /// <param name="pdOptAngleTolRadians">
        /// Optional angle tolerance to be used during curve approximation. 
        /// If not specified, the @Teltazo.SolidsSharp.BrepOperations.IwAdvSurfaceIntersection::DefaultAngleTolerance@ is used.
        /// </param>
        /// <param name="bAllowCurveCrossSeam">
        /// Add a mirrored UV curve at the seam to avoid trouble there when resolving other problems.
        /// </param>
        /// <param name="rp3DCurve">
        /// Returns a new 3D B-spline transversal curve.
        /// </param>
        /// <param name="rpSurface1UVCurve">
        /// Returns a new 2D B-spline transversal curve on the surface of the calling object.
        /// </param>
        /// <param name="rpSurface2UVCurve">
        /// Returns a new 2D B-spline transversal curve on the surface of the other object.
        /// </param>
        /// <param name="reCurveType">
        /// Returns UW_tsect_crossing if the curve found is a "normal" crossing. Returns UW_tsect_boundary_crossing if the transversal 
        /// is found "near": either the next iso line in the surface1Point parameter's direction or the next iso line in the 
        /// otherSurfacePoint parameter's direction produces an intersection almost like the one found (within the absolute 
        /// limits of the 2D approximation's accuracy).
        /// </param>
        /// <param name="rdDeviation">
        /// Maximum deviation of the returned curves from the true intersection curve, measured  in the units of the parametric 
        /// space of this surface.
        /// </param>
        public void PointBasedSurfaceIntersect(IwExtent2d crUVDomain, IwSurface crOtherSurface, IwExtent2d crOtherUVDomain,
                   List<IwVector2d> crSurface1Points, List<IwVector2d> crSurface2Points, bool bExtendBeforeStart, bool bExtendAfterEnd,
                   IwVector3d? pOptStartDirection, double? pdOpt3DApproximationTol, double? pdOptAngleTolRadians, bool bAllowCurveCrossSeam, out IwBSplineCurve rp3DCurve,
                   out IwBSplineCurve rpSurface1UVCurve, out IwBSplineCurve rpSurface2UVCurve,
                   out IwTsectCurveType reCurveType, out double rdDeviation)
        {
            rp3DCurve = null;
            rpSurface1UVCurve = null;
            rpSurface2UVCurve = null;
            reCurveType = IwTsectCurveType.Crossing;
            rdDeviation = 0.0;

            
            List<IwTsectPnt> vTVertices = new List<IwTsectPnt>(10);
            
            // crSurface2Points is indexed by the same i, so it must have at least as many entries
            // as crSurface1Points.
            for (int i = 0; i < crSurface1Points.Count; ++i)
            {
                // Transfer the info 
                IwTsectPnt tPnt =  new IwTsectPnt();
                
                // Row 0 of the UV grid holds this surface's point and row 1 holds the other
                // surface's point.
                tPnt.m_vUVCurvePV[0, 0] = crSurface1Points[i];
                tPnt.m_vUVCurvePV[1, 0] = crSurface2Points[i];
                vTVertices.Add(tPnt);
            }

            IwAdvSurfaceIntersection pAdvSrfInt = new IwAdvSurfaceIntersection(this, crUVDomain, crOtherSurface, crOtherUVDomain);
            // The seam-crossing option is only switched on here. When the flag is false, the
            // intersector keeps its own setting.
            if (bAllowCurveCrossSeam)     
            {
                pAdvSrfInt.SetAllowCurveCrossSeam(true);
            }
            pAdvSrfInt.DoPointIntersection(vTVertices, bExtendBeforeStart, bExtendAfterEnd, pOptStartDirection, pdOpt3DApproximationTol, pdOptAngleTolRadians,
                                       out rp3DCurve, out rpSurface1UVCurve, out rpSurface2UVCurve,
                                       out reCurveType, out rdDeviation);
        }

        /// <summary>
        /// A simple class to check whether a curve is inside a particular surface.
        /// </summary>
        /// <param name="crUVDomain">
        /// The subdomain of this surface's domain to evaluate at.
        /// </param>
        /// <param name="crCurve">
        /// A 3D curve (the curve to check to see if it's inside the surface).
        /// </param>
        /// <param name="crInterval">
        /// The interval containing the 3D curve.
        /// </param>
        /// <param name="d3dTolerance">
        /// 3D tolerance.
        /// </param>
        /// <param name="rbFoundCoincidence">
        /// Whether the coincidence was found.
        /// </param>
        /// <param name="rSolution">
        /// The solution, if found.
        /// </param>
        public virtual void SimpleCoincidenceChecker(IwExtent2d crUVDomain, IwCurve crCurve, IwExtent1d crInterval, double d3dTolerance,
                                         out bool rbFoundCoincidence,  ref IwSolution rSolution)
        {

            rbFoundCoincidence = false;

            IwVector3d evalPoint = new IwVector3d();

            // The curve midpoint is located globally first. Later steps use local solves seeded
            // from the previous answer.
            crCurve.EvaluatePoint(crInterval.Evaluate(0.5), out evalPoint);
            using var v = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var solutionList);

            GlobalPointSolve(crUVDomain, IwSolverOperationType.Intersect, evalPoint, d3dTolerance, null, IwSolutionRequestedType.Single, solutionList);
            
            // If the curve midpoint does not lie on the surface, no coincidence is reported.
            if (solutionList.Count == 0)
            {
                return;
            }
            
            IwVector2d vUVMidStart = new IwVector2d(solutionList[0].m_vStart[0], solutionList[0].m_vStart[1]);

            IwVector2d vUVMidEnd = new IwVector2d(vUVMidStart);

            double dValueMidStart = 0.0;
            double dValueMidEnd = 0.0;

            // There are Degree + 5 marching steps, widening symmetrically around 0.5. For example,
            // a degree of 3 gives 8 steps, and step 0 samples 0.4375 and 0.5625.
            int marching_pts = crCurve.Degree + 5;

            // Start with the 3D midpoint and march outward towards the start and the end.
            for (int i = 0; i < marching_pts; i++)
            {
                double dStartIvPt = 0.5 - (1.0 + i) / marching_pts / 2.0;
                double dEndIvPt = 0.5 + (1.0 + i) / marching_pts / 2.0;
                // The last step is pinned to exactly 0 and 1, so both interval ends are always
                // tested.
                if (i == marching_pts - 1)
                {
                    dStartIvPt = 0.0;
                    dEndIvPt = 1.0;
                }
                IwVector3d v3dPoint = new IwVector3d();

                crCurve.EvaluatePoint(crInterval.Evaluate(dStartIvPt), out v3dPoint);
                IwSolution vUVRes = new IwSolution();


                // Solve the first point
                LocalPointSolve(crUVDomain, IwSolverOperationType.Minimize, v3dPoint, vUVMidStart, out var bResSolve, 
                    ref vUVRes);

                if (!bResSolve || vUVRes.m_vStart.m_dSolutionValue > d3dTolerance)
                {
                    GlobalPointSolve(crUVDomain, IwSolverOperationType.Intersect, v3dPoint, d3dTolerance, null,
                                     IwSolutionRequestedType.Single, solutionList);


                    if (solutionList.Count > 0)
                    {
                       vUVRes = solutionList[0];
                    }
                    else
                    {
                        return;
                    }

                }

                vUVMidStart.x = vUVRes.m_vStart[0];
                vUVMidStart.y = vUVRes.m_vStart[1];
                dValueMidStart = vUVRes.m_vStart.m_dSolutionValue;

                // Any sample beyond the tolerance stops the check, leaving rbFoundCoincidence
                // false and rSolution untouched.
                if (dValueMidStart > d3dTolerance)
                {
                    return;
                }

                // Solve the second point

                crCurve.EvaluatePoint(crInterval.Evaluate(dEndIvPt), out v3dPoint);

                // vUVRes is reused here, and its contents are overwritten by this solve.
                LocalPointSolve(crUVDomain, IwSolverOperationType.Minimize, v3dPoint, vUVMidEnd, out bResSolve, ref vUVRes);

                if (!bResSolve || vUVRes.m_vStart.m_dSolutionValue > d3dTolerance)
                {

                    GlobalPointSolve(crUVDomain, IwSolverOperationType.Intersect, v3dPoint, d3dTolerance, null,
                                     IwSolutionRequestedType.Single, solutionList);
                    
                    if (solutionList.Count > 0)
                    {
                       vUVRes = solutionList[0];

                    }
                    else
                    {
                        return;
                    }
                }

                vUVMidEnd.x = vUVRes.m_vStart[0];
                vUVMidEnd.y = vUVRes.m_vStart[1];
                dValueMidEnd = vUVRes.m_vStart.m_dSolutionValue;

                if (dValueMidEnd > d3dTolerance)
                {
                    return;
                }
            }
            rbFoundCoincidence = true;
            // Fill SolidsSharp data structure rSolution
            rSolution.m_eSolutionType = IwSolutionType.RangeOfValues;
            rSolution.m_vStart.m_dSolutionValue = dValueMidStart;

            rSolution.m_vStart[0] = crInterval.Min;
            rSolution.m_vStart[1] = vUVMidStart.x;
            rSolution.m_vStart[2] = vUVMidStart.y;

            rSolution.m_vEnd.m_dSolutionValue = dValueMidEnd;
            rSolution.m_vEnd[0] = crInterval.Max;
            rSolution.m_vEnd[1] = vUVMidEnd.x;
            rSolution.m_vEnd[2] = vUVMidEnd.y;

        }

        /// <summary>
        /// A type of snap-to function that takes a UV parameter
        /// and tries to snap it to a knot on the same surface.
        /// </summary>
        /// <param name="crUVOriginal">
        /// The original UV value to snap to a knot
        /// </param>
        /// <param name="dUVSnapTolerance">
        /// The tolerance to check for snapping in UV. If the value is within this
        /// distance on either (or both, or neither) U or V, it's snapped.
        /// </param>
        /// <param name="rUVSnapped">
        /// Return: the original point or (if snapped to a knot) the new point.
        /// </param>
        public void SnapToKnots(IwVector2d crUVOriginal, double dUVSnapTolerance, ref IwVector2d rUVSnapped)
        { 
           // This list is allocated once and then reused. GetKnots refills it for each direction.
           if (sKnots_SnapToKnots == null)
           {
               sKnots_SnapToKnots = new List<double>(256);
           }
           rUVSnapped = crUVOriginal;
           // The sentinel is larger than any real distance, so the first knot within tolerance
           // always wins the first comparison.
           double diff = 1.7976931348623158e307;
           var knots = sKnots_SnapToKnots;
           
           GetKnots(IwSrfParamType.UDirection, knots);
           for (int i = 0; i < knots.Count; ++i)
           {
               double d = Math.Abs(knots[i] - crUVOriginal.x);
               // Both comparisons are strict. A knot exactly at the tolerance distance is not
               // used, a tolerance of zero never snaps, and of two equally close knots the earlier
               // one is kept.
               if (d < diff && d < dUVSnapTolerance)
               {
                   rUVSnapped.x = knots[i];
                   diff = d;
               }
           }
           // The search restarts for V, so snapping in U and snapping in V are independent.
           diff = 1.7976931348623158e307;
           GetKnots(IwSrfParamType.VDirection, knots);
           for (int i = 0; i < knots.Count; ++i)
           {
               double d = Math.Abs(knots[i] - crUVOriginal.y);
               if (d < diff && d < dUVSnapTolerance)
               {
                   rUVSnapped.y = knots[i];
                   diff = d;
               }
           }            
        }
        
        /// <summary>
        /// Find the lines which are on the boundaries of undivided singly-periodic and doubly-periodic domains.
        /// </summary>
        static List<IwLine> BoundaryLines(in IwExtent2d uvDomain, bool uPeriodic, bool vPeriodic)
        {
            List<IwLine> resultLines = new List<IwLine>();

            // A surface with no periodic direction gets an empty list, not four nulls.
            if (!(uPeriodic || vPeriodic))
            {
                // Non-periodic surface boundaries will be handled by calling code.
                return resultLines;
            }
            // For double periodic, paired indices are the boundary lines opposite.

            IwVector3d uvMINMIN = new IwVector3d(uvDomain.Min.x, uvDomain.Min.y, 0.0); // uvmin point.
            IwVector3d uvMaxMIN = new IwVector3d(uvDomain.Max.x, uvDomain.Min.y, 0.0);
            IwVector3d uvMAXMAX = new IwVector3d(uvDomain.Max.x, uvDomain.Max.y, 0.0);
            IwVector3d uvMINMAX = new IwVector3d(uvDomain.Min.x, uvDomain.Max.y, 0.0);
            IwExtent1d localExt = new IwExtent1d(0.0, 1.0, false);
            // Line (min_uv along vdir, max_v)
            if (uPeriodic && !vPeriodic)
            {
                // This edge runs from (minU, minV) along +V. For example, on [0,2]x[0,3] it starts
                // at (0,0) and has length 3.
                resultLines.Add(new IwLine(uvMINMIN, IwVector3d.UnitY, localExt, uvMINMIN.DistanceBetween(uvMINMAX), 3));
                resultLines.Add(null);
                // (max_uv along -vdir, min_v)
                resultLines.Add(new IwLine(uvMAXMAX, -IwVector3d.UnitY, localExt, uvMaxMIN.DistanceBetween(uvMAXMAX), 3));
                resultLines.Add(null);
            }
            else if (!uPeriodic && vPeriodic)
            {
                resultLines.Add(null);
                // This edge runs from (minU, maxV) along +U. For example, on [0,2]x[0,3] it has
                // length 2.
                resultLines.Add(new IwLine(uvMINMAX, IwVector3d.UnitX, localExt, uvMAXMAX.DistanceBetween(uvMINMAX), 3));
                resultLines.Add(null);
                resultLines.Add(new IwLine(uvMaxMIN, -IwVector3d.UnitX, localExt, uvMaxMIN.DistanceBetween(uvMINMIN), 3));
            }
            else
            {
                resultLines.Add(new IwLine(uvMINMIN, IwVector3d.UnitY, localExt, uvMINMIN.DistanceBetween(uvMINMAX), 3));
                resultLines.Add(new IwLine(uvMINMAX, IwVector3d.UnitX, localExt, uvMAXMAX.DistanceBetween(uvMINMAX), 3));
                resultLines.Add(new IwLine(uvMAXMAX, -IwVector3d.UnitY, localExt, uvMaxMIN.DistanceBetween(uvMAXMAX), 3));
                resultLines.Add(new IwLine(uvMaxMIN, -IwVector3d.UnitX, localExt, uvMaxMIN.DistanceBetween(uvMINMIN), 3));
            }
            return resultLines;
        }
    }
}
