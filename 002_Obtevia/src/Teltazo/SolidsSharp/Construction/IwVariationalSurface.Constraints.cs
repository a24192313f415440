using System;
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
public partial class IwVariationalSurface
{
	/// <summary>Tangent slope below which a uv curve counts as running along one parameter.</summary>
	private const double FlatnessAngleTangentValue = 0.17632698070846498; // tan(10 degrees)

	/// <summary>Deepest bisection of a constraint curve into quadrature spans.</summary>
	private const int MaxCurveSpanDepth = 12;

	/// <summary>
	/// Adds a point constraint's penalty to the constraint matrix KC and the right-hand sides at
	/// its uv (the De Boor weights are set there first). A position constraint adds
	/// 2·penalty·weight·N_i·N_j·(S - P)² terms (the point penalty, or the special penalty for
	/// special constraints); with bAddToMatrix false only its right-hand side is added. A partial
	/// constraint adds the matching derivative penalty (Du, Dv, Duu, Dvv). A normal constraint
	/// asks both first partials to lie in the plane normal to the given vector: their current
	/// values with the normal component removed become Du and Dv targets, so repeated solves
	/// converge to the normal. Special vector constraints are weighted by the ratio of the special
	/// to the point penalty.
	/// </summary>
	public void AddPointConstraintToKAndRHS(IwVSPointConstraint constraint, bool bAddToMatrix, bool bSpecial)
	{
		SetGlobalWeights(constraint.pointUV, 2);
		if (constraint.isPositionConstraint)
		{
			double penalty = 2.0 * (bSpecial ? m_specialPenaltyValue : m_pointPenaltyValue) * constraint.weight;
			int uStart = s_GlobWeights_U0.GetStartIter(), uEnd = s_GlobWeights_U0.GetEndIter();
			int vStart = s_GlobWeights_V0.GetStartIter(), vEnd = s_GlobWeights_V0.GetEndIter();
			for (int i = uStart; i < uEnd; ++i)
			{
				double u0 = s_GlobWeights_U0[i];
				if (u0 == 0.0)
				{
					continue;
				}
				for (int j = vStart; j < vEnd; ++j)
				{
					double v0 = s_GlobWeights_V0[j];
					if (v0 == 0.0)
					{
						continue;
					}
					int index = i * m_numPointsV + j;
					double rowValue = penalty * u0 * v0;
					rhs_x[index] += rowValue * constraint.point3D.x;
					rhs_y[index] += rowValue * constraint.point3D.y;
					rhs_z[index] += rowValue * constraint.point3D.z;
					if (!bAddToMatrix)
					{
						continue;
					}
					for (int k = uStart; k < uEnd; ++k)
					{
						double u1 = s_GlobWeights_U0[k];
						if (u1 == 0.0)
						{
							continue;
						}
						for (int l = vStart; l < vEnd; ++l)
						{
							double v1 = s_GlobWeights_V0[l];
							if (v1 == 0.0)
							{
								continue;
							}
							KC[index, k * m_numPointsV + l] += rowValue * u1 * v1;
						}
					}
				}
			}
			return;
		}

		double weight = constraint.weight;
		if (bSpecial && m_pointPenaltyValue > 0.0)
		{
			weight *= m_specialPenaltyValue / m_pointPenaltyValue;
		}
		switch (constraint.pointConstraintType)
		{
			case IwPointConstraintType.UPartial:
				AddDuPartialConstraintToKAndRHS(constraint.vector, weight);
				break;
			case IwPointConstraintType.VPartial:
				AddDvPartialConstraintToKAndRHS(constraint.vector, weight);
				break;
			case IwPointConstraintType.UUPartial:
				AddDuuPartialConstraintToKAndRHS(constraint.vector, weight);
				break;
			case IwPointConstraintType.VVPartial:
				AddDvvPartialConstraintToKAndRHS(constraint.vector, weight);
				break;
			case IwPointConstraintType.SurfaceNormal:
			{
				IwVector3d normal = constraint.vector;
				if (normal.Unitize() != IwStatus.Success)
				{
					return;
				}
				EvaluateSolvingSurface(constraint.pointUV, out _, out IwVector3d su, out IwVector3d sv, out _, out _);
				AddDuPartialConstraintToKAndRHS(su - normal * su.Dot(normal), weight);
				AddDvPartialConstraintToKAndRHS(sv - normal * sv.Dot(normal), weight);
				break;
			}
		}
	}//AddPointConstraintToKAndRHS

