using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{

	public partial class IwCurveTessDriver
	{
		// Public interface for TessellateCurve.
		private bool _evaluatorBasedTessellation;     // use the evaluator based tessellation
		private int _minimumNumberOfSegments;          // minimum segments per curve
		private double _chordHeight;                   // maximum distance between 3d curve and chord
		private double _angleToleranceDegrees;        // maximum angle in degrees to consider successive pts linear 
		private double _maximum3DDistanceBetweenPoints;  //maximum 3d distance
		private double _minimumParametricRatio;      // minimum_paramter_delta/(range of parameters)
		public IwCurveTessDriver(int lMinimumNumberOfSegments,double dChordHeight,double dAngleToleranceDegrees,
		double dMaximum3DDistanceBetweenPoints,double dMinimumParametricRatio,bool bEvaluatorBasedTessellation)
		{
			_minimumNumberOfSegments = lMinimumNumberOfSegments;
			_chordHeight = dChordHeight; 
			_angleToleranceDegrees = dAngleToleranceDegrees;
			_maximum3DDistanceBetweenPoints = dMaximum3DDistanceBetweenPoints;
			_minimumParametricRatio = dMinimumParametricRatio;
			_evaluatorBasedTessellation = bEvaluatorBasedTessellation;
		}

/////////////////This function initializes the data for curve tessellation /////////////////////////////
		public virtual void Initialize
									(
										IwCurve crCurve,
										IwExtent1d crInterval,
										ReadOnlySpan<IwVector3d>  aInitialPntAndDerivs,
										out double rdFirstStepEstimate,
										out double rdMinStepSize, out double rdMaxStepSize
									)
		{
			// Find the estimated step from the initial curvature.
			double dStepEstimate = EstimateStep(crInterval, aInitialPntAndDerivs, _chordHeight,_angleToleranceDegrees);

			// Use the maximum step to provide a minimum number of segements.
			double dMaxStepSize = crInterval.Max - crInterval.Min;
			// A minimum of 0 or 1 leaves the whole interval as the maximum step. For example, an
			// interval of 0 to 2 with 4 segments caps each step at 0.5.
			if (_minimumNumberOfSegments > 1)
				dMaxStepSize = dMaxStepSize / _minimumNumberOfSegments;


		
			// The estimated step should not exceed the maximum.
			dStepEstimate = Math.Min(dStepEstimate, dMaxStepSize);

		
			// Define the other estimates.
			double dMinStepSize = _minimumParametricRatio * (crInterval.Max - crInterval.Min);

			// The minimum step is a fraction of the interval. For example, a ratio of 0.001 over a
			// range of 2 gives 0.002.
			rdFirstStepEstimate = dStepEstimate;
			rdMinStepSize = dMinStepSize;
			rdMaxStepSize = dMaxStepSize;

		}

	#region Tesselate_Curve
	/// <summary>
	///  Here we take the given curve, and its interval andmonotonicly descritize it. 
	///  These values are then stored in the passed in array.
	/// </summary>
	public virtual void TessellateCurve(IwEdge edge,IwCurve crCurve,
	IwExtent1d crInterval,List<double>? pParameters,List<IwVector3d>? pPoints = null)
	{
		// At least one output list is required, otherwise the tessellation has nowhere to go.
		if(pParameters ==null && pPoints == null)
			IwAssert.Fails();

		if(pParameters !=null)pParameters.Clear();
		if(pPoints !=null)pPoints.Clear();
		if(!_evaluatorBasedTessellation)
		{
			try
			{
				// Bisection is tried first; if it throws, the code falls through to the evaluator
				// path below.
				crCurve.TessellateByBisection(
											crInterval, null, 
											IwSrfParamType.UDirection, 0.0,
											_chordHeight, _angleToleranceDegrees, _maximum3DDistanceBetweenPoints,
											true, pParameters, pPoints
										);
				return;
			}
			catch
			{ // ignore any exception thrown.
			};
		}

	// Define an array of temporary points.
		Span<IwVector3d> aCurrentPntAndDerivs = stackalloc IwVector3d[3];
		// Evaluates the point and first two derivatives at the start, used both for step
		// estimation and as the single point of a degenerate curve.
		crCurve.Evaluate(crInterval.Min, 2, true, aCurrentPntAndDerivs);

	// If the evaluator based tesselation is to be used then we have to compute it the old way
	// since the code use to tessellate the degenerate curve is folded into it and just easier 
	// to re-use that though the degen tess may have issues.
		if (_evaluatorBasedTessellation == false && crCurve != null)
		{

		// Compute the minimum step size, and the derivative exit tolerance.
			double dFirstStepEstimate,dMinSize, dMaxSize;
			// The step values computed here are not passed to the cache, which takes the
			// tolerances directly.
			Initialize( crCurve ,crInterval, aCurrentPntAndDerivs, out dFirstStepEstimate,out dMinSize, out dMaxSize);

			IwCurveCacheRef pInternalCache = new IwCurveCacheRef
								(crCurve, crInterval,
								 false, _chordHeight, _angleToleranceDegrees,0, 
								 _minimumNumberOfSegments, true,	_maximum3DDistanceBetweenPoints,
								_minimumParametricRatio);
			
			pInternalCache.Tessellate();
			pInternalCache.GetTessellation(pParameters,pPoints);
		
			return;
		}
		else if (crCurve.IsDegenerate())
		{
		// If the evaluator based tesselation has been specified, then we perform the operation here
		// and we've just added a few options for degenerate curves.
			if(pParameters != null)
				pParameters.Add(crInterval.Min);

			// A degenerate curve gets exactly one point at the start of the interval.
			if (pPoints != null)
				pPoints.Add(aCurrentPntAndDerivs[0]);

			return;
		}

		// previously blended curves were not being tesselated and just being NURBS'ed to create geometry max_3d was lost
		// nominal no way to evaluate points,parameters on the curve that didnt fit outcome -- inverses failed
		// for this reason force curves that did not previously have a NURBS to have one creater here,so they will be 
		// tesselated with the NURBS.
 		IwBSplineCurve? pNURBSCurve = crCurve.GetNURBS(true);
		if (pNURBSCurve != null && _maximum3DDistanceBetweenPoints > 0.0)
		{
			// tesselation by equal distance in X is preferred but only if there is a maximum 3D distance between
			// the points

			double dEffectiveLength = crCurve.ApproximateLength(crInterval, 30);
			// The estimated segment count is the length divided by the allowed spacing. For
			// example, a length of 10 with a spacing of 2 gives 5, so 6 points.
			double dEffectiveNumberOfPoints = dEffectiveLength/_maximum3DDistanceBetweenPoints;
			// make sure we get at least 1 points always
			if (dEffectiveNumberOfPoints < 1.2) // some extra to make sure of max_dist
				dEffectiveNumberOfPoints = 0.9 ;// This was a way to create almost equal distances per segment with slightly larger last one
			// Below 1.2 the count is forced to 0.9, which truncates to 1 point here.
			int Npoints = (int)(dEffectiveNumberOfPoints + 1);	
			// handle degenerate closed curves 
			IwVector3d vPoint1,vPoint2;
			crCurve.EvaluatePoint(crInterval.Min, out vPoint1);
			crCurve.EvaluatePoint(crInterval.Max, out vPoint2);
			// The start and end coincide within a squared distance of 1e-10, so the curve is
			// closed or has collapsed to a point.
			if(vPoint2.DistanceBetweenSquared(vPoint1)  < 1e-10 )
			{
				// A closed curve with real length gets at least 4 points, so it does not collapse
				// into a line segment.
				if(dEffectiveLength > 1e-10)// is not zero length but a small circle
					Npoints = Math.Max(4,Npoints);	
			}
			pNURBSCurve.EquallySpacedPoints(crInterval.Min, crInterval.Max, Npoints, dEffectiveLength/1000, pPoints, pParameters);
			return;
		}


	// At this point either the curve is not a NURBS or it is a NURBS with zero 3Dmaximum distance (zero meaning tesselate by as extrut/nominal geometry code)
	// It's time to call the nominal geometrictesselation code
	try
		{									 
		// this call did not retun degenerate processing else could have called this code directly and not done the 
		// deja vu call earlier.

		crCurve.TessellateByBisection(crInterval, null, IwSrfParamType.UDirection, 0.0,
									_chordHeight, _angleToleranceDegrees, _maximum3DDistanceBetweenPoints,
									false, pParameters, pPoints);
		}
		catch
		{ // ignore any exception thrown.
			// On an exception the outputs keep whatever bisection wrote before it failed.
			IwAssert.Message("Possible Problem"); IwAssert.Fails();
			return;
		}
	}
	#endregion
	
	/// <summary>
	/// The first parameter step from the curvature at the start: with the point and first two
	/// derivatives (C, C', C''), the radius of curvature |C'|^3 / |C' x C''| gives the arc-length
	/// step that keeps the chord height and the turning angle (degrees) within their tolerances
	/// (EstimateStep3d), divided by the speed |C'| to a parameter step. A straight start (no
	/// curvature, or no second derivative given) allows the whole interval; so does a vanishing
	/// speed, where the arc-length step has no parametric size.
	/// </summary>
		private static double EstimateStep(IwExtent1d crInterval, ReadOnlySpan<IwVector3d> aPntAndDerivs,
			double dChordHeight, double dAngleToleranceDegrees)
		{
			double dWhole = crInterval.Max - crInterval.Min;
			if (aPntAndDerivs.Length < 2)
				return dWhole;
			IwVector3d vFirst = aPntAndDerivs[1];
			double dSpeed = vFirst.Length();
			if (dSpeed <= IwMath.ZERO_TOLERANCE || aPntAndDerivs.Length < 3)
				return dWhole;
			double dCross = vFirst.CrossProduct(aPntAndDerivs[2]).Length();
			if (dCross <= IwMath.ZERO_TOLERANCE * dSpeed * dSpeed)
				return dWhole;
			double dRadius = dSpeed * dSpeed * dSpeed / dCross;
			double dArcStep = EstimateStep3d(dRadius, dChordHeight, IwMath.DegreesToRadians(dAngleToleranceDegrees));
			if (dArcStep >= 1.0e300)
				return dWhole;
			return dArcStep / dSpeed;
		}

	////////////////////////////////EstimateStep3d()//////////////////////////////////////
		private static double EstimateStep3d
		(
			double dRadiusOfCurvature,      // Maximum possibe radius of curvature of the curve
			double dChordHeightTolerance,   // maximum allowable chord height error
			double dAngleTolerance          // maximum allowable angle error
		)
		{

		// Find a step based on the chord height tolerance.
			double dMinStepSize = 1.7976931348623158e+307;
		
			if (dChordHeightTolerance > 1e-10)
			{
			// If tan(theta) = Delta P/ dChordHeightTolerance * 0.5, where
			// dChordHeightTolerance is the tolerance specified for the function and Delta P is 
			// the stepsize, then
			//
			// dStep = 2.0 * Sqrt(Rc*Rc - (Rc - dChordHeightTolerance)^2 )

				double dTemp = dRadiusOfCurvature - dChordHeightTolerance;
				// This is twice the half-chord of a circle of radius Rc at sagitta h. Abs keeps
				// the square root defined when h exceeds Rc. For example, Rc = 10 and h = 0.1 give
				// about 2.82.
				double dStep = 2.0 * IwMath.Sqrt(Math.Abs((dRadiusOfCurvature * dRadiusOfCurvature) - (dTemp * dTemp)));

				dMinStepSize = Math.Min(dStep, dMinStepSize);
			}

		// Find a step based on the angle tolerance.
		// Va = 2.0 * sin(dAngleToleranceBetweenPoints/2.0) * R is the chord length formula

			if (dAngleTolerance > 1e-10)
			{
				// For example, with an angle of 0.1 and a radius of 10 the step is about 1.0. The
				// angle is used as radians by Math.Sin.
				double dStep = 2.0 * Math.Sin(dAngleTolerance / 2.0) * dRadiusOfCurvature;
			
				if (dStep > 0.0)
					dMinStepSize = Math.Min(dStep, dMinStepSize);
			}

			// If both tolerances are at most 1e-10, the huge sentinel value is returned unchanged.
			return dMinStepSize;
		}
	}
}
