/*
 * Builds B-spline curves (canonical, line segment, degenerate point, circular arc, elliptic arc)
 * as objects checked out from a shared pool instead of allocating fresh ones. Each factory checks
 * out an IwBSplineCurve, or creates one when the pool returns an empty slot, and fills it through
 * a PooledInit overload that rewrites the curve's NurbsCurve, reusing its existing lists where
 * present. Temporary control-point and knot lists also come from the pool and are released by
 * `using` when the factory returns, so PooledInit copies their contents rather than keeping the
 * lists. The caller gets the curve through an out parameter and must hold the returned Checkout,
 * which owns it. Every PooledInit overload finishes by calling PooledInit with the dimension
 * alone, after the NurbsCurve is complete.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using static Obtevia.ManagedObjectPool;
using OblaVio;
using OblaVio.MathUtilities;

using Newtonsoft.Json;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
	public partial class IwBSplineCurve : IwCurve
	{
		/// <summary>
		/// Knots arrive as distinct values plus a parallel list of how many times each repeats;
		/// clampEnds, true by default, is forwarded to PooledInit.
		/// </summary>
		public static ManagedObjectPool.Checkout
		PooledCreateCanonical(byte lDimension, int lDegree,
			List<IwVector3d> crControlPointsList,
			IwBSplineCurveForm eBSplineCurveForm,
			List<int> crKnotMultiplicities,
			List<double> crKnots,
			IwKnotType eKnotType,
			List<double>? cpOptWeights,
			IwExtent1d? cpOptTrimInterval,
			out IwBSplineCurve rpNewBSplineCurve

			, bool clampEnds = true
		) {
			var checkout = ObjectPool.CheckoutObject<IwBSplineCurve>();
			// An empty Object means the pool had nothing to reuse, so the new curve is stored in
			// the checkout and goes back to the pool with it.
			if (checkout.Object == null)
				checkout.Object = rpNewBSplineCurve = new IwBSplineCurve();
			else
				rpNewBSplineCurve = checkout.Get<IwBSplineCurve>();

			// PooledInit reloads dimension, degree, knots, control points, weights, knot type and
			// form, so a reused curve keeps none of those from its earlier use.
			rpNewBSplineCurve.PooledInit(lDimension, lDegree, crControlPointsList, eBSplineCurveForm, crKnotMultiplicities, crKnots, eKnotType, cpOptWeights, cpOptTrimInterval, clampEnds);
			return checkout;
		}


		public static ManagedObjectPool.Checkout
		PooledCreateLineSegment(byte dimensionOfResult, in IwVector3d startPoint, in IwVector3d endPoint, out IwBSplineCurve lineSegment) {
			// Only 2D or 3D results are accepted.
			IwAssert.RangeCheck(2, dimensionOfResult, (byte)3);

			// The squared distance is compared, so endpoints closer than 1e-10 give a point curve
			// instead of a zero-length line.
			if (startPoint.DistanceBetweenSquared(endPoint) < 1.0E-20)
				return PooledCreatePointCurve(in startPoint, 1, out lineSegment);

			// The list is released when this method returns, which is after PooledCreateCanonical
			// has copied its points.
			using var controlCheckout = ObjectPool.CheckoutList<IwVector3d>(2, out var crControlPointsList, null);

			crControlPointsList.Add(startPoint);
			crControlPointsList.Add(endPoint);
				
				// control points

			using var knotCheckout = ObjectPool.CheckoutList<double>(2, out var crKnots, null);
			// Knots {0, 1} with multiplicity 2 each expand to [0, 0, 1, 1]: four knots for two
			// control points at degree 1 (2 + 1 + 1), so the parameter runs from 0 to 1.
			crKnots.Add(0.0);
			crKnots.Add(1.0);
				// knots

			using var multCheckout = ObjectPool.CheckoutList<Int32>(2, out var crKnotMultiplicities, null);
			crKnotMultiplicities.Add(2);
			crKnotMultiplicities.Add(2);
				// knots multiplicities
				
			return PooledCreateCanonical(
				dimensionOfResult,
				lDegree: 1,
				crControlPointsList,
				eBSplineCurveForm: IwBSplineCurveForm.PolylineForm,
				crKnotMultiplicities,
				crKnots,
				IwKnotType.UnspecifiedKnots,
				null,
				null,
				out lineSegment
			);
		}
		/// <summary>
		/// Both control points are the same point, so the curve evaluates to crPoint at every
		/// parameter; the int dimension is cast to byte for PooledCreateCanonical.
		/// </summary>
		public static ManagedObjectPool.Checkout
		   PooledCreateDegenerateCurve(int lDimensionOfResult, IwVector3d crPoint, out IwBSplineCurve rpNewBSplineCurve) {
			IwAssert.RangeCheck(2, lDimensionOfResult, 3);

			using var ctrlPointCheckout = ObjectPool.CheckoutList<IwVector3d>(2, out var crControlPointsList, null);
			
			crControlPointsList.Add(crPoint);
			crControlPointsList.Add(crPoint);
				// control points
			using var knotCheckout = ObjectPool.CheckoutList<double>(2, out var crKnots, null);

			crKnots.Add(0.0);
			crKnots.Add(1.0);
				// knots

			using var multiCheckout = ObjectPool.CheckoutList<int>(2, out var crKnotMultiplicities, null);

			crKnotMultiplicities.Add(2);
			crKnotMultiplicities.Add(2);
				//knot multiplicities

			return PooledCreateCanonical(
				lDimension: (byte)lDimensionOfResult,
				lDegree: 1,
				crControlPointsList,
				eBSplineCurveForm: IwBSplineCurveForm.Unspecified,
				crKnotMultiplicities,
				crKnots,
				IwKnotType.UnspecifiedKnots,
				null,
				null,
				out rpNewBSplineCurve
			);
		}


		public static ManagedObjectPool.Checkout
		PooledCreateCircleSegment(byte dimensionOfResult, in IwAxis2Placement referenceFrame, double radius, double startAngle, double endAngle, IwNurbCircleParam parameterization, out IwBSplineCurve newBSplineCurve, int? optArcNum = null) {
			IwAssert.IsTrue(radius > 0.0);
			IwAssert.RangeCheck(2, dimensionOfResult, 3);

			// Without optArcNum, 12 is only a capacity guess; with it the count is 2 × arcs + 1,
			// e.g. 4 arcs give 9 points and a knot capacity of 13.
			int controlPointCount = 12;
			if (optArcNum != null) {
				controlPointCount = 2 * optArcNum.Value + 1;
			}

			int knotCount = controlPointCount + 4;

			using var ctrlPointCheckout = ObjectPool.CheckoutList<IwVector4d>(controlPointCount, out var controlPoints, null);
			using var knotCheckout = ObjectPool.CheckoutList<double>(knotCount, out var knots, null);
				// checkout list for knots

			IwPeriodicExtent1d rkAngularExtent = new IwPeriodicExtent1d(startAngle, endAngle, 360.0);

			IwNurbsCurve.CreateCircleSegment(
				referenceFrame,
				radius,
				rkAngularExtent.Min,
				rkAngularExtent.Max,
				parameterization,
				controlPoints,
				knots, optArcNum);

			// Runs before PooledInit splits each 4D point into x, y, z and a weight w.
			IwNurbsCurve.ToHomogeneousForm(controlPoints);

			var checkout = ObjectPool.CheckoutObject<IwBSplineCurve>();
			if (checkout.Object == null)
				checkout.Object = newBSplineCurve = new IwBSplineCurve();
			else
				newBSplineCurve = checkout.Get<IwBSplineCurve>();

			// Degree is recovered from the filled lists as knots minus points minus one; 12 knots
			// and 9 points give degree 2.
			newBSplineCurve.PooledInit(
				lDimension: dimensionOfResult,
				lDegree: (int)(knots.Count - controlPoints.Count - 1),
				knots,
				controlPoints
			);
			// Set here because the 4D PooledInit overload never sets the form.
			newBSplineCurve.m_eBSplineCurveForm = IwBSplineCurveForm.CircularArc;
			return checkout;
		}

		public static  ManagedObjectPool.Checkout
		PooledCreateEllipseSegment(byte lDimensionOfResult, IwAxis2Placement crReferenceFrame, 
			double dRadiusAtXAxis, double dRadiusAtYAxis, double dStartAngle, double dEndAngle,
			IwNurbCircleParam eParameterization, out IwBSplineCurve newBSplineCurve) {      
			IwAssert.RangeCheck(2, lDimensionOfResult, 3);
			// Angles must lie in 0 to 360 degrees and both radii must be positive; unlike the
			// circle, the angles are passed on unwrapped.
			IwAssert.RangeCheck(0, dStartAngle, 360);
			IwAssert.RangeCheck(0, dEndAngle, 360);
			IwAssert.GreaterThanZero(dRadiusAtXAxis);
			IwAssert.GreaterThanZero(dRadiusAtYAxis);

			int controlPointCount = 9;
			int knotCount = controlPointCount + 3;

			using var ctrlPointCheckout = ObjectPool.CheckoutList<IwVector4d>(controlPointCount, out var controlPoints, null);
			using var knotCheckout = ObjectPool.CheckoutList<double>(knotCount, out var knots, null);
				// checkout list for knots
				
			IwNurbsCurve.CreateEllipseSegment(
				crReferenceFrame,
				dRadiusAtXAxis,
				dRadiusAtYAxis,
				dStartAngle,
				dEndAngle,
				eParameterization,
				out int degree, knots, controlPoints);

			IwNurbsCurve.ToHomogeneousForm(controlPoints);

			var checkout = ObjectPool.CheckoutObject<IwBSplineCurve>();
			if (checkout.Object == null)
				checkout.Object = newBSplineCurve = new IwBSplineCurve();
			else
				newBSplineCurve = checkout.Get<IwBSplineCurve>();

			// The degree comes from CreateEllipseSegment through its out parameter rather than
			// from the list sizes.
			newBSplineCurve.PooledInit(lDimensionOfResult, degree, knots, controlPoints);

			// Re-parameterizes the curve over the angles in radians, so 0 to 90 degrees gives a
			// parameter range of 0 to π/2.
			newBSplineCurve.EditParameterization(new IwExtent1d(
				IwMath.DegreesToRadians(dStartAngle),
				IwMath.DegreesToRadians(dEndAngle),
				false));

			newBSplineCurve.m_eBSplineCurveForm = IwBSplineCurveForm.EllipticArc;
			return checkout;
		}


		/// <summary>
		/// Copies another curve's geometry into this one, copying element by element into this
		/// curve's existing NurbsCurve lists when there is one, then its borrowed flag, knot type
		/// and form.
		/// </summary>
		protected void PooledInit(IwBSplineCurve other) {
			if (NurbsCurve == null)
				NurbsCurve = new IwNurbsCurve(other.NurbsCurve);
			else {
				NurbsCurve.Dimension = other.NurbsCurve.Dimension;
				NurbsCurve.Degree = other.NurbsCurve.Degree;
				NurbsCurve.IsPeriodic = other.NurbsCurve.IsPeriodic;
				
				NurbsCurve.ControlPoints.Clear();
				NurbsCurve.ControlPoints.AddRange(other.NurbsCurve.ControlPoints);

				NurbsCurve.Weights.Clear();
				NurbsCurve.Weights.AddRange(other.NurbsCurve.Weights);
				
				NurbsCurve.KnotVector.Clear();
				NurbsCurve.KnotVector.AddRange(other.NurbsCurve.KnotVector);
			}

			m_bNurbIsBorrowed = other.m_bNurbIsBorrowed;
			m_eKnotType = other.m_eKnotType;
			m_eBSplineCurveForm = other.m_eBSplineCurveForm;

			PooledInit(other.Dimension);
		}
		
		/// <summary>
		/// Expands knot values by their multiplicities, checks the weights, copies points and
		/// weights, optionally clamps, and trims only when the requested range differs from the
		/// curve's natural one.
		/// </summary>
		protected void PooledInit(byte lDimension, int lDegree,
			List<IwVector3d> crControlPointsList, IwBSplineCurveForm eBSplineCurveForm,
			List<int> crKnotMultiplicities,
			List<double> crKnots,
			IwKnotType eKnotType, List<double>? cpOptWeights, IwExtent1d? cpOptTrimInterval
		   , bool clampEnds = true) {
			IwAssert.RangeCheck(2, lDimension, 3);
			IwAssert.RangeCheck(1, lDegree, 32);
			// A non-empty weight list must have exactly one weight per control point.
			if (cpOptWeights != null && cpOptWeights.Count > 0 && cpOptWeights.Count != crControlPointsList.Count)
				IwAssert.Fails();

			if (NurbsCurve == null) NurbsCurve = new IwNurbsCurve();

			NurbsCurve.Dimension = lDimension;
			NurbsCurve.Degree = lDegree;

			int knotVectorSize = 0;

			// The multiplicity sum is the final knot count, used only as capacity when a new list
			// is made.
			foreach (var mult in crKnotMultiplicities) {
				knotVectorSize += mult;
			}

			// Initialize knot vector with appropriate capacity
			if (NurbsCurve.KnotVector == null) {
				NurbsCurve.KnotVector = new List<double>(knotVectorSize);
			}
			else {
				NurbsCurve.KnotVector.Clear();
			}

			// crKnotMultiplicities is indexed in step with crKnots, so it needs at least as many
			// entries; e.g. [0, 1] with [2, 2] becomes [0, 0, 1, 1].
			for (var i = 0; i < crKnots.Count; ++i) {
				double knot = crKnots[i];
				var length = crKnotMultiplicities[i];
				
				for (var j = 0; j < length; j++) {
					NurbsCurve.KnotVector.Add(knot);
				}
			}
		
			if (cpOptWeights != null && cpOptWeights.Count > 0) {
				for (var i = 0; i < cpOptWeights.Count; i++) {
					var weight = cpOptWeights[i];
					
					// Each weight must lie between 0.01 and 10.
					if (weight > 10.0)
						IwAssert.Fails();
					if (weight < 0.01)
						IwAssert.Fails();
				}
			}

			double start, end;
			
			if (cpOptTrimInterval != null) {
				start = cpOptTrimInterval.Value.Min;
				end = cpOptTrimInterval.Value.Max;
			}
			else {
				// Without a trim interval the range is knot[degree] to knot[count − degree − 1],
				// read before ClampEnds; for [0, 0, 1, 1] at degree 1 that is indices 1 and 2,
				// giving 0 to 1.
				start = NurbsCurve.KnotVector[lDegree];
				end = NurbsCurve.KnotVector[NurbsCurve.KnotVector.Count - lDegree - 1];
			}

			if (NurbsCurve.ControlPoints == null) {
				NurbsCurve.ControlPoints = new List<IwVector3d>();
			}
			else {
				NurbsCurve.ControlPoints.Clear();
			}

			NurbsCurve.ControlPoints.AddRange(crControlPointsList);

			if (NurbsCurve.Weights == null) {
				NurbsCurve.Weights = new List<double>();
			}
			else {
				NurbsCurve.Weights.Clear();
			}
				
			// An empty weight list leaves the curve unweighted; the 4D overload likewise clears
			// weights that are all one.
			if (cpOptWeights != null && cpOptWeights.Count > 0) {
				NurbsCurve.Weights.AddRange(cpOptWeights);
			}

			if (!NurbsCurve.OnInitFields())
				throw new Exception("Cannot init NurbsCurve");

			if (clampEnds) {
				NurbsCurve.ClampEnds();
			}

			var naturalInterval = NurbsCurve.NaturalInterval;

			// Trimming happens only when start or end is more than 1e-10 from a boundary of the
			// natural interval, so a full-range curve is left untrimmed.
			if (!naturalInterval.IsValueOnBoundary(start, 1e-10) || !naturalInterval.IsValueOnBoundary(end, 1.0E-10))
			{
				naturalInterval = new IwExtent1d(start, end, false);

				if (NurbsCurve.Trim(naturalInterval) != IwStatus.Success)
					throw new Exception("Failed to trim NurbsCurve");
			}

			// The dimension-only overload runs after the NurbsCurve is built, and knot type and
			// form are assigned last.
			PooledInit(lDimension);
			m_eKnotType = eKnotType;
			m_eBSplineCurveForm = eBSplineCurveForm;
		}
		
		/// <summary>
		/// Takes the knot vector as given, without multiplicities, clamping or trimming, and leaves
		/// knot type and form unchanged.
		/// </summary>
		protected void PooledInit(byte lDimension, int lDegree,
			List<double> knots, List<IwVector4d> controlPoints4d) {

			if (NurbsCurve == null) NurbsCurve = new IwNurbsCurve();

			NurbsCurve.Dimension = lDimension;
			NurbsCurve.Degree = lDegree;

			// Initialize knot vector with knots.Count capacity
			if (NurbsCurve.KnotVector == null) {
				NurbsCurve.KnotVector = new List<double>(knots.Count);
			}
			else {
				NurbsCurve.KnotVector.Clear();
			}
			NurbsCurve.KnotVector.AddRange(knots);

			// Initialize control points
			if (NurbsCurve.ControlPoints == null) {
				NurbsCurve.ControlPoints = new List<IwVector3d>();
			}
			else {
				NurbsCurve.ControlPoints.Clear();
			}

			if (NurbsCurve.Weights == null) {
				NurbsCurve.Weights = new List<double>();
			}
			else {
				NurbsCurve.Weights.Clear();
			}

			for (int i = 0; i < controlPoints4d.Count; ++i) {
				IwVector4d controlPoint = controlPoints4d[i];
				NurbsCurve.ControlPoints.Add(new IwVector3d(controlPoint.x, controlPoint.y, controlPoint.z));
				NurbsCurve.Weights.Add(controlPoint.w);
			}

			// Weights that are all one are dropped so the curve is stored in unweighted form.
			if (IwNurbsCurve.AllWeightsOne(NurbsCurve.Weights)) {
				NurbsCurve.Weights.Clear();
			}

			if (!NurbsCurve.OnInitFields())
				throw new Exception("Cannot init NurbsCurve");

			PooledInit(lDimension);
		}



		/// <summary>
		/// Hands back this same curve in a checkout whose Pool is default, so no pooled object is
		/// taken.
		/// </summary>
		public override ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline) {
			spline = this;
			var c = new ManagedObjectPool.Checkout();
			c.Object = this;
			c.ObjectType = typeof(IwBSplineCurve);
			c.Pool = default;
			return c;
		}
		/// <summary>
		/// Replaces a curve's m_nurbsCurve; obj is cast with `as`, so anything other than an
		/// IwNurbsCurve sets it to null, while a first argument that isn't an IwBSplineCurve
		/// throws.
		/// </summary>
		static Action<IwObject, IwObject> _setNurbsCurve = (IwObject splineCurve, IwObject obj) => {

			((IwBSplineCurve)splineCurve).m_nurbsCurve = obj as IwNurbsCurve;
		};
	}
}