	/// <summary>
	/// Adds a curve constraint's penalty integrals to KC and the right-hand sides: the uv curve
	/// is cut into spans small against the solving surface's knot spans (IsCurveSpanSmallEnough),
	/// each integrated by Gauss quadrature. At each quadrature point the De Boor weights are set
	/// at the curve's uv and every pair of control points with support there gets the span's
	/// matrix entries (AddCurveConstraintSpanToKElement) and right-hand side
	/// (AddCurveConstraintSpanToRHS) towards: the 3D curve's point at the same fraction of its
	/// interval (position), and, on the vector field interval, the cross derivative the
	/// neighbouring surface asks for (its normal plane, its tangency direction, and its second
	/// derivative for curvature), the cross derivative being Su where the uv curve runs along V
	/// and Sv where it runs along U.
	/// </summary>
	public void AddCurveConstraintToKAndRHS(IwVSCurveConstraint curveConstraint)
	{
		IwCurve uvCurve = curveConstraint.uvCurve;
		if (uvCurve == null)
		{
			return;
		}
		IwExtent1d interval = uvCurve.NaturalInterval;
		var spans = new List<(double Min, double Max)>();
		CollectCurveSpans(curveConstraint, interval.Min, interval.Max, 0, spans);

		bool hasVectorField = curveConstraint.vectorFieldSurface != null &&
			(curveConstraint.constraintType & (IwCurveConstraintType.SurfaceNormal | IwCurveConstraintType.SurfaceTangencyField |
				IwCurveConstraintType.SurfaceTangencyAndCurvatureField)) != 0;
		IwExtent2d domain = SolvingSurface.NaturalUVDomain;
		foreach (var (min, max) in spans)
		{
			double half = 0.5 * (max - min);
			double mid = 0.5 * (max + min);
			for (int q = 0; q < NumQuadraturePoints; q++)
			{
				double t = mid + half * m_quadraturePoints[q];
				uvCurve.EvaluatePoint(t, out IwVector2d uv);
				uv = domain.ClampPoint2d(in uv);
				SetGlobalWeights(uv, 2);

				IwVector3d point3D = ConstraintCurvePoint(curveConstraint, interval, t, uv);
				bool doVectorField = hasVectorField &&
					(!curveConstraint.VectorFieldInterval.HasValue || curveConstraint.VectorFieldInterval.Value.ContainsValue(t));
				bool takeDUAsTangent = false;
				IwVector3d tangentTarget = IwVector3d.Zero;
				IwVector3d secondTarget = IwVector3d.Zero;
				if (doVectorField)
				{
					doVectorField = ComputeCrossDerivativeTargets(curveConstraint, interval, t, uv, point3D,
						out takeDUAsTangent, out tangentTarget, out secondTarget);
				}

				int uStart = s_GlobWeights_U0.GetStartIter(), uEnd = s_GlobWeights_U0.GetEndIter();
				int vStart = s_GlobWeights_V0.GetStartIter(), vEnd = s_GlobWeights_V0.GetEndIter();
				for (int i = uStart; i < uEnd; ++i)
				{
					for (int j = vStart; j < vEnd; ++j)
					{
						int row = i * m_numPointsV + j;
						double u0Row = s_GlobWeights_U0[i];
						double v0Row = s_GlobWeights_V0[j];
						AddCurveConstraintSpanToRHS(curveConstraint, row, min, max, q, doVectorField, point3D, takeDUAsTangent,
							tangentTarget, secondTarget, u0Row, v0Row, out IwVector3d rightHandSide);
						rhs_x[row] += rightHandSide.x;
						rhs_y[row] += rightHandSide.y;
						rhs_z[row] += rightHandSide.z;
						for (int k = uStart; k < uEnd; ++k)
						{
							for (int l = vStart; l < vEnd; ++l)
							{
								int column = k * m_numPointsV + l;
								double value = AddCurveConstraintSpanToKElement(curveConstraint, row, column, min, max, q, takeDUAsTangent,
									u0Row, v0Row, s_GlobWeights_U0[k], s_GlobWeights_V0[l], doVectorField);
								if (value != 0.0)
								{
									KC[row, column] += value;
								}
							}
						}
					}
				}
			}
		}
	}//AddCurveConstraintToKAndRHS

