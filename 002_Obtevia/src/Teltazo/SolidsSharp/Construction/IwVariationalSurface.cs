/*
 * Fits a B-spline surface over a projection surface by minimizing a quadratic energy plus penalty
 * terms, then solving one sparse system per coordinate for the control points. The energy matrix K
 * is integrated knot span by knot span with Gauss-Legendre quadrature from precomputed basis
 * derivatives. Constraint terms go into KC and the three right-hand-side lists, and the two
 * matrices are summed before solving. CreateVariationalSurface drives the process: solve, measure
 * accuracy, bisect flagged knot spans, and optionally retune penalties and restart from a stored
 * copy. Any change to the surface's knots must be followed by SolvingSurfaceUpdated, which resizes
 * K, KC and the right-hand sides to the new control-point count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

// ReSharper disable PossibleInfiniteLoopAssignment

namespace Teltazo.SolidsSharp.Construction
{
/// <summary>
/// A variational surface that fits onto a projection surface while minimizing a bi-variate energy functional.
/// </summary>
public partial class IwVariationalSurface
{
	/// <summary>
	/// Weights of the three energy terms summed in CalculateKElementSpan: first-derivative products
	/// (stretching), second-derivative products (bending) and third-derivative products (change in
	/// bend). The constructor sets them to 0, 1 and 0, so by default only bending contributes.
	/// </summary>
	public double m_alphaStreatchingStiffness;
	public double m_betaBendingStiffness;
	public double m_gammaChangeInBend;
	/// <summary>
	/// Penalty multipliers for constraints. m_curvePenaltyValue also scales every point-derivative
	/// term added by the draping helpers. CreateVariationalSurface multiplies or divides both
	/// penalties by 3 between restarts, and the new values stay on the instance for later calls.
	/// </summary>
	public double m_curvePenaltyValue;
	public double m_pointPenaltyValue;
	/// <summary>
	/// Gauss-Legendre nodes on [-1, 1] and their matching weights, filled by
	/// UpdateQuadratureValues; both arrays have NumQuadraturePoints entries.
	/// </summary>
	public double[] m_quadraturePoints;
	public double[] m_quadratureWeights;
	public double m_specialPenaltyValue;

	/// <summary>
	/// Constraints queued by the Add methods and applied again on every
	/// SolveAndUpdateSolvingSurface. The special list is assembled with its own flag and is not
	/// used by ShrinkSolvingSurfaceToConstraintDomain.
	/// </summary>
	private List<IwVSPointConstraint> _pointConstraints;
	private List<IwVSCurveConstraint> _curveConstraints;
	private List<IwVSPointConstraint> _specialPointConstraints;

	/// <summary>
	/// Control-point counts per direction. A control point with u index a and v index b is the
	/// unknown a * m_numPointsV + b, and every matrix and right-hand-side index in this class uses
	/// that encoding.
	/// </summary>
	private int m_degree;
	private int m_numPointsU;
	private int m_numPointsV;
	private int m_numPointsTotal;
	/// <summary>
	/// When false and no maximum knot spacing is set, CreateVariationalSurface first shrinks the
	/// surface to the constraint domain.
	/// </summary>
	private bool m_keepUnitizedParameterSpace;

	//Performance counters
	static int s_num_converged = 0;
	/// <summary>
	/// Incremented once per completed attempt in CreateVariationalSurface. Unlike the weight arrays
	/// below, these are not thread-static, so every thread and instance adds to the same values.
	/// </summary>
	static int s_num_not_converged = 0;
	static int s_total_control_points = 0;
	//Performance counters end

	/// <summary>
	/// The solving surface.
	/// </summary>
	public IwBSplineSurface SolvingSurface { get; set; }

	/// <summary>
	/// This is surface that the solving surface projects to. 
	/// </summary>
	public IwSurface ProjectionSurface { get; set; }

	public IwBSplineSurface newSolvingSurface { get; set; }
	public bool CheckPointAccuracy { get; set; }

	/// <summary>
	/// Basis-function values (U0, V0) and their first and second derivatives at one uv point.
	/// SetGlobalWeights sets them and the constraint assembly helpers read them. Being
	/// thread-static, they are shared by every instance on the same thread, so no other instance's
	/// call may run between SetGlobalWeights and the code that reads the weights.
	/// </summary>
	[ThreadStatic]
	private static IwSparseArray<double> s_GlobWeights_U0;

	[ThreadStatic]
	private static IwSparseArray<double> s_GlobWeights_U1;

	[ThreadStatic]
	private static IwSparseArray<double> s_GlobWeights_U2;

	[ThreadStatic]
	private static IwSparseArray<double> s_GlobWeights_V0;

	[ThreadStatic]
	private static IwSparseArray<double> s_GlobWeights_V1;

	[ThreadStatic]
	private static IwSparseArray<double> s_GlobWeights_V2;

	/// <summary>
	/// Basis tables indexed by [span, Gauss point, derivative order 0 to 3], built by
	/// PrecomputeDeboorGaussPoints. CalculateKMatrix sets them back to null when it finishes, so
	/// RetrievePrecomputedDeboorGaussPoints only works while K is being computed.
	/// </summary>
	[ThreadStatic]
	private static IwSparseArray<double>[,,] precomputedDeboorGaussPointsU;

	[ThreadStatic]
	private static IwSparseArray<double>[,,] precomputedDeboorGaussPointsV;


	public double CurveApproxTolerance { get; set; }     //Approximation tolerance for the curve

	public double PointApproxTolerance { get; set; }     //Approximation tolerance for the point on curve

	/// <summary>
	/// Compared with vectorFieldAccuracyDeg in CreateVariationalSurface when choosing which penalty
	/// to raise; the constructor sets 1 degree.
	/// </summary>
	public double AngleToleranceDeg { get; set; }        //Angle tolerance for the curve's partial derivatives: U,V

	/// <summary>
	/// Also gates the restart logic: only values above 6 keep a copy of the starting surface and
	/// allow penalty retuning. When a maximum knot spacing is set, a value of 1 stops after the
	/// first solve.
	/// </summary>
	public int MaximumSubdivisionLevel { get; set; }     //So that variational surface did not add too many subdivisions

	public int NumQuadraturePoints { get; set; }     //How many quadrature points to use

	/// <summary>
	/// Passed unchanged to SolveThree.
	/// </summary>
	public int SolverOrder { get; set; }     //Solver order

	public IwSparseSolverType SparseSolverType { get; set; }

	private double dMatrixScale { get; set; }     //Matrix scale

	/// <summary>
	/// K holds the energy matrix and is rebuilt on every solve; KC collects the constraint penalty
	/// terms. Both are square with m_numPointsTotal rows, and SolveForNewControlPoints adds them
	/// together.
	/// </summary>
	private IwNestedMatrix K, KC;
	private List<double> rhs_x, rhs_y, rhs_z;

	/// <summary>
	/// Knot values read from the solving surface; entries s and s + 1 bound knot span s.
	/// CalculateKElement, PrecomputeDeboorGaussPoints and the refinement in
	/// CreateVariationalSurface all index spans this way.
	/// </summary>
	private List<double> _knotsU;
	private List<double> _knotsV;

	/// <summary>
	/// Builds a clamped starting grid with knot values 0 to n - degree, end multiplicity degree + 1
	/// and interior multiplicity knotMultiplicity. Control points sit at integer (i, j, 0). For
	/// degree 3 and 6 points the knots are 0, 1, 2, 3 with multiplicities 4, 1, 1, 4, which is 10
	/// knots for 6 points.
	/// </summary>
	public IwVariationalSurface(int degree, int knotMultiplicity, int numControlPointsU, int numControlPointsV, IwSurface projectionSurface,
		double approximationTol, bool unitizedParameterSpace)
	{
		m_curvePenaltyValue = 100000.0; // 10^5.0
		m_pointPenaltyValue = 100.0; // 10^2.0
		m_alphaStreatchingStiffness = 0.0;
		m_betaBendingStiffness = 1.0;
		m_gammaChangeInBend = 0.0;
		NumQuadraturePoints = 3;
		MaximumSubdivisionLevel = 9;

		ProjectionSurface = projectionSurface;

		CurveApproxTolerance = approximationTol;

		AngleToleranceDeg = 1.0;

		m_degree = degree;
		m_numPointsU = numControlPointsU;
		m_numPointsV = numControlPointsV;
		m_numPointsTotal = m_numPointsU * m_numPointsV;
		m_keepUnitizedParameterSpace = unitizedParameterSpace;

		_knotsU = new List<double>(m_numPointsU - degree + 1);
		_knotsV = new List<double>(m_numPointsV - degree + 1);
		var multiplicitiesU = new List<int>();
		var multiplicitiesV = new List<int>();
		_curveConstraints = new List<IwVSCurveConstraint>();
		_pointConstraints = new List<IwVSPointConstraint>();
		_specialPointConstraints = new List<IwVSPointConstraint>();
		SparseSolverType = IwSparseSolverType.SparseSolver;

		IwVector3d[,] ControlPoints;

// Add extra knots to pad out the ends
		for (int i = 0; i < (m_numPointsU - degree + 1); i++)
		{
			multiplicitiesU.Add(knotMultiplicity);
			_knotsU.Add(i);
		}//for (int i = 0...
		// Clamps both ends with multiplicity degree + 1, the open knot vector whose boundary
		// curves pass through the boundary control points.
		multiplicitiesU[0] = degree + 1;
		multiplicitiesU[multiplicitiesU.Count - 1] = degree + 1;

		for (int j = 0; j < (m_numPointsV - degree + 1); j++)
		{
			multiplicitiesV.Add(knotMultiplicity);
			_knotsV.Add(j);
		}//for (int j = 0...
		multiplicitiesV[0] = degree + 1;
		multiplicitiesV[multiplicitiesV.Count - 1] = degree + 1;

// Create ControlPoints
		ControlPoints = new IwVector3d[m_numPointsU, m_numPointsV];
		for (int i = 0; i < m_numPointsU; i++)
		{
			for (int j = 0; j < m_numPointsV; j++)
			{
				// Integer coordinates give a flat, evenly spaced net. Every point is replaced by
				// the first solve, so only the count and layout matter here.
				ControlPoints[i, j] = new IwVector3d(i, j, 0.0);
			}//for (int j = 0...
		}//for (int i = 0...

		// Assume input surface is a planar region to define parameterization.
		IwBSplineSurface.CreateCanonical(m_degree, m_degree, ControlPoints, multiplicitiesU, multiplicitiesV, _knotsU, _knotsV,
			IwKnotType.NurbsKnots, null, null, out var Srf1, true);

// Now check input surface attributes
		if (ProjectionSurface != null)
		{
			// Reparameterizes the projection surface and the solving surface to the same box,
			// either 0 to srfSize or the unit square, so a uv value names the same place on both.
			ProjectionSurface.ApproximateUVSize(out var srfSize);

			IwExtent2d srfExtent;

			if (!unitizedParameterSpace)
			{
				IwVector2d uvLower = new IwVector2d(0, 0);
				IwVector2d uvUpper = srfSize;

				srfExtent = new IwExtent2d(uvLower, uvUpper, false);
			}
			else
			{
				IwVector2d uvLower = new IwVector2d(0, 0);
				IwVector2d uvUpper = new IwVector2d(1, 1);

				srfExtent = new IwExtent2d(uvLower, uvUpper, false);
			}

			// Set the range of parameterization.
			if (ProjectionSurface is IwBSplineSurface ProjectionBsplineSurface)
			{
				ProjectionBsplineSurface.Reparameterize(srfExtent);
			}
			else if (ProjectionSurface is IwPlane ProjectionPlane)
			{
				ProjectionPlane.Reparameterize(srfExtent);
			}
			else
			{
				// Only B-spline and plane projection surfaces can be reparameterized; any other
				// type throws before the solving surface is stored.
				throw new IwException("Cannot reparametrize surface");
			}


			Srf1.Reparameterize(srfExtent);
		}

		// Counts and knots are read back from the built surface. With interior multiplicity m
		// there are m * (n - degree - 1) + degree + 1 control points, which equals the requested n
		// only when m is 1. For example, n = 6, degree 3 and m = 2 give 8.
		m_numPointsU = Srf1.GetNumberControlPoints(IwSrfParamType.UDirection);
		m_numPointsV = Srf1.GetNumberControlPoints(IwSrfParamType.VDirection);
		m_numPointsTotal = m_numPointsU * m_numPointsV;

		Srf1.GetKnots(IwSrfParamType.UDirection, _knotsU);
		Srf1.GetKnots(IwSrfParamType.VDirection, _knotsV);

		this.SolvingSurface = Srf1;


		// Sized from the read-back count, matching the allocation in SolvingSurfaceUpdated.
		K = new IwNestedMatrix(m_numPointsTotal, m_numPointsTotal, 100, 100);
		rhs_x = new List<double>(Enumerable.Repeat(0.0, m_numPointsTotal));
		rhs_y = new List<double>(Enumerable.Repeat(0.0, m_numPointsTotal));
		rhs_z = new List<double>(Enumerable.Repeat(0.0, m_numPointsTotal));

		UpdateQuadratureValues(NumQuadraturePoints);

		KC = new IwNestedMatrix(m_numPointsTotal, m_numPointsTotal, 100, 100);

		CheckPointAccuracy = true;
		// Sentinel meaning no maximum knot spacing. CreateVariationalSurface tests for this exact
		// value, so assigning the same literal turns the feature off.
		MaxSurfKnotSpace = 1.7976931348623158e+307;

		m_specialPenaltyValue = 1000;
	}

	/// <summary>
	/// This function is used to reset the solvingSurface.
	/// </summary>
	/// <param name="newSolvingSurface"></param>
	public void ResetSolvingSurface(IwBSplineSurface newSolvingSurface)
	{
		if (this.SolvingSurface != null)
           {
			this.SolvingSurface.Unlink();
           }
		this.SolvingSurface = newSolvingSurface;
		SolvingSurfaceUpdated();
	}

	/// <summary>
	/// This function updates quardrature.
	/// </summary>
	/// <param name="numberQuadraturePoints"></param>
	public void UpdateQuadratureValues(int numberQuadraturePoints)
	{
		NumQuadraturePoints = numberQuadraturePoints;
		m_quadraturePoints = new double[NumQuadraturePoints];

		if (NumQuadraturePoints == 3)
		{
			m_quadraturePoints[2] = System.Math.Sqrt(0.6);
			m_quadraturePoints[1] = 0.0;
			m_quadraturePoints[0] = -m_quadraturePoints[2];
		}
		else if (NumQuadraturePoints == 2)
		{
			m_quadraturePoints[0] = -1.0 / System.Math.Sqrt(3.0);
			m_quadraturePoints[1] = -m_quadraturePoints[0];
		}
		else if (NumQuadraturePoints == 4)
		{
			m_quadraturePoints[0] = -System.Math.Sqrt((3.0 + 2.0 * System.Math.Sqrt(6.0 / 5.0)) / 7.0);
			m_quadraturePoints[1] = -System.Math.Sqrt((3.0 - 2.0 * System.Math.Sqrt(6.0 / 5.0)) / 7.0);
			m_quadraturePoints[2] = -m_quadraturePoints[1];
			m_quadraturePoints[3] = -m_quadraturePoints[0];
		}
		else if (NumQuadraturePoints == 5)
		{
			m_quadraturePoints[0] = -(1.0 / 3.0) * System.Math.Sqrt(5.0 + 2.0 * System.Math.Sqrt(10.0 / 7.0));
			m_quadraturePoints[1] = -(1.0 / 3.0) * System.Math.Sqrt(5.0 - 2.0 * System.Math.Sqrt(10.0 / 7.0));
			m_quadraturePoints[2] = 0.0;
			m_quadraturePoints[3] = -m_quadraturePoints[1];
			m_quadraturePoints[4] = -m_quadraturePoints[0];
		}
		else if (NumQuadraturePoints == 8)
		{
			m_quadraturePoints[0] = -0.96028986;
			m_quadraturePoints[1] = -0.79666648;
			m_quadraturePoints[2] = -0.52553241;
			m_quadraturePoints[3] = -0.18343464;
			m_quadraturePoints[4] = 0.18343464;
			m_quadraturePoints[5] = 0.52553241;
			m_quadraturePoints[6] = 0.79666648;
			m_quadraturePoints[7] = 0.96028986;
		}

		m_quadratureWeights = new double[NumQuadraturePoints];

		if (NumQuadraturePoints == 3)
		{
			m_quadratureWeights[0] = 5.0 / 9.0;
			m_quadratureWeights[1] = 8.0 / 9.0;
			m_quadratureWeights[2] = 5.0 / 9.0;
		}
		else if (NumQuadraturePoints == 2)
		{
			m_quadratureWeights[0] = 1.0;
			m_quadratureWeights[1] = 1.0;
		}
		else if (NumQuadraturePoints == 4)
		{
			m_quadratureWeights[0] = (18.0 - System.Math.Sqrt(30.0)) / 36.0;
			m_quadratureWeights[1] = (18.0 + System.Math.Sqrt(30.0)) / 36.0;
			m_quadratureWeights[2] = m_quadratureWeights[1];
			m_quadratureWeights[3] = m_quadratureWeights[0];
		}
		else if (NumQuadraturePoints == 5)
		{
			m_quadratureWeights[0] = (322.0 - 13.0 * System.Math.Sqrt(70.0)) / 900.0;
			m_quadratureWeights[1] = (322.0 + 13.0 * System.Math.Sqrt(70.0)) / 900.0;
			m_quadratureWeights[2] = 128.0 / 225.0;
			m_quadratureWeights[3] = m_quadratureWeights[1];
			m_quadratureWeights[4] = m_quadratureWeights[0];
		}
		else if (NumQuadraturePoints == 8)
		{
			m_quadratureWeights[0] = 0.10122854;
			m_quadratureWeights[1] = 0.22238103;
			m_quadratureWeights[2] = 0.31370665;
			m_quadratureWeights[3] = 0.36268378;
			m_quadratureWeights[4] = 0.36268378;
			m_quadratureWeights[5] = 0.31370665;
			m_quadratureWeights[6] = 0.22238103;
			m_quadratureWeights[7] = 0.10122854;
		}
	}

	/// <summary>
	/// Classifies a uv tangent with factor k. It picks U only when |t.y| &lt; k * |t.x| + 1e-5,
	/// otherwise V only when |t.x| &lt; k * |t.y| + 1e-5, otherwise both. With k = 0.02, tangent
	/// (1, 0.01) picks U, (0.01, 1) picks V and (1, 1) picks both. A zero tangent passes the first
	/// test and picks U.
	/// </summary>
	private void FindUsingDirection(IwVector3d tangent, double flatnessAngleTangentValue, out bool bUseU, out bool bUseV)
	{
		bUseU = false;
		bUseV = false;

		var dAbsU = System.Math.Abs(tangent.x);
		var dAbsV = System.Math.Abs(tangent.y);
		if (dAbsV < flatnessAngleTangentValue * dAbsU + 1e-05)
		{
			bUseU = true;
			return;
		}
		else if (dAbsU < flatnessAngleTangentValue * dAbsV + 1e-05)
		{
			bUseV = true;
			return;
		}
		bUseU = true;
		bUseV = true;
	}//FindUsingDirection

	/// <summary>
	/// Finds whether the derivative of the curve runs in the direction of U, of V or of both.
	/// </summary>
	/// <param name="uvCurve"></param>
	/// <param name="param"></param>
	/// <param name="flatnessAngleTangentValue"></param>
	/// <param name="bUseU"></param>
	/// <param name="bUseV"></param>
	private void FindUsingDirectionFromUVCurve(IwCurve uvCurve, double param, double flatnessAngleTangentValue, out bool bUseU, out bool bUseV)
	{
		// The tangent comes from the uv curve, so its x and y are the u and v components.
		uvCurve.Evaluate1st(param, true, out var point, out var tangent);
		FindUsingDirection(tangent, flatnessAngleTangentValue, out bUseU, out bUseV);
	}//FindUsingDirectionFromUVCurve

//
// Given the information that has been set in this class solve for new control points
//
	public void SolveAndUpdateSolvingSurface()
	{
		var controlPoints = new List<IwVector3d>();

		CalculateKMatrix();

		foreach (var curveConstraint in _curveConstraints)
		{
			AddCurveConstraintToKAndRHS(curveConstraint);
		}//foreach

		foreach (var pointConstraint in _pointConstraints)
		{
			AddPointConstraintToKAndRHS(pointConstraint, true, false);
		}//foreach

		foreach (var constraint in _specialPointConstraints)
        {
			AddPointConstraintToKAndRHS(constraint, true, true);
		}


		var controlPoints2 = new List<IwVector3d>();
		SolveForNewControlPoints(controlPoints, controlPoints2);

// Fill up SolvingSurface with controlPoints
		int i2 = 0;
		for (int i = 0; i < m_numPointsU; i++)
		{
			for (int j = 0; j < m_numPointsV; j++)
			{
				SolvingSurface.SetControlPoint(
					IwControlPointFormType.NonRational,
					i, j, controlPoints[i2++],
					1.0
				);
			}//for(int j = 0...
		}//for(int i = 0...
	}//SolveAndUpdateSolvingSurface

	/// <summary>
	/// This function should be called every time that the SolvingSurface is modified.
	/// </summary>
	public void SolvingSurfaceUpdated()
	{
		m_numPointsU = SolvingSurface.GetNumberControlPoints(IwSrfParamType.UDirection);
		m_numPointsV = SolvingSurface.GetNumberControlPoints(IwSrfParamType.VDirection);
		m_numPointsTotal = m_numPointsU * m_numPointsV;

		SolvingSurface.GetKnots(IwSrfParamType.UDirection, _knotsU);
		SolvingSurface.GetKnots(IwSrfParamType.VDirection, _knotsV);

		K = new IwNestedMatrix(m_numPointsTotal, m_numPointsTotal, 100, 100);
		rhs_x = new List<double>(Enumerable.Repeat(0.0, m_numPointsTotal));
		rhs_y = new List<double>(Enumerable.Repeat(0.0, m_numPointsTotal));
		rhs_z = new List<double>(Enumerable.Repeat(0.0, m_numPointsTotal));

		KC = new IwNestedMatrix(m_numPointsTotal, m_numPointsTotal, 100, 100);
	}

	/// <summary>
	/// Refines the current solving surface by inserting a knot in the U and V directions at the specified
	/// knot values.
	/// </summary>
	/// <param name="newUKnots"></param>
	/// <param name="newVKnots"></param>
	public void AddKnotsToSolvingSurface(List<double> newUKnots, List<double> newVKnots)
	{
		SolvingSurface.InsertKnots(IwSrfParamType.UDirection, newUKnots);
		SolvingSurface.InsertKnots(IwSrfParamType.VDirection, newVKnots);

		//Keep the number of knots equal in both directions
		while (SolvingSurface.GetNumberNaturalKnots(IwSrfParamType.UDirection) < SolvingSurface.GetNumberNaturalKnots(IwSrfParamType.VDirection))
		{
			var knots = new List<double>();
			SolvingSurface.GetKnots(IwSrfParamType.UDirection, knots);
			var maxSpace = 0.0;
			double newKnot = 0.0;

			for (int i = 1; i < knots.Count; i++)
			{
				if (knots[i] - knots[i - 1] > maxSpace)
				{
					maxSpace = knots[i] - knots[i - 1];
					newKnot = (knots[i] + knots[i - 1]) / 2.0;
				}
			}

			SolvingSurface.InsertOneKnot(newKnot, 1, IwSrfParamType.UDirection);
		}

		while (SolvingSurface.GetNumberNaturalKnots(IwSrfParamType.VDirection) < SolvingSurface.GetNumberNaturalKnots(IwSrfParamType.UDirection))
		{
			var knots = new List<double>();
			SolvingSurface.GetKnots(IwSrfParamType.VDirection, knots);
			var maxSpace = 0.0;
			double newKnot = 0.0;

			for (int i = 1; i < knots.Count; i++)
			{
				if (knots[i] - knots[i - 1] > maxSpace)
				{
					maxSpace = knots[i] - knots[i - 1];
					newKnot = (knots[i] + knots[i - 1]) / 2.0;
				}
			}

			SolvingSurface.InsertOneKnot(newKnot, 1, IwSrfParamType.VDirection);
		}
		SolvingSurfaceUpdated();
		UpdateQuadratureValues(NumQuadraturePoints);
	}

	/// <summary>
	/// Inserts before the first element strictly greater than newValue, so ascending order is kept
	/// and an equal value lands after the existing equals. Inserting 2 into 1, 2, 3 gives 1, 2, 2,
	/// 3 with the new value at index 2. An empty list, or a value at least as large as every
	/// element, is appended.
	/// </summary>
	public void InsertIntoSortedDoubleArray(List<double> sortedArray, double newValue)
	{
		for (int i = 0; i < sortedArray.Count; i++)
		{
			var value = sortedArray[i];
			if (newValue < value)
			{
				sortedArray.Insert(i, newValue);
				return;
			}
		}
		sortedArray.Add(newValue);
	}

	/// <summary>
	/// The tolerance is 0.1% of the range from the first to the last entry, never below 1e-5, so
	/// knots are expected in ascending order. Knots from 0 to 10 give a tolerance of 0.01: 4.995
	/// counts as near 5, 4.98 does not. An empty list returns false.
	/// </summary>
	public bool NearExistingKnot(List<double> knots, double newKnot)
	{
		if (knots.Count == 0)
		{
			return false;
		}

		var dTol = System.Math.Max(1e-5, 0.001 * (knots[knots.Count - 1] - knots[0]));
		foreach (var knot in knots)
		{
			if (System.Math.Abs(knot - newKnot) < dTol)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shrinks the solving surface to the domain of the constraints.
	/// </summary>
	public void ShrinkSolvingSurfaceToConstraintDomain()
	{

		IwExtent2dBuilder bldrCurveDomain = new();

		foreach (var constraint in _pointConstraints)
		{
			bldrCurveDomain.AddPoint(constraint.pointUV);
		}

		foreach (var curveConstraint in _curveConstraints)
		{
			var curveExtents = curveConstraint.uvCurve.CalculateDomain();
			bldrCurveDomain.AddExtent(curveExtents);
		}//foreach

		var curveDomain = bldrCurveDomain.ToExtent();
		if (!curveDomain.HasValue)
		{
			return;
		}

		var superDomain = curveDomain.Value.GetRelativeExpanded(0.01);
		var intersect = superDomain.Intersect(SolvingSurface.NaturalUVDomain);
		if (!intersect.HasValue)
		{
			return;
		}

		SolvingSurface.TrimWithDomain(intersect.Value);
		// Trimming changes the knots and the control-point count, so the matrices are resized.
		SolvingSurfaceUpdated();
	}

	public double MaxSurfKnotSpace { get; set; }

	/// <summary>
	/// Requires the projection surface's STEP uv domain to be square within 1e-10. Returns the 3D
	/// distance between the corners (umin, vmin) and (umax, vmin), which is the length of one edge;
	/// a zero-length edge is rejected by assertion.
	/// </summary>
	private double GetSideLengthFromSquarePlaneProjectSurface()
	{
		IwSurface surface = ProjectionSurface;
		IwExtent2d uvDomain = surface.STEPUVDomain;
		IwVector2d ptUvMax = uvDomain.Max;
		IwVector2d ptUvMin = uvDomain.Min;

		double uSpan = ptUvMax.x - ptUvMin.x;
		double vSpan = ptUvMax.y - ptUvMin.y;

		if (System.Math.Abs(uSpan - vSpan) > 1e-10)
		{
			IwAssert.Fails();
		}

		IwVector3d pt1, pt2;
		IwVector2d uv1 = ptUvMin;
		IwVector2d uv2 = new(ptUvMax.x, ptUvMin.y);

		surface.EvaluatePoint(uv1, out pt1);
		surface.EvaluatePoint(uv2, out pt2);

		double sideLength = pt1.DistanceBetween(pt2);
		if (sideLength <= 1e-10)
		{
			IwAssert.Fails();
		}
		return sideLength;
	}//GetSideLengthFromSquarePlaneProjectSurface

	/// <summary>
	/// Counts the interior knots needed so that equal intervals along the edge are no longer than
	/// maxKnotSpace. Side 10 with max 3 gives ratio 3.33 and floor 3, so 4 intervals of 2.5. Side 9
	/// with max 3 gives ratio exactly 3, so 2 knots make 3 intervals of 3. A ratio at or below 1
	/// needs no knots.
	/// </summary>
	private int GetNumberOfNewInsertKnots(double maxKnotSpace)
	{
		int knotNum = 0;
		double sideLength = GetSideLengthFromSquarePlaneProjectSurface();
		double ratio = sideLength / maxKnotSpace;
		if (ratio <= 1)
		{
			return knotNum;
		}

		double dInt = System.Math.Floor(ratio);
		if (System.Math.Abs(ratio - dInt) < 1e-10)
		{
			knotNum = (int)dInt - 1;
		}
		else
		{
			knotNum = (int)dInt;
		}
		return knotNum;
	}//GetNumberOfNewInsertKnots

	/// <summary>
	/// Evenly spaced interior values: minKnot 0, maxKnot 1 and 3 knots give 0.25, 0.5, 0.75. Zero
	/// knots adds nothing.
	/// </summary>
	private void GetNewInsertKnots(double maxKnot, double minKnot, int insertKnotNum, List<double> newKnots)
	{
		double gap = (maxKnot - minKnot) / (insertKnotNum + 1);
		for (int i = 0; i < insertKnotNum; i++)
		{
			var knot = minKnot + (i + 1) * gap;
			newKnots.Add(knot);
		}
	}//GetNewInsertKnots

	/// <summary>
	/// Only valid for a surface with one span in each direction, that is, exactly two knot values
	/// per list. The same knot count, computed from one edge of the square projection surface, is
	/// inserted in both directions.
	/// </summary>
	private void AdjustInitialSurfKnotsByMaxKnotSpacing(double maxKnotSpacing)
	{
		double sidelength = GetSideLengthFromSquarePlaneProjectSurface();
		int insertKnotNum = GetNumberOfNewInsertKnots(maxKnotSpacing);
		var newUKnots = new List<double>();
		var newVKnots = new List<double>();
		if (_knotsU.Count != 2 || _knotsV.Count != 2)
		{
			IwAssert.Fails();
		}

		double minUKnot = _knotsU[0];
		double maxUKnot = _knotsU[1];
		GetNewInsertKnots(maxUKnot, minUKnot, insertKnotNum, newUKnots);

		double minVKnot = _knotsV[0];
		double maxVKnot = _knotsV[1];
		GetNewInsertKnots(maxVKnot, minVKnot, insertKnotNum, newVKnots);

		AddKnotsToSolvingSurface(newUKnots, newVKnots);
	}//AdjustInitialSurfKnotsByMaxKnotSpacing

	#region Crerate Variational Surface Body

	/// <summary>
	/// Runs up to four attempts. Each attempt repeats solve, accuracy check and bisection of
	/// flagged spans until nothing is flagged, refinement is off, or MaximumSubdivisionLevel solves
	/// have run. The accuracy outputs start at the sentinel value and end up holding the last
	/// accuracy computed. The returned surface is detached from this instance, so SolvingSurface is
	/// null afterwards.
	/// </summary>
	public IwBSplineSurface CreateVariationalSurface(bool addaptiveKnotRefinement,
		out double pointAccuracy,
		out double pointNormalAccuracyDeg,
		out double curveAccuracy,
		out double vectorFieldAccuracyDeg)
	{
		pointAccuracy = 1.7976931348623158e+307;
		pointNormalAccuracyDeg = 1.7976931348623158e+307;
		curveAccuracy = 1.7976931348623158e+307;
		vectorFieldAccuracyDeg = 1.7976931348623158e+307;
		var points3d = new List<IwVector3d>();
		var isFixU = new List<bool>();
		var isFixV = new List<bool>();
		var isFixUandCurve = new List<bool>();
		var isFixVandCurve = new List<bool>();
		var newUKnots = new List<double>();
		var newVKnots = new List<double>();

		if (!m_keepUnitizedParameterSpace && MaxSurfKnotSpace == 1.7976931348623158e+307)
		{
			ShrinkSolvingSurfaceToConstraintDomain();
		}

		IwBSplineSurface storedSolvingSurface = null;
		// A copy of the starting surface is kept only when restarts are possible (level above 6);
		// every restart goes back to it.
		if (MaximumSubdivisionLevel > 6)
		{
			storedSolvingSurface = new IwBSplineSurface(this.SolvingSurface);
		}

		bool bDoSpecialSubdivideFirst = false;
		// With a spacing set, the grid is pre-refined to that spacing and the outer loop runs only
		// once, with no penalty retuning. If MaximumSubdivisionLevel is also 1, it stops right
		// after the first solve.
		if (MaxSurfKnotSpace != 1.7976931348623158e+307)
		{
			AdjustInitialSurfKnotsByMaxKnotSpacing(MaxSurfKnotSpace);
			bDoSpecialSubdivideFirst = true;
		}

		const int c_maxRecreate = 4;
		for (int numRecreate = 0; numRecreate < c_maxRecreate; numRecreate++)
		{
			bool canSolve = false;
			int numSubdivision = 0;
			bool bConverged = false;
			int levelIteration = 0;
			while (!canSolve)
			{
				SolveAndUpdateSolvingSurface();

				// Check to see if that is a good enough solution to the variational problem.
				// Pass back a flag to tell the calling program if the fit is sufficient.

				// If the fit is worth keeping store the parts of the u and v parameter space that need refitting.
				ComputeSurfaceAccuracy(out pointAccuracy,
					out pointNormalAccuracyDeg,
					out curveAccuracy,
					out vectorFieldAccuracyDeg,
					isFixU, isFixV,
				   out bConverged,
					false);

				if (bDoSpecialSubdivideFirst && MaximumSubdivisionLevel == 1)
                {
					break;
                }

				numSubdivision++;

				newUKnots.Clear();
				newVKnots.Clear();

				if (newUKnots.Count == 0 && newVKnots.Count == 0)
				{
					// Each flagged span i contributes its midpoint (knot[i] + knot[i + 1]) / 2, so
					// the span from 2 to 4 gives 3. The U and V flags share the index i.
					for (int i = 0; i < isFixU.Count; i++)
					{
						if (isFixU[i])
						{
							var newKnot = (_knotsU[i] + _knotsU[i + 1]) / 2.0;
							newUKnots.Add(newKnot);
						}
						if (isFixV[i])
						{
							var newKnot = (_knotsV[i] + _knotsV[i + 1]) / 2.0;
							newVKnots.Add(newKnot);
						}
					}//for(int i = 0...

					// When one direction received more knots, the midpoints of spans flagged only
					// in that direction are added to the other direction in sorted position, until
					// the counts match or the flags run out. Example: U flags on spans 1 and 3 and
					// a V flag on span 1 give U knots for spans 1 and 3, a V knot for span 1, and
					// then a V knot for span 3 as well.
					if (newUKnots.Count > newVKnots.Count)
					{
						for (int i = 0; i < isFixU.Count; i++)
						{
							if (isFixU[i] && !isFixV[i])
							{
								var newKnot = (_knotsV[i] + _knotsV[i + 1]) / 2.0;
								InsertIntoSortedDoubleArray(newVKnots, newKnot);
							}
							if (newUKnots.Count == newVKnots.Count)
							{
								break;
							}
						}

					}

					if (newVKnots.Count > newUKnots.Count)
					{
						for (int i = 0; i < isFixU.Count; i++)
						{
							if (!isFixU[i] && isFixV[i])
							{
								var newKnot = (_knotsU[i] + _knotsU[i + 1]) / 2.0;
								InsertIntoSortedDoubleArray(newUKnots, newKnot);
							}
							if (newUKnots.Count == newVKnots.Count)
							{
								break;
							}
						}
					}

				}//if(newUKnots.Count == 0 && newVKnots.Count == 0...

				// Without adaptive refinement only one solve is done, and the knot lists built
				// above are not used.
				if (!addaptiveKnotRefinement)
				{
					break;
				}

				// Check for stopping conditions.
				levelIteration++;
				// levelIteration counts the solves finished in this attempt, so at most
				// MaximumSubdivisionLevel solves run per attempt.
				if ((newUKnots.Count + newVKnots.Count <= 0) || (levelIteration >= MaximumSubdivisionLevel))
				{
					// No resubdivision needed
					break;
				}//if((newUKnots.Count + newVKnots.Count...

// Subdivide in problem areas
				AddKnotsToSolvingSurface(newUKnots, newVKnots);


			}//while (!canSolve) 
		
			if (bDoSpecialSubdivideFirst == true)
            {
				break;//We have performed a subdivision of initial grid skipping accuracy check
            }

			s_total_control_points += SolvingSurface.GetNumberControlPoints(IwSrfParamType.UDirection) *
									  SolvingSurface.GetNumberControlPoints(IwSrfParamType.VDirection);

			bool bResetScoping = false;
			if (bConverged)
			{
				s_num_converged = s_num_converged + 1;
			}
			else
			{
				s_num_not_converged = s_num_not_converged + 1;

				// Retuning only happens when a stored copy exists. If curve or vector-field error
				// is above tolerance, the curve penalty is tripled, and the point penalty is
				// divided by 3 when points are within half their tolerance, otherwise tripled.
				// Otherwise, point error above tolerance alone triples the point penalty. Example:
				// 1e5 and 100 become 3e5 and 33.3 when only the curve misses.
				if (MaximumSubdivisionLevel > 6)
				{
					bResetScoping = true;

					if (curveAccuracy > CurveApproxTolerance || vectorFieldAccuracyDeg > AngleToleranceDeg)
					{
						m_curvePenaltyValue *= 3.0;
						if (pointAccuracy < (PointApproxTolerance / 2.0))
						{
							m_pointPenaltyValue /= 3.0;
						}
						else
						{
							m_pointPenaltyValue *= 3.0;
						}
					}
					else if (pointAccuracy > PointApproxTolerance)
						m_pointPenaltyValue *= 3.0;
					
				}//if(MaximumSubdivisionLevel > 6...
			}//if(bConverged)...

			
			// The last attempt does not reset, so the final unconverged surface is returned;
			// bResetScoping keeps the loop going until the for condition ends it.
			if (numRecreate < c_maxRecreate - 1)
			{
				if (bResetScoping)
				{
					// The stored copy is copied again, so it stays untouched for later restarts.
					ResetSolvingSurface(new IwBSplineSurface(storedSolvingSurface));
				}
			}//if(numRecreate...

			if (!bResetScoping)
			{
				break;
			}//if(!bResetScoping...	
		}//for(int numRecreate = 0...


		var retSolvingSurface = this.SolvingSurface;
		// ResetSolvingSurface unlinks whatever SolvingSurface holds, so clearing the field keeps a
		// later reset on this instance from unlinking the surface given to the caller.
		this.SolvingSurface = null; //Avoid unlink

		return retSolvingSurface;
	}//CreateVariationalSurface

	#endregion

	/// <summary>
	/// Returns 0 for an empty list, because the running maximum starts at 0.
	/// </summary>
	private static double FindMaxAbsInDoubleArray(List<double> arr)
	{
		double max = 0.0;
		for (int i = 0; i < arr.Count; i++)
		{
			var t = arr[i];
			t = System.Math.Abs(t);
			if (t > max)
				max = t;
		}
		return max;
	}//FindMaxAbsInDoubleArray

	/// <summary>
	/// Divides by the count, so an empty list gives 0 / 0, which is NaN in double arithmetic.
	/// </summary>
	private static double FindAverageAbsInDoubleArray(List<double> arr)
	{
		double average = 0.0;
		for (int i = 0; i < arr.Count; i++)
		{
			var t = arr[i];
			t = System.Math.Abs(t);
			average += t;
		}
		average /= arr.Count;
		return average;
	}//double FindAverageAbsInDoubleArray

	/// <summary>
	/// Computes arr1 - arr2 element by element into diff, resizing diff to arr1's length first when
	/// needed. Lists of unequal length are rejected by assertion.
	/// </summary>
	private static void FindDoubleArrayDifference(List<double> arr1, List<double> arr2, List<double> diff)
	{
		if (arr1.Count != arr2.Count)
		{
			IwAssert.Fails();
		}

		if (diff.Count != arr1.Count)
		{
			ArrayListUtils.SetSize(diff, arr1.Count);
		}

		for (int i = 0; i < arr1.Count; i++)
		{
			diff[i] = arr1[i] - arr2[i];
		}
	}//FindDoubleArrayDifference

	/// <summary>
	/// Returns the maximum or the mean of |arr1[i] - arr2[i]|, as chosen by the type. For 1, 5, 2
	/// against 1, 2, 4 the differences are 0, 3, -2, giving 3 as the maximum and 5/3 as the
	/// average.
	/// </summary>
	private static double FindDoubleArrayAccuracy(List<double> arr1, List<double> arr2, IwFindDoubleArrayType FindDBArrType)
	{
		var temp = new List<double>();
		FindDoubleArrayDifference(arr1, arr2, temp);

		double accState = 0.0;
		if (FindDBArrType == IwFindDoubleArrayType.GetMax)
		{
			accState = FindMaxAbsInDoubleArray(temp);
		}
		else if (FindDBArrType == IwFindDoubleArrayType.GetAverage)
		{
			accState = FindAverageAbsInDoubleArray(temp);
		}
		else
		{
			IwAssert.Fails();
		}

		return accState;
	}//static double FindDoubleArrayAccuracy

	/// <summary>
	/// Solves (K + KC) P = rhs for x, y and z with one solver built from the combined matrix. It
	/// works on copies of the right-hand sides, so rhs_x, rhs_y and rhs_z keep their contents. The
	/// solution is read back from the same arrays that held the right-hand sides, in unknown order
	/// a * m_numPointsV + b.
	/// </summary>
	public void SolveForNewControlPoints(List<IwVector3d> controlPoints, List<IwVector3d> controlPoints2)
	{
		controlPoints.Clear();

		var x = rhs_x.ToArray();
		var y = rhs_y.ToArray();
		var z = rhs_z.ToArray();

		double tolerance = 1.0e-10;
		IwNestedMatrix KC2 = new IwNestedMatrix(m_numPointsTotal, m_numPointsTotal, 100, 100);
		IwNestedMatrix K2 = new IwNestedMatrix(m_numPointsTotal, m_numPointsTotal, 100, 100);


		// problemR scales KC and the right-hand sides together. At 1.0 the system is unchanged;
		// any other value would weight the constraints and their targets against K.
		double problemR = 1.0;
		IwNestedMatrix.Scale(problemR, KC, K2);
		IwNestedMatrix.Add(K, K2, KC2);

		IwSparseMatrix.Scale(x, problemR);
		IwSparseMatrix.Scale(y, problemR);
		IwSparseMatrix.Scale(z, problemR);


		var sparseSolver= IwSparseSolver.CreateFromMatrix(KC2);
		int ret = sparseSolver.SolveThree(SolverOrder, x, y, z, tolerance);
		if (ret != 0)
		{
			IwAssert.Fails();
		}

		IwVector3d newControlPt = new();
		for (int j = 0; j < x.Length; j++)
		{
			newControlPt.x = x[j];
			newControlPt.y = y[j];
			newControlPt.z = z[j];
			controlPoints.Add(newControlPt);
		}
	}//SolveForNewControlPoints

	/// <summary>
	/// Integrates the energy product of basis functions i and j over one cell of knot spans with a
	/// tensor Gauss rule. Each term is multiplied by the Gauss weights of both directions and by
	/// the span half-lengths in u and v, which are the Jacobian from [-1, 1] to the span. Needs the
	/// tables from PrecomputeDeboorGaussPoints.
	/// </summary>
	public double CalculateKElementSpan(int i, int j, int spanU, int spanV)
	{
		int spanUVal = spanU;
		int spanVVal = spanV;

		double spanUlowknot = _knotsU[spanUVal];
		double spanUupknot = _knotsU[spanUVal + 1];
		double spanVlowknot = _knotsV[spanVVal];
		double spanVupknot = _knotsV[spanVVal + 1];

		double spanHalfLengthU = 0.5 * (spanUupknot - spanUlowknot);
		double spanHalfLengthV = 0.5 * (spanVupknot - spanVlowknot);
		// Index i is decoded as U = i / numV and V = i % numV, which matches the encoding i*numV +
		// j.
		int rowU = i / m_numPointsV;
		int rowV = i % m_numPointsV;
		int columnU = j / m_numPointsV;
		int columnV = j % m_numPointsV;

		double retval = 0.0;

		int count1 = NumQuadraturePoints;
		for (int ik = 0; ik < count1; ik++)
		{
			RetrievePrecomputedDeboorGaussPoints(spanUVal, IwSrfParamType.UDirection, ik, out var dataU0Row, out var dataUPrime1Row, out var dataUDoublePrime2Row, out var dataUTriplePrime3Row);

			// If either function's index lies outside the nonzero window at this Gauss point, that
			// function is zero there and the whole product vanishes, so the point is skipped.
			if (!dataU0Row.IndexInsideRange(rowU) || !dataU0Row.IndexInsideRange(columnU))
			{
				continue;
			}

			var Um0 = dataU0Row[rowU];
			var Um1 = dataUPrime1Row[rowU];
			var Um2 = dataUDoublePrime2Row[rowU];
			var Um3 = dataUTriplePrime3Row[rowU];

			var Un0 = dataU0Row[columnU];
			var Un1 = dataUPrime1Row[columnU];
			var Un2 = dataUDoublePrime2Row[columnU];
			var Un3 = dataUTriplePrime3Row[columnU];

			int count2 = count1;
			for (int jk = 0; jk < count2; jk++)
			{
				RetrievePrecomputedDeboorGaussPoints(spanVVal, IwSrfParamType.VDirection, jk, out var dataV0Column, out var dataVPrime1Column, out var dataVDoublePrime2Column, out var dataVTriplePrime3Column);

				if (!dataV0Column.IndexInsideRange(rowV) || !dataV0Column.IndexInsideRange(columnV))
				{
					continue;
				}

				var Vm0 = dataV0Column[rowV];
				var Vm1 = dataVPrime1Column[rowV];
				var Vm2 = dataVDoublePrime2Column[rowV];
				var Vm3 = dataVTriplePrime3Column[rowV];

				var Vn0 = dataV0Column[columnV];
				var Vn1 = dataVPrime1Column[columnV];
				var Vn2 = dataVDoublePrime2Column[columnV];
				var Vn3 = dataVTriplePrime3Column[columnV];

				// Products of one-dimensional derivative orders give the surface partials at the
				// Gauss point. Um1*Vm0 is d/du, Um0*Vm1 is d/dv, Um2*Vm0 is d2/du2, Um1*Vm1 is
				// d2/dudv and Um0*Vm2 is d2/dv2; the third-order pair gives d3/du3 and d3/dv3.
				var dum_um_vm = Um1 * Vm0;
				var um_dum_vm = Um0 * Vm1;
				var dudum_vm = Um2 * Vm0;
				var um_dudvm = Um0 * Vm2;
				var dum_dum_vm_vm = Um1 * Vm1;
				var dududum_vm = Um3 * Vm0;
				var um_dudvdvm = Um0 * Vm3;

				var dun_un_vn = Un1 * Vn0;
				var un_dun_vn = Un0 * Vn1;
				var dudun_vn = Un2 * Vn0;
				var un_dudvn = Un0 * Vn2;
				var dun_dun_vn_vn = Un1 * Vn1;
				var un_dudvdvn = Un0 * Vn3;
				var dududun_vn = Un3 * Vn0;

				// Each term sums the matching partials of the two functions, weighted by its
				// stiffness; with the default weights only the bending sum remains.
				var value_stretch = m_alphaStreatchingStiffness * (dum_um_vm * dun_un_vn + um_dum_vm * un_dun_vn);
				var value_bend = m_betaBendingStiffness * (dudum_vm * dudun_vn + dum_dum_vm_vm * dun_dun_vn_vn + um_dudvm * un_dudvn);
				var value_change = m_gammaChangeInBend * (dududum_vm * dududun_vn + um_dudvdvm * un_dudvdvn);
				var value_beginning = spanHalfLengthU * spanHalfLengthV * (value_bend + value_stretch + value_change);

				retval = retval + m_quadratureWeights[ik] * m_quadratureWeights[jk] * value_beginning;
			}//for(int jk = 0...
		}//for(int ik = 0...
		return retval;
	}//CalculateKElementSpan

	/// <summary>
	/// Sums CalculateKElementSpan over the knot-span cells where both functions can be nonzero.
	/// Functions more than m_degree apart in either direction share no span and give 0.
	/// </summary>
	public double CalculateKElement(int i, int j)
	{
		double retval = 0.0;

		int rowU = i / m_numPointsV;
		int columnU = j / m_numPointsV;
		int rowV = i % m_numPointsV;
		int columnV = j % m_numPointsV;

		// Check we have at least some overlap in the basis functions, if not then the interaction
		//    of control points is zero.
		int difU = System.Math.Abs(rowU - columnU);
		if (difU > m_degree)
		{
			return retval;
		}//if(difU > m_degree...

		int difV = System.Math.Abs(columnV - rowV);
		if (difV > m_degree)
		{
			return retval;
		}//if(difV > m_degree...

// We now know which knot spans to integrate over
		int startU = System.Math.Max(0, System.Math.Max(rowU - m_degree, columnU - m_degree));
		int endU = System.Math.Min(_knotsU.Count - 1, System.Math.Min(rowU + 1, columnU + 1));

		int startV = System.Math.Max(0, System.Math.Max(rowV - m_degree, columnV - m_degree));
		int endV = System.Math.Min(_knotsV.Count - 1, System.Math.Min(rowV + 1, columnV + 1));

		for (int spanU = startU; spanU < endU; spanU++)
		{
			for (int spanV = startV; spanV < endV; spanV++)
			{
				retval += CalculateKElementSpan(i, j, spanU, spanV);
			}//end for(int spanV...
		}//end for(int spanU

		return retval;
	}//end double  CalculateKElement

	/// <summary>
	/// Writes the penalty, stiffness settings, point counts, K and the three right-hand sides as
	/// text.
	/// </summary>
	public override string ToString()
	{
		StringBuilder sBuilder = new();
		sBuilder.AppendFormat("IwVariationalSurface: Penalty={0}, Alpha Stretch={1}, Beta Bend ={2}, " +
							"Num U Points ={3}, Num V Points{4}",
			m_curvePenaltyValue, m_alphaStreatchingStiffness, m_betaBendingStiffness, m_numPointsU, m_numPointsV);
		sBuilder.AppendLine("Stiffness Matrix");
		sBuilder.AppendFormat(K.ToString());
		sBuilder.AppendLine("X RHS");
		sBuilder.AppendFormat(rhs_x.ToString());
		sBuilder.AppendLine("Y RHS");
		sBuilder.AppendFormat(rhs_y.ToString());
		sBuilder.AppendLine("Z RHS");
		sBuilder.AppendFormat(rhs_z.ToString());
		sBuilder.AppendLine();
		return sBuilder.ToString();
	}//ToString

	/// <summary>
	/// Returns the dot product of two vectors.
	/// </summary>
	/// <param name="vector1"></param>
	/// <param name="vector2"></param>
	/// <returns></returns>
	public double VectorDot(List<double> vector1, List<double> vector2)
	{
		IwAssert.IsTrue(vector1.Count == vector2.Count);

		double value = 0.0;

		for (int i = 0; i < vector1.Count; i++)
		{
			value += vector1[i] * vector2[i];
		}//for(int i = 0...
		return value;
	}//VectorDot

	/// <summary>
	/// Computes the right-hand-side contribution of one Gauss point on a curve constraint for
	/// control point row. Uses the thread-static weights that SetGlobalWeights set at the curve's
	/// uv point, with at least two derivatives when the curvature field is used. The factor is 2 *
	/// penalty * constraint weight * Gauss weight * half the curve parameter span. The result stays
	/// zero when no enabled constraint type applies.
	/// </summary>
	public void AddCurveConstraintSpanToRHS(
		IwVSCurveConstraint curveConstraint,
		int row,
		double minSpanParameter,
		double maxSpanParameter,
		int quadratureIndex,
		bool doVectorField,
		IwVector3d point3D,
		bool takeDUAsTangent,
		IwVector3d isoCrvTangent,
		IwVector3d isoCrv2ndDerivative,
		double blendU0Row,
		double blendV0Row,
		out IwVector3d rightHandSide
	)
	{
		rightHandSide = new IwVector3d(0.0, 0.0, 0.0);

		int rowU = row / m_numPointsV;
		int rowV = row % m_numPointsV;

		double curvePenaltyValue = m_curvePenaltyValue;

		// Inclusive index range of the nonzero weights, from StartIndex to GetEndIter() - 1. The
		// derivative arrays share this window, because GetDeborWeights builds them all from one
		// start index.
		int uStart = s_GlobWeights_U0.StartIndex;
		int uEnd = s_GlobWeights_U0.GetEndIter()-1;

		int vStart = s_GlobWeights_V0.StartIndex;
		int vEnd = s_GlobWeights_V0.GetEndIter()-1;

		double spanHalfLengthU = (maxSpanParameter - minSpanParameter) / 2;

		if (doVectorField)
		{
			if ((curveConstraint.constraintType & IwCurveConstraintType.SurfaceTangencyAndCurvatureField) != 0)
			{
				double col1Val = blendU0Row;
				double col2Val = blendV0Row;
				// In the tangent direction the row's factor is replaced by its second-derivative
				// weight; the other direction keeps the value passed in.
				if (takeDUAsTangent)
				{
					col1Val = s_GlobWeights_U2[rowU];
				}
				else
				{
					col2Val = s_GlobWeights_V2[rowV];
				}

				if (col1Val != 0.0 && col2Val != 0.0)
				{
					// Walks every control point and keeps only those inside both windows, which
					// covers the same pairs as the nested window loops below.
					for (int jj = 0; jj < this.m_numPointsTotal; ++jj)
					{
						int rowU2 = jj / m_numPointsV;
						int columnV2 = jj % m_numPointsV;

						if (!(rowU2 >= uStart  && rowU2 <= uEnd))
						{
							continue;
						}
						if (!(columnV2 >= vStart && columnV2 <= vEnd))
						{
							continue;
						}

						double val1 = s_GlobWeights_U0[rowU2];
						if (val1 == 0.0)
						{
							continue;
						}

						double val2 = s_GlobWeights_V0[columnV2];
						if (val2 == 0.0)
						{
							continue;
						}

						// Every pair in the window adds to the sum, so the target vector is scaled
						// by the sum of val1 * val2 over the window.
						var mlocterm = 2.0 * curvePenaltyValue * curveConstraint.vectorFieldWeight *
							val1 * val2 * col1Val * col2Val *  m_quadratureWeights[quadratureIndex] * spanHalfLengthU;

						rightHandSide.x += mlocterm * isoCrv2ndDerivative.x;
						rightHandSide.y += mlocterm * isoCrv2ndDerivative.y;
						rightHandSide.z += mlocterm * isoCrv2ndDerivative.z;
					}//for(int jj = 0...
				}

			} //(curveConstraint.constraintType & IwCurveConstraintType::SurfaceTangencyAndCurvatureField) != 0

			// Tangent part: any of the three vector-field types uses the first-derivative weight
			// in the tangent direction and pulls toward isoCrvTangent.
			if ((curveConstraint.constraintType & IwCurveConstraintType.SurfaceNormal) != 0
					|| (curveConstraint.constraintType & IwCurveConstraintType.SurfaceTangencyField) != 0
					|| (curveConstraint.constraintType & IwCurveConstraintType.SurfaceTangencyAndCurvatureField) != 0)
			{
				//label of tangent
				double col1Val = blendU0Row;
				double col2Val = blendV0Row;
				if (takeDUAsTangent == true)
				{
					col1Val = s_GlobWeights_U1[rowU];
				}
				else
				{
					col2Val = s_GlobWeights_V1[rowV];
				}//if(takeDUAsTangent...

				if (col1Val != 0.0 && col2Val != 0.0)
				{
					for (int jj = uStart; jj <= uEnd; ++jj)
					{
						for (int kk = vStart; kk <= vEnd; ++kk)
						{
							double val1 = s_GlobWeights_U0[jj];
							if (val1 == 0.0)
							{
								continue;
							}

							double val2 = s_GlobWeights_V0[kk];
							if (val2 == 0.0)
							{
								continue;
							}

							var mlocterm = 2.0 * curvePenaltyValue * 
								curveConstraint.vectorFieldWeight *
								val1 * val2 * col1Val * col2Val *  m_quadratureWeights[quadratureIndex] * spanHalfLengthU;

							rightHandSide.x += mlocterm * isoCrvTangent.x;
							rightHandSide.y += mlocterm * isoCrvTangent.y;
							rightHandSide.z += mlocterm * isoCrvTangent.z;
						}//for(int kk = vStart...

					}//for(int jj = uStart...
				}
			}// end if((curveConstraint.constraintType & IwCurveConstraintType::SurfaceNormal) ||
		}//if(doVectorField...

		// Position part: both factors are the row values passed in, and the target is point3D.
		if ((curveConstraint.constraintType & IwCurveConstraintType.CurvePosition) != 0)
		{
			var col1Val = blendU0Row;
			var col2Val = blendV0Row;

			for (int jj = uStart; jj <= uEnd; ++jj)
			{
				for (int kk = vStart; kk <= vEnd; ++kk)
				{
					double val1 = s_GlobWeights_U0[jj];
					if (val1 == 0.0)
					{
						continue;
					}

					double val2 = s_GlobWeights_V0[kk];
					if (val2 == 0.0)
					{
						continue;
					}

					var mlocterm = 2.0 * curvePenaltyValue * curveConstraint.positionWeight *
						val1 * val2 * col1Val * col2Val * m_quadratureWeights[quadratureIndex] *
						spanHalfLengthU;

					rightHandSide.x += mlocterm * point3D.x;
					rightHandSide.y += mlocterm * point3D.y;
					rightHandSide.z += mlocterm * point3D.z;
				}//for(int kk = vStart...

			}//for(int jj = uStart...
		}//if((curveConstraint.constraintType & IwCurveConstraintType::CurvePosition)
	}//AddCurveConstraintSpanToRHS()

	/// <summary>
	/// Matrix counterpart of AddCurveConstraintSpanToRHS for the pair (row, column) at one Gauss
	/// point. It multiplies the row and column factors, replacing the tangent direction's values
	/// with first derivatives for the tangent part and second derivatives for the curvature part.
	/// The product is scaled by 2 * penalty * weight * Gauss weight * half the span.
	/// </summary>
	public double AddCurveConstraintSpanToKElement(
		IwVSCurveConstraint curveConstraint,
		int row,
		int column,
		double minSpanParameter,
		double maxSpanParameter,
		int quadratureIndex,
		bool takeDUAsTangent,
		double blendU0Row,
		double blendV0Row,
		double blendU0Col,
		double blendV0Col,
		bool doVectorField)
	{
		int rowU = row / m_numPointsV;
		int rowV = row % m_numPointsV;
		int columnU = column / m_numPointsV;
		int columnV = column % m_numPointsV;

		double curvePenaltyValue = m_curvePenaltyValue;

		double retval = 0.0;

		double spanHalfLengthU = (maxSpanParameter - minSpanParameter) / 2.0;

		if (doVectorField)
		{
			if ((curveConstraint.constraintType & IwCurveConstraintType.SurfaceNormal) != 0 ||
				(curveConstraint.constraintType & IwCurveConstraintType.SurfaceTangencyField) != 0 ||
				(curveConstraint.constraintType & IwCurveConstraintType.SurfaceTangencyAndCurvatureField) != 0)
			{
				double col1Val = blendU0Row;
				double col2Val = blendV0Row;
				double col3Val = blendU0Col;
				double col4Val = blendV0Col;
				if (takeDUAsTangent)
				{
					col1Val = s_GlobWeights_U1[rowU];
					col3Val = s_GlobWeights_U1[columnU];
				}
				else
				{
					col2Val = s_GlobWeights_V1[rowV];
					col4Val = s_GlobWeights_V1[columnV];
				}//if(takeDUAsTangent...

				var mprightvalue = curveConstraint.vectorFieldWeight * 2.0 * curvePenaltyValue *
					spanHalfLengthU * m_quadratureWeights[quadratureIndex];

				retval += mprightvalue * col1Val * col2Val * col3Val * col4Val;
              
			}// end if((curveConstraint.constraintType & IwCurveConstraintType::SurfaceNormal) ||

			if ((curveConstraint.constraintType & IwCurveConstraintType.SurfaceTangencyAndCurvatureField) != 0)
			{
				double col1Val = blendU0Row;
				double col2Val = blendV0Row;
				double col3Val = blendU0Col;
				double col4Val = blendV0Col;

				if (takeDUAsTangent)
				{
					col1Val = s_GlobWeights_U2[rowU];
					col3Val = s_GlobWeights_U2[columnU];
				}
				else
				{
					col2Val = s_GlobWeights_V2[rowV];
					col4Val = s_GlobWeights_V2[columnV];
				}

				var mprightvalue = curveConstraint.vectorFieldWeight * 2.0 * curvePenaltyValue *
					spanHalfLengthU * m_quadratureWeights[quadratureIndex];
					
				retval += mprightvalue * col1Val * col2Val * col3Val * col4Val;
            

			} //(curveConstraint.constraintType & IwCurveConstraintType::SurfaceTangencyAndCurvatureField) != 0
		}//if(doVectorField...

		// The position part is skipped when any of the four basis values is zero; returning at
		// that point keeps the vector-field terms already summed.
		if ((curveConstraint.constraintType & IwCurveConstraintType.CurvePosition) != 0)
		{
			double col1Val = blendU0Row;
			if (col1Val == 0.0)
			{
				return retval;
			}
			double col2Val = blendV0Row;
			if (col2Val == 0.0)
			{
				return retval;
			}
			double col3Val = blendU0Col;
			if (col3Val == 0.0)
			{
				return retval;
			}
			double col4Val = blendV0Col;
			if (col4Val == 0.0)
			{
				return retval;
			}

			var mprightvalue = curveConstraint.positionWeight * 2.0 * curvePenaltyValue * spanHalfLengthU * m_quadratureWeights[quadratureIndex];
			retval += mprightvalue * col1Val * col2Val * col3Val * col4Val;
		}//if((curveConstraint.constraintType & IwCurveConstraintType::CurvePosition...

		return retval;
	}//end void AddCurveConstraintSpanToKElement

	 // Check if the curve span is small enough in UV parameterization.

	public bool IsCurveSpanSmallEnough(IwVSCurveConstraint curveConstraint, double minSpanParam, double maxSpanParam)
	{
		IwExtent1d srfNaturalUInterval = curveConstraint.uvCurve.NaturalInterval;
		if (maxSpanParam - minSpanParam < srfNaturalUInterval.Length / 300.0)
		{
			return true;
		}

		IwVector2d beg_val;

		curveConstraint.uvCurve.EvaluatePoint(minSpanParam, out beg_val);

		SolvingSurface.FindSpans(
			beg_val,
			true,
			true,
			out int ixSpan,
			out int iySpan
		);

		// Subtracting the degree turns the result of FindSpans into a span index into _knotsU or
		// _knotsV; indexes past the last span are clamped to it.
		ixSpan = ixSpan - SolvingSurface.GetDegree(IwSrfParamType.UDirection);
		iySpan = iySpan - SolvingSurface.GetDegree(IwSrfParamType.VDirection);

		if (ixSpan >= _knotsU.Count - 1)
		{
			ixSpan = _knotsU.Count - 2;
		}
		if (iySpan >= _knotsV.Count - 1)
		{
			iySpan = _knotsV.Count - 2;
		}

		int ixSpanIni = ixSpan;
		int ixSpanFin = ixSpan + 1;

		int iySpanIni = iySpan;
		int iySpanFin = iySpan + 1;

		IwVector2d fin_val;
		curveConstraint.uvCurve.EvaluatePoint(maxSpanParam, out fin_val);

		SolvingSurface.FindSpans(
			fin_val,
			true,
			true,
			out ixSpan,
			out iySpan
		);

		ixSpan = ixSpan - SolvingSurface.GetDegree(IwSrfParamType.UDirection);
		iySpan = iySpan - SolvingSurface.GetDegree(IwSrfParamType.VDirection);

		if (ixSpan >= _knotsU.Count - 1)
		{
			ixSpan = _knotsU.Count - 2;
		}
		if (iySpan >= _knotsV.Count - 1)
		{
			iySpan = _knotsV.Count - 2;
		}

		ixSpanIni = System.Math.Min(ixSpanIni, ixSpan);
		ixSpanFin = System.Math.Max(ixSpanFin, ixSpan + 1);

		iySpanIni = System.Math.Min(iySpanIni, iySpan);
		iySpanFin = System.Math.Max(iySpanFin, iySpan + 1);

		//Here we calculate the smallest span lengths the curve passes over

		double nurbsElemU = 1.7976931348623158e+307;
		double nurbsElemV = 1.7976931348623158e+307;

		// The loop covers spans Ini through Fin - 2. When both ends fall in the same span it runs
		// zero times, nurbsElemU stays at the sentinel, and the u test passes.
		for (int ijjj = ixSpanIni; ijjj < ixSpanFin - 1; ijjj++)
		{
			double tmp = _knotsU[ijjj + 1] - _knotsU[ijjj];
			nurbsElemU = System.Math.Min(nurbsElemU, tmp);
		}//for(int ijjj = ixSpanIni...

		for (int ijjj = iySpanIni; ijjj < iySpanFin - 1; ijjj++)
		{
			double tmp = _knotsV[ijjj + 1] - _knotsV[ijjj];
			nurbsElemV = System.Math.Min(nurbsElemV, tmp);
		}//for(int ijjj = iySpanIni...

		// Example: a smallest crossed u span of 0.2 allows |du| up to 0.1, so an end-to-end du of
		// 0.15 returns false.
		double smallFactor = 0.50;
		IwVector2d diff = fin_val - beg_val;
		if (System.Math.Abs(diff.x) > nurbsElemU * smallFactor)
		{
			return false;
		}
		else if (System.Math.Abs(diff.y) > nurbsElemV * smallFactor)
		{
			return false;
		}
		return true;
	}//IsCurveSpanSmallEnough

	/// <summary>
	/// First-order or first-and-second-order continuity builds the constraint from the blend
	/// section itself. Any other continuity passes the section's 3D curve, surface, uv curve and
	/// parameter direction instead.
	/// </summary>
	public void AddBlendSectionConstraint(IwCurve uvCurve, double weightCurve, IwBlendSection blendSection, IwContinuityType continuity,
		double weightVectorField, IwExtent1d? optVectorFieldInterval = null)
	{
		IwVSCurveConstraint cst;
		if (continuity == IwContinuityType.MathContinuity1 || continuity == IwContinuityType.MathContinuity1And2)
		{
			cst = new IwVSCurveConstraint(blendSection, uvCurve, weightCurve, continuity, weightVectorField);
		}
		else
		{
			cst = new IwVSCurveConstraint(uvCurve, (IwCurve)blendSection.Curve3D, weightCurve, blendSection.Surface,
				blendSection.GetUVAsCurve(), blendSection.m_eSurfParam, continuity, blendSection.m_bSurfaceIsNormalSection, weightVectorField);
		}

		// A closed uv curve, where start equals end, takes its whole natural interval. Otherwise
		// the optional interval is read as fractions of the curve's maximum parameter: 0.2 to 0.8
		// with maximum 5 becomes 1 to 4.
		if (optVectorFieldInterval.HasValue)
		{
			IwExtent1d vectorFieldInterval;
			if (uvCurve.StartPoint == uvCurve.EndPoint)
			{
				vectorFieldInterval = uvCurve.NaturalInterval;
			}
			else
			{
				double curveMax = uvCurve.NaturalInterval.Max;
				vectorFieldInterval = new IwExtent1d(optVectorFieldInterval.Value.Min * curveMax,
					optVectorFieldInterval.Value.Max * curveMax, false);
			}
			cst.VectorFieldInterval = vectorFieldInterval;
		}

		_curveConstraints.Add(cst);
	}//AddBlendSectionConstraint

	/// <summary>
	/// Drops the 3D curve onto the projection surface at the curve tolerance, retrying at 10 and
	/// then 100 times that before asserting, so ProjectionSurface must be set. The constraint uses
	/// normal-vector continuity in the U direction, with the optional normal field surface.
	/// </summary>
	public void AddCurveWithOptionalNormalConstraint(IwCurve curve3D, double weightCurve, IwSurface normalVectorField = null, double weightNormal = 0.0)
	{
		ProjectionSurface.DropCurve(curve3D, CurveApproxTolerance, out IwCurve uvCurve);
		if (uvCurve == null)
		{
			ProjectionSurface.DropCurve(curve3D, CurveApproxTolerance * 10.0, out uvCurve);
			if (uvCurve == null)
			{
				ProjectionSurface.DropCurve(curve3D, CurveApproxTolerance * 100.0, out uvCurve);
				if (uvCurve == null)
				{
					IwAssert.Fails();
				}
			}
		}

		var cst = new IwVSCurveConstraint(uvCurve, curve3D, weightCurve, normalVectorField, (IwCurve)null,
			IwSrfParamType.UDirection, IwContinuityType.NormalVectorContinuity, true, weightNormal);
		_curveConstraints.Add(cst);
	}//AddCurveWithOptionalNormalConstraint

	/// <summary>
	/// Wraps EvaluateDeBoor. Each array starts at the index of the first nonzero basis function and
	/// holds the values or derivatives from there on. Arrays beyond numDerivatives are null, so
	/// numDerivatives 1 leaves the second and third derivative outputs null.
	/// </summary>
	public void GetDeborWeights(double surfaceParameter, IwSrfParamType surfaceDirection, int numDerivatives, bool fromLeft,
		out IwSparseArray<double> weightsDeriv0,
		out IwSparseArray<double> weightsDeriv1,
		out IwSparseArray<double> weightsDeriv2,
		out IwSparseArray<double> weightsDeriv3)
	{
		SolvingSurface.EvaluateDeBoor(surfaceParameter, surfaceDirection, numDerivatives, fromLeft,
			out int startIndex, out int spanIndex,
			out List<double> values0, out List<double> values1, out List<double> values2, out List<double> values3);

		weightsDeriv0 = new IwSparseArray<double>(startIndex, values0);
		weightsDeriv1 = null;
		weightsDeriv2 = null;
		weightsDeriv3 = null;

		if (numDerivatives > 0)
		{
			weightsDeriv1 = new IwSparseArray<double>(startIndex, values1);
			if (numDerivatives > 1)
			{
				weightsDeriv2 = new IwSparseArray<double>(startIndex, values2);
				if (numDerivatives > 2)
				{
					weightsDeriv3 = new IwSparseArray<double>(startIndex, values3);
				}
			}
		}
	}//GetDeborWeights

	/// <summary>
	/// Stores the basis weights at one uv point in the thread-static fields used by the constraint
	/// helpers, discarding the third derivatives. U2 and V2 are null unless numDerivatives is at
	/// least 2, so pass 2 before assembling any second-derivative or curvature constraint.
	/// </summary>
	public void SetGlobalWeights(IwVector2d uvParameter, int numDerivatives)
	{
		GetDeborWeights(uvParameter.x, IwSrfParamType.UDirection, numDerivatives, true,
			out s_GlobWeights_U0, out s_GlobWeights_U1, out s_GlobWeights_U2, out var unusedWeights);
		GetDeborWeights(uvParameter.y, IwSrfParamType.VDirection, numDerivatives, true,
			out s_GlobWeights_V0, out s_GlobWeights_V1, out s_GlobWeights_V2, out unusedWeights);
	}//SetGlobalWeights
}//IwVariationalSurface
}
