/*
 * Models a surface swept by moving a generator curve along a fixed extrusion vector. Evaluate
 * shows the surface is linear in the second parameter, with the extrusion vector as its only
 * nonzero derivative there. SwapUVFlag swaps which surface parameter belongs to the generator, and
 * most methods first put domains and parameter types into generator-first order, then swap results
 * back. InitDependantFields derives the planarity, curve normal, perpendicular flag and projected
 * curve from GenCurve, so it runs again whenever GenCurve is replaced. Point solves project the
 * test point along the extrusion, solve against a curve, then recover the linear parameter from a
 * closest point on a line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;
using Obtevia.Utils;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Surface
{
public partial class IwSurfOfExtrusion
           : IwAnalyticSurface
{
   /// <summary>
   /// Its length scales the linear parameter: Evaluate returns it unchanged as the first derivative
   /// in the linear direction, and ExtrusionLength multiplies its length by the linear span.
   /// </summary>
   private IwVector3d         m_extrusionVec;
   /// <summary>
   /// Stored in surface order, so when SwapUVFlag is set the generator's range sits in the v slot.
   /// </summary>
   private IwPeriodicUVDomain m_uvDomain;
   /// <summary>
   /// True when the generator lies in a plane within a tolerance of about 1e-10 times its
   /// approximate length; m_curveNormal then holds that plane's normal.
   /// </summary>
   private bool               m_planarGenerator;
   private IwVector3d         m_curveNormal;
   /// <summary>
   /// True only for a planar generator whose plane normal is parallel or antiparallel to the
   /// extrusion vector; point solves can then use the generator directly.
   /// </summary>
   private bool               m_perpendicular;
   /// <summary>
   /// Generator projected along the unit extrusion direction onto a plane through its start point.
   /// InitDependantFields builds it only when m_perpendicular is false.
   /// </summary>
   private IwCurve?           m_projectedCurve;

   /// <summary>
   /// Replacing this curve requires InitDependantFields afterwards, as CopyGenCurve does. During
   /// deserialization it is set through _setGenCurve.
   /// </summary>
   public IwCurve GenCurve { get; private set; }
   public IwSurfOfExtrusion(
      IwCurve?                               genCurve, 
      IwVector3d                             extrusionVec,
      IwPeriodicUVDomain                     analyticUVDomain,
      bool                                   swapUVFlag = false)
   {
      // Generator and vector are assigned before the domain and dependent fields are built,
      // because both of those read them.
      GenCurve       = genCurve;
      m_extrusionVec = extrusionVec;
      
      // A periodic generator's interval length becomes the periodic length of the generator slot.
      // For example, an unswapped periodic curve on [0, 2π] gives uLength = 2π and vLength = null.
      double? uLength = (!swapUVFlag) && GenCurve.IsPeriodic() ? GenCurve.NaturalInterval.Length : null;

      double? vLength = (swapUVFlag) && GenCurve.IsPeriodic() ? GenCurve.NaturalInterval.Length : null;
      
      // Only the min and max of analyticUVDomain are kept; periodicity comes from the generator
      // alone.
      m_uvDomain      = new IwPeriodicUVDomain(analyticUVDomain.Min, analyticUVDomain.Max, uLength, vLength);
      SwapUVFlag      = swapUVFlag;
      
      // Must run last, since it reads GenCurve and ExtrusionVec.
      InitDependantFields();
   }

   public IwSurfOfExtrusion(
      IwSurfOfExtrusion source) : base(source)
   {
      m_extrusionVec = source.m_extrusionVec;
      m_uvDomain     = source.m_uvDomain;
      SwapUVFlag     = source.SwapUVFlag;
      // The generator is copied, not shared, and InitDependantFields then builds a fresh projected
      // curve from that copy.
      GenCurve       = source.GenCurve?.Copy();
      InitDependantFields();
   }

   private void InitDependantFields()
   { 
      // Tolerance scales with curve size. For example, a curve of approximate length 100 gives tol
      // = 1e-8.
      double tol    = GenCurve.ApproximateLength(5) * 1e-10;
       m_planarGenerator = GenCurve.IsPlanar(tol, out _, out m_curveNormal);

      // Needs m_curveNormal from the planarity test above, so the order of these two steps
      // matters.
      m_perpendicular = 
         m_planarGenerator && 
         ExtrusionVec.IsBiparallel(m_curveNormal, 1e-10);

      // Only project when necessary
      if(!m_perpendicular)
      {
         // The unit direction serves as both projection direction and plane normal, so the
         // projection plane is perpendicular to the extrusion and passes through the generator's
         // start point.
         IwVector3d direction = ExtrusionVec;   direction.Unitize();
         GenCurve.CreatePlaneProjection(
             IwProjectionType.Parallel,
             GenCurve.StartPoint,
             direction,
             direction,
             out m_projectedCurve);
      }
   }
   /// <summary>
   /// Converted from the periodic domain on each call, in surface order.
   /// </summary>
   public override IwExtent2d NaturalUVDomain => m_uvDomain.ConvertToExtent2d();
   public override IwPeriodicUVDomain PeriodicUVDomain => m_uvDomain;
   public override IwExtent2d PeriodicUVDomainUnbounded
   {
      get
      {
         // Returns the trim bounds rather than the natural min and max.
         var trimMin = m_uvDomain.TrimMin;
         var trimMax = m_uvDomain.TrimMax;
         return new IwExtent2d(in trimMin, in trimMax);
      }
   }
   public override IwExtent2d GetUnboundDomain()
   {
      // Uses the analytic curve's unbounded interval when available; otherwise it uses the natural
      // interval.
      var  uInterval = ((GenCurve)as IwAnalyticCurve)?.GetUnboundInterval() ??
                       GenCurve.NaturalInterval;
      // The linear direction gets fixed bounds of ±1.234567e+06. The extent is built in
      // generator-first order and swapped at the end.
      var vInterval = new IwVector2d(uInterval.Min, -1.234567e+06);
      var vIntervalMax = new IwVector2d(uInterval.Max, 1.234567e+06);
      var result = new IwExtent2d(in vInterval, in vIntervalMax);
      return !SwapUVFlag ? result : result.GetSwapped();
   }

   public override bool InsideOutFlag
   {
      // Always reports false, and the setter ignores its value.
      get => false;
      set { }
   }
   protected override IwObject CloneImpl(Core.CloneUtils.CloneOpts? opts = null) => new IwSurfOfExtrusion(this);

   /// <summary>
   /// Extrusion vector length times the span of the linear parameter (x when swapped, y otherwise).
   /// For example, a vector of length 2 and a linear range of [0, 5] give 10.
   /// </summary>
   public double ExtrusionLength => m_extrusionVec.Length() * 
                                    (SwapUVFlag
             ? NaturalUVDomain.DiagonalVector.x
             : NaturalUVDomain.DiagonalVector.y);

   public override int GetDegree(IwSrfParamType eSurfParam)
   {
      // Maps the request to generator-first order, where the linear direction is VDirection.
      if (SwapUVFlag)
      {
         IwSrfParamTypeUtils.Swap(ref eSurfParam);
      }
      // The linear direction has degree 1 and the generator direction has the curve's degree.
      return eSurfParam switch
      {
         IwSrfParamType.VDirection => 1,
         _ => GenCurve.Degree,
      };
   }

   public IwVector3d ExtrusionVec => m_extrusionVec;

   protected override void TransformImpl(
      IwAxis2Placement rotateNMove, 
      IwVector3d?      optScale)
   {
      // The projected curve and the curve normal are transformed along with the generator so that
      // the point solves stay consistent.
      GenCurve.Transform(rotateNMove, optScale);
      m_projectedCurve?.Transform(rotateNMove, optScale);

      m_extrusionVec = rotateNMove.TransformVector(m_extrusionVec);
      m_curveNormal  = rotateNMove.TransformVector(m_curveNormal);

      // Without a scale, the parameter ranges are left unchanged.
      if (!optScale.HasValue)
      {
         return;
      }

      int generatorIndex = SwapUVFlag ? 1 : 0;
      // Scaling may change the generator's parameterization, so its range is re-read from the
      // curve.
      m_uvDomain = m_uvDomain.GetWithNewInterval(
         generatorIndex,
         GenCurve.NaturalInterval.Min, 
         GenCurve.NaturalInterval.Max);
      // The linear range is multiplied by the scale component of its own slot. For example, with
      // no swap, scale y = 2 turns [0, 3] into [0, 6].
      if (SwapUVFlag)
      {
         m_uvDomain = m_uvDomain.GetWithNewInterval(
            0,
            NaturalUVDomain.Min.x * optScale.Value.x,
            NaturalUVDomain.Max.x * optScale.Value.x);
         return;
      }
      m_uvDomain = m_uvDomain.GetWithNewInterval(
         1,
         NaturalUVDomain.Min.y * optScale.Value.y,
         NaturalUVDomain.Max.y * optScale.Value.y);
   }

   public override void TrimWithDomain(IwExtent2d trimUVDomain)
   {
      // The trim must lie inside the natural domain within 1e-10; otherwise an assertion fails.
      if (!trimUVDomain.IsContainedBy(NaturalUVDomain, 1e-10))
      {
         IwAssert.Fails();
      }

      // If the natural domain is also inside the trim, the two match within tolerance and nothing
      // is changed.
      if (NaturalUVDomain.IsContainedBy(trimUVDomain, 1e-10))
      {
         return;
      }
      
      using IwAObject.EditScoper editScoper = new(this);
      var trimMin = trimUVDomain.Min;
      var trimMax = trimUVDomain.Max;
      // The domain is narrowed first; the generator's STEP interval is then narrowed to the
      // generator part of the trim.
      m_uvDomain = m_uvDomain.GetWithMinMax(trimMin, trimMax);

      var generatorInterval = (SwapUVFlag)
          ? new IwExtent1d(trimMin.y, trimMax.y)
          : new IwExtent1d(trimMin.x, trimMax.x);

      GenCurve.AdjustSTEPInterval(generatorInterval);
   }

   internal override void ComputeGridKnots(TessellationTolerances tolerances, List<double> uGridKnots, List<double> vGridKnots)
   {
      // An angle tolerance of zero means no angle limit; otherwise the radians are converted to
      // degrees for the subdivision.
      var maxAdjacentAngle = (tolerances.AngleInRadians == 0.0) ?
         double.MaxValue :
         IwMath.RadiansToDegrees(tolerances.AngleInRadians);

      // The subdivision uses the generator's interval, which is the y interval when the parameters are swapped.
      using var checkOutIntervals = ObjectPool.CheckoutList<IwExtent1d>(32, out var vertParIntervals);
      GenCurve.SubdivideToTolerances(SwapUVFlag ? NaturalUVDomain.GetYInterval() : NaturalUVDomain.GetXInterval(),
                                     maxAdjacentAngle,
                                     tolerances.ChordHeight,
                                     tolerances.MaximumSideLength3D,
                                     1,
                                     tolerances.MinimumSideLength3D,
                                     tolerances.MinimumSideLengthRatioUV,
                                     vertParIntervals);

      // The linear direction is straight, so it gets only its two end knots.
      if (!SwapUVFlag)
      {
         vGridKnots.Clear(); vGridKnots.Add(NaturalUVDomain.Min.y); vGridKnots.Add(NaturalUVDomain.Max.y);
      }
      else
      {
         uGridKnots.Clear(); uGridKnots.Add(NaturalUVDomain.Min.x); uGridKnots.Add(NaturalUVDomain.Max.x);
      }
      // The generator's knots are the first interval's start followed by every interval's end. For
      // example, intervals [0,1] and [1,2.5] give 0, 1, 2.5.
      var paramKnots = SwapUVFlag ? vGridKnots : uGridKnots;
      paramKnots.Clear();
      paramKnots.Add(vertParIntervals[0].Min);
      for (int knotIndex = 0; knotIndex < vertParIntervals.Count; knotIndex++)
      {
         paramKnots.Add(vertParIntervals[knotIndex].Max);
      }
   }

   public override IwExtent3d? CalculateBoundingBox(in IwExtent2d domain, bool tightBBox = false)
   {
      // GetBoundingPoints works in generator-first order, so the domain is swapped first when
      // needed.
      var analyticDomain = SwapUVFlag ? domain.GetSwapped() : domain;
      using var checkOutPoints = ObjectPool.CheckoutList<IwVector3d>(16, out var points);
      GetBoundingPoints(analyticDomain, points);
      var bBoxBuilder = new IwExtent3dBuilder();
      bBoxBuilder.AddPoints(points);
      // The box is built only from the bounding points collected above.
      return bBoxBuilder.ToExtent();
   }
   
   public override IwPseudoBox? CalculatePseudoBox(
      in IwExtent2d domain, 
      bool tightBBox,
      in IwBasis    basis)
   {
      IwPseudoBoxBuilder pseudoBoxBuilder = new(basis);
      // Uses the same bounding points as CalculateBoundingBox, added to a box aligned with the
      // given basis.
      var analyticDomain = SwapUVFlag ? domain.GetSwapped() : domain;
      using var checkoutPoints = ObjectPool.CheckoutList<IwVector3d>(
         16, 
         out var points);
      GetBoundingPoints(analyticDomain, points);
      for(int i = 0; i < points.Count; i++)
      {
         var p = points[i];
         pseudoBoxBuilder.AddPoint(in p);
      }
      return pseudoBoxBuilder.ToPseudoBox();
   }
   public override void AdjustSTEPUVDomain(IwPeriodicUVDomain newSTEPUVDomain)
      => AdjustSTEPUVDomain(newSTEPUVDomain.ConvertToExtent2d());
   public override void AdjustSTEPUVDomain(IwExtent2d newSTEPUVDomain)
   { 
      // Mutual containment within 1e-10 means the domains match, so no edit is made.
      if ((newSTEPUVDomain.IsContainedBy(NaturalUVDomain, 1e-10)) &&
          (NaturalUVDomain.IsContainedBy(newSTEPUVDomain, 1e-10)))
      {
         return;
      }

      using IwAObject.EditScoper editScoper = new(this);
      // Replaces the whole domain from the extent. Unlike TrimWithDomain, this leaves the
      // generator's interval unchanged.
      m_uvDomain = new IwPeriodicUVDomain(in newSTEPUVDomain);
   }

   /*/
    *
    *  Method   : IwSurfOfExtrusion::CreateIsoparametricCurve
    *
    *  Purpose  : This function will create an analytic iso-parametric curve
    *             (edge) for the given surface.
    *
    *  Input    : eSurfParam    - Surface parameter
    *             dIsoParameter - Value of the surface parameter corresponding
    *                             to edge being constructed
    *
    *  Output   : newIsoCurve   - Newly-created isoparametric edge
    *
    *  Exceptions : any number
    *
   /*/
   public override void CreateIsoParametricCurve(
      IwSrfParamType         eSurfParam, 
      double                 isoParameter,
      double                 tolerance3d, 
      out IwCurve            newIsoCurve,
      IwExtent2d?            optDomain)
   {
      // An absent domain defaults to the natural domain. After the swap, UDirection means a fixed
      // generator parameter.
      var domain = optDomain ?? NaturalUVDomain;
      if (SwapUVFlag)
      {
         domain = domain.GetSwapped();
         IwSrfParamTypeUtils.Swap(ref eSurfParam);
      }

      switch(eSurfParam)
      {
         case IwSrfParamType.UDirection:
            // A fixed generator parameter gives a line through the generator point along the unit
            // extrusion direction. The line spans the linear interval with the vector length as
            // its scale.
            IwVector3d direction = m_extrusionVec; direction.Unitize();
            newIsoCurve = new IwLine(GenCurve.EvaluatePoint3d(isoParameter),
                                      direction,
                                      domain.GetYInterval(),
                                      m_extrusionVec.Length(), IwConstants.IW_SP_3D);
            break;

         default:
            // A fixed linear parameter gives a generator copy at that parameter, trimmed to the
            // generator interval.
            CreateGeneratorFromDistance(isoParameter, out newIsoCurve);
            var trimInterval = domain.GetXInterval();
            newIsoCurve.Trim(ref trimInterval);
            break;
      }
   }

   public override void STEPInversion(
       IwPeriodicUVDomain analDomain, 
       IwVector3d pointOnSurf, 
       double tol3d, 
       out IwVector2d analUVParameter,
       out IwLocationType location)
   {
      // Delegates after converting the periodic domain to an extent.
      STEPInversion(analDomain.ConvertToExtent2d(), pointOnSurf, tol3d, 
                    out analUVParameter, out location);
   }

   public virtual void STEPInversion(
       IwExtent2d            analDomain, 
       IwVector3d            pointOnSurf, 
       double                tolDistance, 
       out IwVector2d        analUVParameter,
       out IwLocationType    reLocation)
   {
      // The location is always reported as Interior.
      reLocation = IwLocationType.Interior;
      using var checkOutSolutions = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);

      // Intersects the line through the point along the extrusion vector with the surface over its
      // natural domain.
      GlobalLineIntersect(NaturalUVDomain, pointOnSurf, m_extrusionVec, null, true, tolDistance, solutions);

      // Exactly one solution, at line parameter 0, is required, meaning the point itself lies on
      // the surface; otherwise an assertion fails.
      if (solutions.Count != 1 || !solutions[0].m_vStart[0].Equal(0.0, 1e-10))
      {
         IwAssert.Fails();
      }
      // Variables 1 and 2 of the solution are the surface parameters; they are reordered when
      // SwapUVFlag is set.
      analUVParameter = this.SwapUVFlag == false
          ? new IwVector2d(solutions[0].m_vStart[1], solutions[0].m_vStart[2])
          : new IwVector2d(solutions[0].m_vStart[2], solutions[0].m_vStart[1]);
   }

   public override IwSurface CreateMirrorSurface(in IwAxis2Placement mirrorPlane)
   {
      // The generator and the extrusion vector are mirrored through the same plane, and the new
      // surface keeps this surface's swap flag.
      IwCurve mirrorGenCurve = GenCurve.CreateMirrorCurve(mirrorPlane);
      var extrusionVec = mirrorPlane.MirrorVector(m_extrusionVec);
      // The mirrored generator may carry a new parameter interval, so the u range comes from it
      // while the linear range is kept; the domain is built unswapped and swapped afterwards.
      var mirrorUVDomain = new IwPeriodicUVDomain(
          new IwVector2d(
              x : mirrorGenCurve.NaturalInterval.Min,
              y : SwapUVFlag ? m_uvDomain.Min.x : m_uvDomain.Min.y),
          new IwVector2d(
              x : mirrorGenCurve.NaturalInterval.Max,
              y : SwapUVFlag ? m_uvDomain.Max.x : m_uvDomain.Max.y),
          null,
          null);
      if (SwapUVFlag)
      {
         mirrorUVDomain = mirrorUVDomain.GetWithSwappedUV();
      }
      return new IwSurfOfExtrusion(mirrorGenCurve,
                                   extrusionVec,
                                   mirrorUVDomain,
                                   SwapUVFlag);
   }
   
   /*/
    *
    *  Method   : IwSurfOfExtrusion::Evaluate
    *
    *  Purpose  : This function evaluates the surface and its derivatives at the
    *             given parameters.
    *
    *  Input    : aUVPar          - Parameters to evaluate
    *             highestUDeriv   - Highest derivative in u-direction to be evaluated
    *             highestVDeriv   - Highest derivative in v-direction to be evaluated
    *             uFromLeft       - Whether to approaching u-parameter from left
    *             vFromLeft       - Whether to approaching v-parameter from left
    *             onlyUpperHalf   - Whether to evaluate only upper half
    *
    *  Output   : apPVDerivatives - Storage for derivatives
    *
   /*/
   public override void Evaluate(
      IwVector2d                       uvPar,
      int                              highestUDeriv,
      int                              highestVDeriv,
      bool                             uFromLeft,
      bool                             vFromLeft,
      bool                             onlyUpperHalf,
      Span2d<IwVector3d>               derivatives)
   {
      // Derivative orders and approach sides are swapped so the code below can treat the first
      // pair as the generator's.
      if (SwapUVFlag)
      {
         (highestUDeriv, highestVDeriv) = (highestVDeriv, highestUDeriv);
         (uFromLeft, vFromLeft) = (vFromLeft, uFromLeft);
      }

      // Parameters outside the domain by more than 1e-10 are clamped to the domain before
      // evaluation.
      if (!m_uvDomain.ContainsPoint2d(uvPar, 1e-10))
      {
         uvPar = m_uvDomain.ClampPoint2d(uvPar);
      }
      EvaluatePoint(uvPar, out var point);
      derivatives[0, 0] = point;
      if (highestUDeriv > 0)
      {
         Span<IwVector3d> curveDerivs = stackalloc IwVector3d[highestUDeriv + 1];
         // The generator is evaluated at whichever coordinate holds its parameter: y when swapped,
         // x otherwise.
         GenCurve.Evaluate((SwapUVFlag) ? uvPar.y : uvPar.x, highestUDeriv, uFromLeft, curveDerivs);

         for (int i = 1; i <= highestUDeriv; i++)
         {
            // Generator derivatives go in the generator's own slot: row index when unswapped,
            // column index when swapped.
            if (SwapUVFlag)
            {
               derivatives[0, i] = curveDerivs[i];
            }
            else
            {
               derivatives[i, 0] = curveDerivs[i];
            }
         }
      }

      // The first derivative along the linear direction is the extrusion vector itself.
      if (highestVDeriv > 0)
      {
         if (SwapUVFlag)
         {
            derivatives[1, 0] = m_extrusionVec;
         }
         else
         {
            derivatives[0, 1] = m_extrusionVec;
         }
      }

      // The surface is linear in that direction, so every higher linear derivative is zero.
      for (int vIndex = 2; vIndex <= highestVDeriv; vIndex++)
      {
         if (SwapUVFlag)
         {
            derivatives[vIndex, 0] = IwVector3d.Zero;
         }
         else
         {
            derivatives[0, vIndex] = IwVector3d.Zero;
         }
      }
   }
   
   /*/
    *
    *  Method   : IwSurfOfExtrusion::GlobalPointSolveImpl
    *
    *  Purpose  : This function performs global solve on test point.
    *             i) minimize: the point closest to the test point.
    *             ii) intersect: the point intersecting test point within distTol.
    *             iii) Normalize: Move the test point to be on the surface.
    *             iv) Maximize: the point that is maximum distance from the test point.
    *
    *  Input    : uvDomain - the parameter domain needs to be solved.
    *             solverOperation - to intersect, minimize or maximize
    *             test_point - the test_point for solve.
    *             distTol - distance tolerance of the solution from the test point
    *                       but ignored for maximize operation 
    *             targetDistance - target distance
    *
    *  Output   : solutions - solutions that meet the operation specified.
    *
    *  Returns  : True if globalPointSolve succeeded and the solution is valid.
    *
    *  Exceptions : none.
    *
   /*/
   protected override bool GlobalPointSolveImpl(
      IwExtent2d uvDomain,
      IwSolverOperationType solverOperation,
      IwVector3d testPoint,
      double distTol,
      double? optTargetDistance,
      IwSolutionRequestedType solutionRequested,
      List<IwSolution> solutions)
   {
      // Any other operation returns false and leaves the solutions list untouched.
      if (solverOperation != IwSolverOperationType.Intersect &&
          solverOperation != IwSolverOperationType.Minimize &&
          solverOperation != IwSolverOperationType.Normalize &&
          solverOperation != IwSolverOperationType.Maximize)
      {
         return false;
      }

      solutions.Clear();

      using var checkoutInternalCurveSolns = ObjectPool.CheckoutList<IwSolution>(4, out var internalCurveSolns);
      using var checkoutExternalCurveSolns = ObjectPool.CheckoutList<IwSolution>(4, out var externalCurveSolns);

      var analyticDomain = SwapUVFlag ? uvDomain.GetSwapped() : uvDomain;
      // External-curve solves run for every operation except Intersect when the generator is not
      // perpendicular, and always for Maximize. Internal solves run for every operation except
      // Maximize.
      bool shouldDoExternalSolves = 
          (solverOperation != IwSolverOperationType.Intersect && !m_perpendicular) ||
          (solverOperation == IwSolverOperationType.Maximize);
      if(shouldDoExternalSolves)
      {
         PointSolveForExternalCurves(uvDomain, solverOperation, testPoint, distTol,
                                    optTargetDistance, solutionRequested, externalCurveSolns);
      }

      bool shouldDoInternalSolves = solverOperation != IwSolverOperationType.Maximize;
      if(shouldDoInternalSolves)
      {
         PointSolveForInternalCurves(uvDomain, solverOperation, testPoint, distTol,
                                    optTargetDistance, solutionRequested, internalCurveSolns);
      }
      // Internal solutions are visited first, then external ones, through a single index across
      // both lists.
      for (int i = 0; i < internalCurveSolns.Count + externalCurveSolns.Count; i++)
      {
         IwSolution curveSolution = (i < internalCurveSolns.Count)
             ? internalCurveSolns[i]
             : externalCurveSolns[i - internalCurveSolns.Count];

         double curveParam = curveSolution.m_vStart[0];

         // If no internal curve loop solns or if this is an internal soln then ignore...
         // ... Or If internal curves and this external soln is a duplicate of an internal soln.
         bool isDuplicateExternalSoln =
             internalCurveSolns.Count > 0 &&
             i >= internalCurveSolns.Count &&
             internalCurveSolns.Any(sol => curveParam.Equal(sol.m_vStart[0], 1e-10));

         if (isDuplicateExternalSoln)
         {
            continue;
         }

         double linearParameter;
         // The linear parameter comes from the closest point to the test point on the line through
         // the generator point along the extrusion. For Maximize it is taken from the solution's
         // second variable instead.
         if (solverOperation != IwSolverOperationType.Maximize)
         {
            IwGeometryUtilities.LineClosestPoint(
               GenCurve.EvaluatePoint(curveParam), 
               ExtrusionVec, testPoint, 
               out linearParameter);
         }
         else
         {
            linearParameter = curveSolution.m_vStart[1];
         }

         // The distance tolerance is converted to parameter units. For example, distTol 0.01 with
         // a vector of length 2 gives 0.005.
         if (!analyticDomain.GetYInterval().ContainsValue(
                linearParameter, 
                distTol / ExtrusionVec.Length()))
         {
            // An out-of-range Intersect candidate is dropped; for the other operations, the linear
            // parameter is clamped to the range.
            if (solverOperation == IwSolverOperationType.Intersect)
            {
               continue;
            }
            linearParameter = analyticDomain.GetYInterval().ClampValue(linearParameter);
         }

         // Parameters are put back into surface order.
         IwVector2d local_parameters =
             new(SwapUVFlag ? linearParameter : curveParam,
                 SwapUVFlag ? curveParam : linearParameter);

         var local_sol_point = EvaluatePoint(local_parameters);

         var solPointDist = local_sol_point.DistanceBetween(testPoint);

         // Intersect keeps a candidate only if it lies within distTol of the test point; the other
         // operations keep every candidate.
         if (solverOperation != IwSolverOperationType.Intersect ||
             DoubleCompare.Zero(solPointDist, distTol))
         {
            IwSolution new_sol = default;
            new_sol.m_eSolutionType = curveSolution.m_eSolutionType;
            new_sol.m_lNumObjects = 1;
            new_sol.m_apObjects[0] = this;
            new_sol.m_apNodes[0] = default;
            new_sol.m_lNumVariables = 2;
            new_sol.m_vStart[0] = local_parameters.x;
            new_sol.m_vStart[1] = local_parameters.y;
            new_sol.m_vStart.m_dSolutionValue = solPointDist;
            solutions.Add(new_sol);
         }
      }


      // No candidates still counts as a successful solve.
      if (solutions.Count == 0)
      {
         return true;
      }

      // Only candidates within distTol of the best distance survive. For example, with Minimize
      // and distTol 1e-3, distances 3.0, 3.0000001 and 5 keep the first two.
      double solDist =
         (solverOperation == IwSolverOperationType.Maximize)
             ?solutions.Max(sol => sol.m_vStart.m_dSolutionValue)
             :solutions.Min(sol => sol.m_vStart.m_dSolutionValue);

      solutions.RemoveAll(sol => !sol.m_vStart.m_dSolutionValue.Equal(solDist, distTol));

      // A Single request keeps only the first survivor.
      if (solutionRequested == IwSolutionRequestedType.Single && solutions.Count > 1)
      {
         solutions.RemoveRange(1, solutions.Count - 1);
      }

      return true;
   }

   protected void PointSolveForInternalCurves(
      IwExtent2d uvDomain,
      IwSolverOperationType solverOperation,
      IwVector3d testPoint,
      double distTol,
      double? optTargetDistance,
      IwSolutionRequestedType solutionRequested,
      List<IwSolution> solutions)
   {
      solutions.Clear();

      var analyticDomain = SwapUVFlag ? uvDomain.GetSwapped() : uvDomain;
      using var checkoutSolutions = ObjectPool.CheckoutList<IwSolution>(2, out var curveSolutions);

      // Projects the test point onto a plane through the generator's start point, using the
      // extrusion vector for both projection arguments, to match how the projected curve was
      // built.
      IwVector3d projectedP = testPoint.ParallelProjectionToPlane(
          m_extrusionVec, m_extrusionVec, GenCurve.StartPoint);
      // When the generator is perpendicular, it lies in that plane, so the generator itself is
      // solved over its domain interval.
      if (m_perpendicular)
      {
         GenCurve.GlobalPointSolve(analyticDomain.GetXInterval(),
                                   solverOperation,
                                   projectedP,
                                   distTol,
                                   default,
                                   IwVector3d.Zero,
                                   solutionRequested,
                                   curveSolutions);
         solutions.AddRange(curveSolutions);
      }
      else
      {
         // Otherwise the projected curve is solved over its full interval, and all solutions are
         // requested so that none are lost before mapping back.
         m_projectedCurve.GlobalPointSolve(m_projectedCurve.NaturalInterval,
                                           solverOperation,
                                           projectedP,
                                           distTol,
                                           default,
                                           IwVector3d.Zero,
                                           IwSolutionRequestedType.All,
                                           curveSolutions);
         // For a B-spline projection, the projected-curve parameters are returned as they are.
         if (m_projectedCurve is IwBSplineCurve)
         {
            solutions.AddRange(curveSolutions);
            return;
         }

         for (int i = 0; i < curveSolutions.Count; i++)
         {
            IwSolution sol = curveSolutions[i];
            // Each solution point is projected back onto the generator's plane and dropped onto
            // the generator to get a generator parameter. Solutions whose drop is invalid are
            // discarded.
            IwVector3d projCurveEvalPtAgain = m_projectedCurve.EvaluatePoint(sol.m_vStart[0]);
            IwVector3d origCurvePoint = projCurveEvalPtAgain.ParallelProjectionToPlane(
               m_curveNormal, m_extrusionVec, GenCurve.StartPoint);
            bool validSoln;
            double solParam, epsilon;
            GenCurve.DropPoint(origCurvePoint, distTol, out validSoln, out solParam, out epsilon);
            if (validSoln)
            {
               sol.m_vStart[0] = solParam;
               solutions.Add(sol);
            }
         }
      }
   }
   
   public override void SplitAt(
      double         param,
      IwSrfParamType surfParam,
      out IwSurface? leftSurface,
      out IwSurface? rightSurface)
    {
        // Both outputs are null until one of the branches below sets them.
        leftSurface = null;
        rightSurface = null;
        IwPeriodicUVDomain domain = m_uvDomain;
        if (SwapUVFlag)
        {
            domain = domain.GetWithSwappedUV();
            IwSrfParamTypeUtils.Swap(ref surfParam);
        }

        // A split along the extrusion copies the same generator; a split along the generator cuts
        // a copy of the curve and takes each half's interval as the new u range.
        if (surfParam == IwSrfParamType.VDirection)
        {
            // A linear split at param divides the linear range. For example, [0,10] split at 4
            // gives [0,4] and [4,10]; the generator range is unchanged.
            IwPeriodicUVDomain leftSplitDomain = new (
                new IwVector2d(domain.Min.x, domain.Min.y),
                new IwVector2d(domain.Max.x, param),
                null,
                null);
            IwPeriodicUVDomain rightSplitDomain = new IwPeriodicUVDomain(
                new IwVector2d( domain.Min.x, param),
                new IwVector2d(domain.Max.x, domain.Max.y),
                null,
                null);
            // The halves are built in generator-first order, so they are swapped back to surface
            // order.
            if (SwapUVFlag)
            {
                leftSplitDomain = leftSplitDomain.GetWithSwappedUV();
                rightSplitDomain = rightSplitDomain.GetWithSwappedUV();
            }
            leftSurface = new IwSurfOfExtrusion(GenCurve.Copy(), m_extrusionVec, leftSplitDomain, SwapUVFlag);
            rightSurface = new IwSurfOfExtrusion(GenCurve.Copy(), m_extrusionVec, rightSplitDomain, SwapUVFlag);
            return;
        }      

        // Splitting a copy leaves this surface's generator untouched. The copy becomes the left
        // half and rightSplitCurve the right half.
        GenCurve.Copy(out var uCopy);
        uCopy.CreateBySplitCurve(
            param, 
            out IwCurve rightSplitCurve);

        IwPeriodicUVDomain leftUVDomain = new (
           new IwVector2d(
              uCopy.STEPInterval.Min, 
              domain.Min.y),
           new IwVector2d(
                 x: uCopy.STEPInterval.Max, 
                 y: domain.Max.y),
           null,
           null);
        IwPeriodicUVDomain rightUVDomain = new (
            new IwVector2d(
                x: rightSplitCurve.STEPInterval.Min, 
                y: domain.Min.y),
            new IwVector2d(
                x: rightSplitCurve.STEPInterval.Max, 
                y: domain.Max.y),
            null,
            null);
        
        if(SwapUVFlag)
        {
            leftUVDomain = leftUVDomain.GetWithSwappedUV();
            rightUVDomain = rightUVDomain.GetWithSwappedUV();
        }

        leftSurface = new IwSurfOfExtrusion(uCopy, m_extrusionVec, 
            leftUVDomain, SwapUVFlag);
        rightSurface = new IwSurfOfExtrusion(rightSplitCurve, m_extrusionVec, 
            rightUVDomain, SwapUVFlag);
   }

    public bool SameGeometryWithPlane(
            IwSurface otherSurface,
            double distTol,
            out double maxDistanceBetween,
            out bool oppositeOrientation)
    {
        maxDistanceBetween = 0.0;
        oppositeOrientation = false;

        // Only a plane whose generator is a line can match; any other case returns false with zero
        // outputs.
        if (otherSurface is not IwPlane otherPlane || !GenCurve.IsLine())
        {
            return false;
        }

        // Measures the plane distance of the surface points at the natural domain's min and max
        // corners.
        IwGeometryUtilities.PlanePointDistance(
            otherPlane.Point, otherPlane.Normal, EvaluatePoint(NaturalUVDomain.Min), out double minPointDistance);
        IwGeometryUtilities.PlanePointDistance(
            otherPlane.Point, otherPlane.Normal, EvaluatePoint(NaturalUVDomain.Max), out double maxPointDistance);
        // Both corner distances must be within distTol, otherwise the method returns false.
        maxDistanceBetween = Math.Max(minPointDistance, maxPointDistance);

        if (!maxDistanceBetween.Zero(distTol))
        {
            return false;
        }

        // The normal at the min corner must be parallel or antiparallel to the plane normal within
        // 1e-5. Antiparallel is reported as opposite orientation.
        var surfNormal = EvaluateNormal(NaturalUVDomain.Min, true, true);
        oppositeOrientation = surfNormal.IsAntiparallel(otherPlane.Normal, angularTol: 1E-5);
        if (!oppositeOrientation && !surfNormal.IsParallel(otherPlane.Normal, angularTol: 1E-5))
        {
            return false;
        }

        return true;
    }

    public override bool UnionCoincidenceDomains(IwSurface pSurface)
    {
        // Only another extrusion surface whose vector is parallel within an angular tolerance of
        // 1e-5 can be merged.
        if (pSurface is not IwSurfOfExtrusion surfOfRev)
        {
            return false;
        }

        if (!ExtrusionVec.IsParallel(surfOfRev.ExtrusionVec, angularTol: 1E-5))
        {
            return false;
        }

        // Uses this face's tolerance, then the other face's, and falls back to 1e-10.
        double tol = OwningFace?.Tolerance ?? surfOfRev.OwningFace?.Tolerance ?? 1E-10;   
        
        using var __ = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
        
        GenCurve.GlobalCoincidenceChecker(
       GenCurve.NaturalInterval, surfOfRev.GenCurve, surfOfRev.GenCurve.NaturalInterval, tol,
       out bool retFlag, solutions);

        // A merge is possible only when the checker reports a coincident range of values.
        if (retFlag || solutions[0].m_eSolutionType != IwSolutionType.RangeOfValues)
        {
            return false;
        }

        // Variable 0 is a parameter on this generator and variable 1 a parameter on the other
        // surface's generator.
        IwExtent1d curveResultInterval = new(solutions[0].m_vStart[0], solutions[0].m_vEnd[0]), 
                vResultInterval = new(solutions[0].m_vStart[1], solutions[0].m_vEnd[1]);

        // Despite its name, uInterval holds each surface's linear interval, chosen by its own swap
        // flag.
        var uInterval = 
            (SwapUVFlag)? m_uvDomain.UInterval : m_uvDomain.VInterval;
        var otherUInterval = 
            (surfOfRev.SwapUVFlag)? surfOfRev.m_uvDomain.UInterval :surfOfRev.m_uvDomain.VInterval;
        
        var thisVInterval = new IwExtent1d(uInterval.Min, uInterval.Max, true);
        var thatVInterval = new IwExtent1d(otherUInterval.Min, otherUInterval.Max, true);
        // The merged surface spans the union of both linear intervals.
        var resultVInterval = thisVInterval.Union(thatVInterval);

        // If the coincidence covers this whole generator, the other surface's generator is kept
        // and copied here; if it covers the other's whole generator, the reverse happens.
        // Otherwise nothing is merged.
        if(curveResultInterval.Equal(GenCurve.NaturalInterval, 1e-10))
        {
            CopyGenCurve(surfOfRev, this, in resultVInterval);
        }
        else if(vResultInterval.Equal(surfOfRev.GenCurve.NaturalInterval, 1e-10))
        {
            CopyGenCurve(this, surfOfRev, in resultVInterval);
        }
        else
        {
            return false;
        }
        
        return true;

    }
    
    static void CopyGenCurve(
        IwSurfOfExtrusion from, IwSurfOfExtrusion to,
        in IwExtent1d     resultVInterval)
   {
      // The new domain pairs the source generator's interval with the merged linear interval, in
      // generator-first order.
      IwPeriodicExtent1d thisVInterval = new (
         from.GenCurve.NaturalInterval),
                thatVInterval = new(resultVInterval);
      var uvDomain = new IwPeriodicUVDomain(
         thisVInterval, thatVInterval);

      using var thisEditScoper = new IwAObject.EditScoper(from);
      // The source surface keeps its generator but takes the merged domain, swapped to its own
      // order.
      from.m_uvDomain = uvDomain;
         if(from.SwapUVFlag)
         {
            from.m_uvDomain = from.m_uvDomain.GetWithSwappedUV();
         }
      using var otherEditScoper = new IwAObject.EditScoper(to);
      // The target gets a copy of the source generator, so its dependent fields must be rebuilt
      // before it is used.
      to.GenCurve = from.GenCurve.Copy();
      to.InitDependantFields();
      // The target takes the same merged domain, swapped to the target's own order.
      to.m_uvDomain = uvDomain;
         if(to.SwapUVFlag)
         {
            to.m_uvDomain = to.m_uvDomain.GetWithSwappedUV();
         }
   }
   /*
    *
    *  Method   : IwSurfOfExtrusion::SwapUV
    *
    *  Purpose  : This function will swap the direction of the surface
    *             parameters, i.e., the surface parameter u would then
    *             represent the linear parameter and the surface parameter
    *             v would represent the curve parameter.
    *
    *  Input    : none
    *
    *  Output   : none
    *
    *  Returns  : void
    *
    *  Exceptions :
    *
   */
   public override void SwapUV()
   {
      // Only the flag and the domain change; the generator and the vector stay the same, so the
      // surface shape is kept and only the parameter order flips.
      using var editScoper = new IwAObject.EditScoper(this);
      SwapUVFlag = !SwapUVFlag;
      m_uvDomain = m_uvDomain.GetWithSwappedUV();
   }

   public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
   {
      // The write order here must match ReadFields: base, vector, domain, flag, then the generator
      // reference.
      base.WriteFields(writer, opts);
      SerializationUtilities.Write(writer, m_extrusionVec, 3);
      SerializationUtilities.Write(writer, m_uvDomain);
      writer.Write(SwapUVFlag);
      // Written as an owner reference, so the generator is stored with this surface.
      writer.WriteReference(GenCurve, ERefType.eOwner);
   }

   public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
   {
      base.ReadFields(reader, opts);
      m_extrusionVec = SerializationUtilities.ReadVector3d(reader, 3);
      m_uvDomain = SerializationUtilities.ReadPeriodicUVDomain(reader);
      SwapUVFlag = reader.ReadBoolean();
      // The generator arrives later through _setGenCurve, so the dependent fields cannot be
      // computed here.
      reader.ReadReference(this, _setGenCurve);
   }

   public override SerializationType ObjectType() => SerializationType.eSurfOfExtrusion;
   
   /// <summary>
   /// Dependent fields are built here, once references, including GenCurve, have been resolved.
   /// </summary>
   public override bool OnInitReferences()
   {
      if (!base.OnInitReferences())
      {
         return false;
      }
      InitDependantFields();
      return true;
   }

   /// <summary>
   /// Used only by Read, which fills the fields through Init.
   /// </summary>
   private IwSurfOfExtrusion() { }
   public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
   {
       // Creates an empty instance and lets Init read its fields.
       return new IwSurfOfExtrusion().Init(reader, opts);
   }

   public override ManagedObjectPool.Checkout PooledCreateIsoParametricCurve(
      IwSrfParamType eSurfParam, 
      double isoParameter,
      double tolerance3d, 
      out IwCurve    newIsoCurve,
      IwExtent2d?    optDomain)
   {
      // Same flow as CreateIsoParametricCurve, but the curve comes from pooled creation and the
      // returned checkout holds it.
      var domain = optDomain ?? NaturalUVDomain;
      if (SwapUVFlag)
      {
         domain = domain.GetSwapped();
         IwSrfParamTypeUtils.Swap(ref eSurfParam);
      }

      ManagedObjectPool.Checkout checkout;
      switch(eSurfParam)
      {
         case IwSrfParamType.UDirection:
            IwVector3d direction = m_extrusionVec; direction.Unitize();
            checkout = IwLine.PooledCreate(
                GenCurve.EvaluatePoint3d(isoParameter),
                direction,
                domain.GetYInterval(),
                m_extrusionVec.Length(),
                3,
                out IwLine isoLine);
            newIsoCurve = isoLine;
            break;

         default:
            checkout = PooledCreateGeneratorFromDistance(isoParameter, out newIsoCurve);
            var trimInterval = domain.GetXInterval();
            newIsoCurve.Trim(ref trimInterval);
            break;
      }
      return checkout;
   }

   /// <summary>
   /// Reader callback that sets the generator. A referenced object that is not an IwCurve leaves
   /// GenCurve null.
   /// </summary>
   static Action<IwObject, IwObject> _setGenCurve = (surfOfExtrusion, obj) 
      => ((IwSurfOfExtrusion)surfOfExtrusion).GenCurve = obj as IwCurve;
}
}