	/// <summary>Bisects [min, max] until each piece is small against the surface's spans.</summary>
	private void CollectCurveSpans(IwVSCurveConstraint curveConstraint, double min, double max, int depth,
		List<(double Min, double Max)> spans)
	{
		if (depth >= MaxCurveSpanDepth || IsCurveSpanSmallEnough(curveConstraint, min, max))
		{
			spans.Add((min, max));
			return;
		}
		double mid = 0.5 * (min + max);
		CollectCurveSpans(curveConstraint, min, mid, depth + 1, spans);
		CollectCurveSpans(curveConstraint, mid, max, depth + 1, spans);
	}

	/// <summary>
	/// The constraint's 3D curve at the same fraction of its interval as t of the uv curve's;
	/// without a 3D curve, the projection surface at the uv point.
	/// </summary>
	private IwVector3d ConstraintCurvePoint(IwVSCurveConstraint curveConstraint, IwExtent1d uvInterval, double t, IwVector2d uv)
	{
		if (curveConstraint.curve3D != null)
		{
			IwExtent1d interval3D = curveConstraint.curve3D.NaturalInterval;
			curveConstraint.curve3D.EvaluatePoint(interval3D.Evaluate(uvInterval.GetNormalizedParameter(t)), out IwVector3d point);
			return point;
		}
		return (ProjectionSurface ?? SolvingSurface).EvaluatePoint(uv);
	}

	/// <summary>
	/// The cross derivative targets at one point of a curve constraint: Su across a uv curve
	/// running along V, Sv across one running along U (the smaller tangent component decides in
	/// between). The neighbour surface is met at the vector field uv curve's point at the same
	/// fraction, or where the curve point drops onto it. Normal continuity keeps the current cross
	/// derivative without its component along the neighbour's normal; tangency turns it along the
	/// neighbour's derivative in its field direction (same sense, same length); curvature also
	/// asks for the neighbour's second derivative in that direction, scaled to that length.
	/// False when the neighbour cannot be evaluated there.
	/// </summary>
	private bool ComputeCrossDerivativeTargets(IwVSCurveConstraint curveConstraint, IwExtent1d uvInterval, double t, IwVector2d uv,
		IwVector3d point3D, out bool takeDUAsTangent, out IwVector3d tangentTarget, out IwVector3d secondTarget)
	{
		FindUsingDirectionFromUVCurve(curveConstraint.uvCurve, t, FlatnessAngleTangentValue, out bool bUseU, out bool bUseV);
		if (bUseU && !bUseV)
		{
			takeDUAsTangent = false;
		}
		else if (bUseV && !bUseU)
		{
			takeDUAsTangent = true;
		}
		else
		{
			curveConstraint.uvCurve.Evaluate1st(t, true, out _, out IwVector3d uvTangent);
			takeDUAsTangent = Math.Abs(uvTangent.x) < Math.Abs(uvTangent.y);
		}
		EvaluateSolvingSurface(uv, out _, out IwVector3d su, out IwVector3d sv, out IwVector3d suu, out IwVector3d svv);
		IwVector3d current = takeDUAsTangent ? su : sv;
		IwVector3d currentSecond = takeDUAsTangent ? suu : svv;
		tangentTarget = current;
		secondTarget = currentSecond;

		IwSurface field = curveConstraint.vectorFieldSurface;
		IwVector2d fieldUV;
		if (curveConstraint.vectorFieldUVCurve != null)
		{
			IwExtent1d fieldInterval = curveConstraint.vectorFieldUVCurve.NaturalInterval;
			curveConstraint.vectorFieldUVCurve.EvaluatePoint(fieldInterval.Evaluate(uvInterval.GetNormalizedParameter(t)), out fieldUV);
		}
		else if (!field.DropPoint(point3D, out fieldUV))
		{
			return false;
		}
		Span<IwVector3d> buffer = stackalloc IwVector3d[9];
		var ders = new Span2d<IwVector3d>(buffer, 3, 3);
		field.Evaluate(fieldUV, 2, 2, true, true, true, ders);
		IwVector3d fieldNormal = ders[1, 0].CrossProduct(ders[0, 1]);
		if (fieldNormal.Unitize() != IwStatus.Success)
		{
			return false;
		}

		if ((curveConstraint.constraintType & (IwCurveConstraintType.SurfaceTangencyField | IwCurveConstraintType.SurfaceTangencyAndCurvatureField)) == 0)
		{
			tangentTarget = current - fieldNormal * current.Dot(fieldNormal);
			return true;
		}
		bool fieldAlongU = curveConstraint.vectorFieldSurfParam == IwSrfParamType.UDirection;
		IwVector3d fieldDerivative = fieldAlongU ? ders[1, 0] : ders[0, 1];
		IwVector3d fieldSecond = fieldAlongU ? ders[2, 0] : ders[0, 2];
		double fieldLength = fieldDerivative.Length();
		if (!(fieldLength > 0.0))
		{
			tangentTarget = current - fieldNormal * current.Dot(fieldNormal);
			return true;
		}
		double length = current.Length() > 0.0 ? current.Length() : fieldLength;
		double sign = fieldDerivative.Dot(current) < 0.0 ? -1.0 : 1.0;
		double scale = sign * length / fieldLength;
		tangentTarget = fieldDerivative * scale;
		if ((curveConstraint.constraintType & IwCurveConstraintType.SurfaceTangencyAndCurvatureField) != 0)
		{
			secondTarget = fieldSecond * (scale * scale);
		}
		return true;
	}

	/// <summary>The solving surface's point, first and pure second partials at uv.</summary>
	private void EvaluateSolvingSurface(IwVector2d uv, out IwVector3d point, out IwVector3d su, out IwVector3d sv,
		out IwVector3d suu, out IwVector3d svv)
	{
		Span<IwVector3d> buffer = stackalloc IwVector3d[9];
		var ders = new Span2d<IwVector3d>(buffer, 3, 3);
		SolvingSurface.Evaluate(uv, 2, 2, true, true, true, ders);
		point = ders[0, 0];
		su = ders[1, 0];
		sv = ders[0, 1];
		suu = ders[2, 0];
		svv = ders[0, 2];
	}

	/// <summary>
	/// Measures the solved surface against its constraints: the largest distance at the position
	/// point constraints (pointAccuracy), the largest angle between the surface normal and the
	/// normal constraints (pointNormalAccuracyDeg), the largest distance along the curve
	/// constraints from their 3D curves (curveAccuracy, sampled on every span the curve
	/// crosses), and the largest angle between the surface's and the neighbour's normals along
	/// the vector field constraints (vectorFieldAccuracyDeg; normals are compared up to sense).
	/// Knot spans (in U and in V, one flag per span) holding a sample out of its tolerance are
	/// flagged for refinement unless bOnlyMeasure. Converged when everything is within
	/// tolerance (the point tolerance is the curve tolerance when none is set; points are only
	/// checked with CheckPointAccuracy).
	/// </summary>
	public void ComputeSurfaceAccuracy(out double pointAccuracy, out double pointNormalAccuracyDeg, out double curveAccuracy,
		out double vectorFieldAccuracyDeg, List<bool> isFixU, List<bool> isFixV, out bool bConverged, bool bOnlyMeasure)
	{
		pointAccuracy = 0.0;
		pointNormalAccuracyDeg = 0.0;
		curveAccuracy = 0.0;
		vectorFieldAccuracyDeg = 0.0;
		int spansU = Math.Max(0, _knotsU.Count - 1);
		int spansV = Math.Max(0, _knotsV.Count - 1);
		int spans = Math.Max(spansU, spansV);
		isFixU.Clear();
		isFixV.Clear();
		for (int i = 0; i < spans; i++)
		{
			isFixU.Add(false);
			isFixV.Add(false);
		}
		double pointTolerance = PointApproxTolerance > 0.0 ? PointApproxTolerance : CurveApproxTolerance;

		void Flag(IwVector2d uv)
		{
			if (bOnlyMeasure)
			{
				return;
			}
			int iu = FindKnotSpan(_knotsU, uv.x);
			int iv = FindKnotSpan(_knotsV, uv.y);
			if (iu >= 0 && iu < isFixU.Count)
			{
				isFixU[iu] = true;
			}
			if (iv >= 0 && iv < isFixV.Count)
			{
				isFixV[iv] = true;
			}
		}

		var allPoints = new List<IwVSPointConstraint>(_pointConstraints);
		allPoints.AddRange(_specialPointConstraints);
		foreach (IwVSPointConstraint constraint in allPoints)
		{
			EvaluateSolvingSurface(constraint.pointUV, out IwVector3d point, out IwVector3d su, out IwVector3d sv, out _, out _);
			if (constraint.isPositionConstraint)
			{
				double distance = point.DistanceBetween(constraint.point3D);
				pointAccuracy = Math.Max(pointAccuracy, distance);
				if (CheckPointAccuracy && distance > pointTolerance)
				{
					Flag(constraint.pointUV);
				}
			}
			else if (constraint.pointConstraintType == IwPointConstraintType.SurfaceNormal)
			{
				double angle = NormalAngleDeg(su.CrossProduct(sv), constraint.vector);
				pointNormalAccuracyDeg = Math.Max(pointNormalAccuracyDeg, angle);
				if (angle > AngleToleranceDeg)
				{
					Flag(constraint.pointUV);
				}
			}
		}

		Span<IwVector3d> buffer = stackalloc IwVector3d[4];
		foreach (IwVSCurveConstraint constraint in _curveConstraints)
		{
			IwCurve uvCurve = constraint.uvCurve;
			if (uvCurve == null)
			{
				continue;
			}
			IwExtent1d interval = uvCurve.NaturalInterval;
			var curveSpans = new List<(double Min, double Max)>();
			CollectCurveSpans(constraint, interval.Min, interval.Max, 0, curveSpans);
			bool hasVectorField = constraint.vectorFieldSurface != null && constraint.vectorFieldWeight > 0.0;
			foreach (var (min, max) in curveSpans)
			{
				for (int k = 0; k <= 2; k++)
				{
					double t = min + 0.5 * k * (max - min);
					uvCurve.EvaluatePoint(t, out IwVector2d uv);
					uv = SolvingSurface.NaturalUVDomain.ClampPoint2d(in uv);
					EvaluateSolvingSurface(uv, out IwVector3d point, out IwVector3d su, out IwVector3d sv, out _, out _);
					IwVector3d target = ConstraintCurvePoint(constraint, interval, t, uv);
					if ((constraint.constraintType & IwCurveConstraintType.CurvePosition) != 0)
					{
						double distance = point.DistanceBetween(target);
						curveAccuracy = Math.Max(curveAccuracy, distance);
						if (distance > CurveApproxTolerance)
						{
							Flag(uv);
						}
					}
					if (!hasVectorField || (constraint.VectorFieldInterval.HasValue && !constraint.VectorFieldInterval.Value.ContainsValue(t)))
					{
						continue;
					}
					IwVector2d fieldUV;
					if (constraint.vectorFieldUVCurve != null)
					{
						IwExtent1d fieldInterval = constraint.vectorFieldUVCurve.NaturalInterval;
						constraint.vectorFieldUVCurve.EvaluatePoint(fieldInterval.Evaluate(interval.GetNormalizedParameter(t)), out fieldUV);
					}
					else if (!constraint.vectorFieldSurface.DropPoint(target, out fieldUV))
					{
						continue;
					}
					buffer.Clear();
					var ders = new Span2d<IwVector3d>(buffer, 2, 2);
					constraint.vectorFieldSurface.Evaluate(fieldUV, 1, 1, true, true, true, ders);
					double angle = NormalAngleDeg(su.CrossProduct(sv), ders[1, 0].CrossProduct(ders[0, 1]));
					vectorFieldAccuracyDeg = Math.Max(vectorFieldAccuracyDeg, angle);
					if (angle > AngleToleranceDeg)
					{
						Flag(uv);
					}
				}
			}
		}

		bConverged = curveAccuracy <= CurveApproxTolerance
			&& vectorFieldAccuracyDeg <= AngleToleranceDeg
			&& pointNormalAccuracyDeg <= AngleToleranceDeg
			&& (!CheckPointAccuracy || pointAccuracy <= pointTolerance);
	}//ComputeSurfaceAccuracy

	/// <summary>The angle in degrees between two normals regardless of sense (0 for a zero one).</summary>
	private static double NormalAngleDeg(IwVector3d normal1, IwVector3d normal2)
	{
		if (normal1.IsZeroVector() || normal2.IsZeroVector())
		{
			return 0.0;
		}
		double angle = normal1.AngleBetweenInDegrees(normal2);
		return Math.Min(angle, 180.0 - angle);
	}

	/// <summary>The index of the knot span holding the value (clamped to the first and last span).</summary>
	private static int FindKnotSpan(List<double> knots, double value)
	{
		if (knots.Count < 2)
		{
			return -1;
		}
		int lo = 0, hi = knots.Count - 1;
		while (hi - lo > 1)
		{
			int midIndex = (lo + hi) / 2;
			if (knots[midIndex] <= value)
			{
				lo = midIndex;
			}
			else
			{
				hi = midIndex;
			}
		}
		return lo;
	}
}
}
