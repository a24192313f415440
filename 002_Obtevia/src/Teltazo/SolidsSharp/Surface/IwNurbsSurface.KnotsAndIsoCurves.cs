/*
 * Holds the knot, span and iso-curve operations of a NURBS surface whose control grid
 * m_controlPoints is indexed [u, v], with an optional weight grid of the same shape and one basis
 * per direction. Most methods that switch on direction test for UDirection and send every other
 * value to the V basis. Iso curves are taken from the grid directly at the domain ends, or through
 * EvaluateCurveOnSurface inside it, and CalculateContinuities builds on them. InsertKnots and
 * InsertKnot go through RefineKnotVector, which builds new grids and replaces the instance's grids
 * and knot vector. Span indices found before a refinement therefore refer to the old grid. The
 * static InsertKnot works instead on nested lists and a knot list owned by the caller.
 */
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
	public partial class IwNurbsSurface : IwObject
	{
		/// <summary>
		/// Forwards to the six-argument overload with all three flags set to true; derivs receives
		/// what that overload writes.
		/// </summary>
		internal void Evaluate(IwVector2d uv, int nthDeriv, Span2d<IwVector3d> derivs)
		{
			Evaluate(uv, nthDeriv, true, true, true, derivs);
		}

		/// <summary>
		/// Allocates fresh lists, lets the out overload fill them and wraps them in a new curve;
		/// for a non-rational surface the weight list passed to the curve is empty.
		/// </summary>
		internal IwNurbsCurve CreateIsoParametricCurve(IwSrfParamType dir, double param)
		{
			List<double> knots = new List<double>();
			List<IwVector3d> controlPoints = new List<IwVector3d>();
			List<double> weights = new List<double>();

			int degree;
			CreateIsoParametricCurve(dir, param, out degree, knots, controlPoints, weights);
			return new IwNurbsCurve(degree, knots, controlPoints, weights);
		}

		/// <summary>
		/// param is a value in the direction named by dir, and the curve runs along the other
		/// direction: with VDirection it gets the U knots, the U degree and one point per U control
		/// row. The caller's lists are cleared or resized and overwritten, so anything already in
		/// them is lost.
		/// </summary>
		internal void CreateIsoParametricCurve(IwSrfParamType dir, double param, out int degree, List<double> knots, List<IwVector3d> controlPoints,
				List<double> weights)
		{
			if (dir == IwSrfParamType.VDirection)
			{
				knots.Clear();
				knots.AddRange(this.KnotVectorU);
				degree = this.DegreeU;

				ArrayListUtils.SetSize(controlPoints, this.NumUCtrlPts);
				weights.Clear();
				// Weights are sized only for a rational surface; otherwise the list is left empty
				// after Clear.
				if (m_weights != null)
					ArrayListUtils.SetSize(weights, this.NumUCtrlPts);


				// The ends are tested with exact ==, so a value that differs from the end knot
				// only by rounding falls through to EvaluateCurveOnSurface. When it matches,
				// column 0 or the last column of the stored grid is copied into the curve
				// unchanged.
				if (param == KnotVectorV[0])
				{
					for (int i = 0; i < controlPoints.Count; i++)
					{
						controlPoints[i] = m_controlPoints[i, 0];
						if (m_weights != null)
							weights[i] = m_weights[i, 0];
					}
				}
				else if (param == KnotVectorV[this.NumVKnots - 1])
				{
					for (int i = 0; i < controlPoints.Count; i++)
					{
						controlPoints[i] = m_controlPoints[i, this.NumVCtrlPts - 1];
						if (m_weights != null)
							weights[i] = m_weights[i, this.NumVCtrlPts - 1];
					}
				}
				else
				{
					// Fills the already-sized lists for a value that is not an exact end knot.
					EvaluateCurveOnSurface(dir, param, controlPoints, weights);
				}
			}
			else
			{
				knots.Clear();
				knots.AddRange(this.KnotVectorV);
				degree = this.DegreeV;
				ArrayListUtils.SetSize(controlPoints, this.NumVCtrlPts);
				weights.Clear();
				if (m_weights != null)
					ArrayListUtils.SetSize(weights, this.NumVCtrlPts);

				// The same exact end shortcuts, here against the first and last U knot, copying
				// row 0 or the last row.
				if (param == KnotVectorU[0])
				{
					for (int i = 0; i < controlPoints.Count; i++)
					{
						controlPoints[i] = m_controlPoints[0, i];
						if (m_weights != null)
							weights[i] = m_weights[0, i];
					}
				}
				else if (param == KnotVectorU[this.NumUKnots - 1])
				{
					for (int i = 0; i < controlPoints.Count; i++)
					{
						controlPoints[i] = m_controlPoints[this.NumUCtrlPts - 1, i];
						if (m_weights != null)
							weights[i] = m_weights[this.NumUCtrlPts - 1, i];
					}
				}
				else
				{
					EvaluateCurveOnSurface(dir, param, controlPoints, weights);
				}
			}
		}

		/// <summary>
		/// Each stored point is divided by its weight before being added; without weights the
		/// points are used as stored. The box covers the control net, so it can be larger than the
		/// surface it holds.
		/// </summary>
		internal IwExtent3d? CalculateBoundingBox()
		{
			var builder = new IwExtent3dBuilder();
			for (int i = 0; i < NumUCtrlPts; i++)
			{
				for (int j = 0; j < NumVCtrlPts; j++)
				{
					var cp = m_controlPoints[i, j];
					if (m_weights != null)
					{
						cp /= m_weights[i, j];
					}
					builder.AddPoint(in cp);
				}
			}
			return builder.ToExtent(0.0);
		}

		/// <summary>
		/// EuclidianRational passes the homogeneous point through HomMap; any other form returns
		/// its x, y, z unchanged. weight is p.w for both forms.
		/// </summary>
		internal void GetControlPoint(IwControlPointFormType ctrlPointForm, int uIndex,
				int vIndex, out IwVector3d point3d, out double weight)
		{
			IwVector4d p = GetHomCtrlPt(uIndex, vIndex);

			if (ctrlPointForm == IwControlPointFormType.EuclidianRational)
			{
				point3d = p.HomMap();
			}
			else
			{
				point3d = new IwVector3d(p.x, p.y, p.z);
			}

			weight = p.w;
		}

		/// <summary>
		/// Built from the two bases' intervals, U first, then V.
		/// </summary>
		internal IwExtent2d NaturalUVDomain
		{
			get
			{
				IwExtent1d uDomain = m_uBasis.Interval;
				IwExtent1d vDomain = m_vBasis.Interval;
				return new IwExtent2d(uDomain, vDomain);
			}
		}

		/// <summary>
		/// Fills the caller's lists from the U basis for UDirection and from the V basis for any
		/// other value.
		/// </summary>
		public void GetKnots(IwSrfParamType dir, List<double> rKnots, List<int> pKnotMultiplicities)
		{
			if (dir == IwSrfParamType.UDirection)
				m_uBasis.GetKnots(rKnots, pKnotMultiplicities);
			else
				m_vBasis.GetKnots(rKnots, pKnotMultiplicities);
		}

		public void GetKnots(IwSrfParamType dir, List<double> rKnots)
		{
			if (dir == IwSrfParamType.UDirection)
				m_uBasis.GetKnots(rKnots);
			else
				m_vBasis.GetKnots(rKnots);
		}

		internal void GetFullKnots(IwSrfParamType dir, List<double> rKnots)
		{
			if (dir == IwSrfParamType.UDirection)
				m_uBasis.GetFullKnots(rKnots);
			else
				m_vBasis.GetFullKnots(rKnots);
		}

		/// <summary>
		/// Each coordinate is snapped on its own, against the interior knots of its own direction,
		/// with the same tolerance.
		/// </summary>
		internal void SnapToKnots(IwVector2d crUVOriginal, double dUVSnapTolerance, ref IwVector2d rUVSnapped)
		{
			rUVSnapped = crUVOriginal;
			rUVSnapped.x = SnapToInteriorKnots(IwSrfParamType.UDirection, crUVOriginal.x, dUVSnapTolerance);
			rUVSnapped.y = SnapToInteriorKnots(IwSrfParamType.VDirection, crUVOriginal.y, dUVSnapTolerance);
		}

		/// <summary>
		/// The two side flags are passed on separately, so each direction can make its own choice
		/// when a coordinate sits on a knot.
		/// </summary>
		internal void FindSpans(IwVector2d uv, bool uFromLeft, bool vFromLeft, out int uIndex, out int vIndex)
		{
			uIndex = m_uBasis.FindSpan(uv.x, uFromLeft);
			vIndex = m_vBasis.FindSpan(uv.y, vFromLeft);
		}

		internal void FindSpan(IwSrfParamType direction, double parameter, bool fromLeft, out int index)
		{
			// Set only to meet the out rule; both branches overwrite it.
			index = 0;
			if (direction == IwSrfParamType.UDirection)
				index = m_uBasis.FindSpan(parameter, fromLeft);
			else
				index = m_vBasis.FindSpan(parameter, fromLeft);
		}

		/// <summary>
		/// Samples the partial derivative across one boundary (the first or last knot in surfDir)
		/// along the whole other direction, then interpolates those vectors as points into a curve.
		/// </summary>
		internal void CalculateCrossBoundaryDerivative(IwSrfParamType surfDir, bool atMin, out IwNurbsCurve derivCurve)
		{
			int curveDegree;
			List<double> curveKnots;
			
			// curveKnots is used only to pick the boundary value; the degree read here is the one
			// passed to the interpolation.
			CopyKnotVectorAndDegree(surfDir, out curveKnots, out curveDegree);
			List<double> parametricDirKnots;
			int degreeParaDir;
			
			if (surfDir == IwSrfParamType.UDirection)
				CopyKnotVectorAndDegree(IwSrfParamType.VDirection, out parametricDirKnots, out degreeParaDir);
			else
				CopyKnotVectorAndDegree(IwSrfParamType.UDirection, out parametricDirKnots, out degreeParaDir);

			// The sample count is the other direction's knot count times its degree; for example,
			// 8 knots and degree 3 give numPts = 24, which is 25 samples spaced 1/24 apart over
			// [0, 1].
			int numPts = parametricDirKnots.Count * degreeParaDir;
			List<IwVector3d> locations = new List<IwVector3d>();
			List<double> parameters = new List<double>();
			double edgeParam;

			if (atMin)
				edgeParam = curveKnots[0];
			else
				edgeParam = curveKnots[curveKnots.Count - 1];
			
			// The bound is inclusive, so both ends of the domain are sampled.
			for (int i = 0; i <= numPts; i++)
			{
				parameters.Add((double)i *
					(parametricDirKnots[parametricDirKnots.Count - 1] - parametricDirKnots[0]) / (double)numPts + parametricDirKnots[0]);

				if (surfDir == IwSrfParamType.UDirection)
				{
					// With UDirection the u partial is taken at (edgeParam, t), which is across
					// the u boundary and sampled along v.
					EvaluateUPartial(new IwVector2d(edgeParam, parameters[i]),
							out IwVector3d derivAlongPara);
					locations.Add(derivAlongPara);
				}
				else if (surfDir == IwSrfParamType.VDirection)
				{
					EvaluateVPartial(new IwVector2d(parameters[i], edgeParam),
							out IwVector3d derivAlongPara);
					locations.Add(derivAlongPara);
				}
			}
			// Each derivative vector is interpolated at the parameter where it was sampled, so the
			// curve's parameter matches the surface parameter along the edge.
			IwNurbsCurve.GlobalCurveInterp(locations, parameters, curveDegree, out derivCurve);
		}

		/// <summary>
		/// Takes an iso curve at each knot of the other direction, all running along surfParam, and
		/// collects their continuities and the lowest of them.
		/// </summary>
		internal void CalculateContinuities(IwSrfParamType surfParam, out IwContinuityType minContinuityInSurfaceKnot,
				out List<IwContinuityType> continuitiesAtKnots)
		{
			continuitiesAtKnots = new List<IwContinuityType>();
			minContinuityInSurfaceKnot = IwContinuityType.MathContinuityInfinity;
			IwSrfParamType evalParam;
			if (surfParam == IwSrfParamType.UDirection)
				evalParam = IwSrfParamType.VDirection;
			else
				evalParam = IwSrfParamType.UDirection;

			CopyKnotVectorAndDegree(evalParam, out List<double> knots, out int degree);

			// The bounds skip degree knots at each end. For degree 3 and knots
			// [0,0,0,0,0.5,1,1,1,1], i runs from 3 to 5, giving iso curves at 0, 0.5 and 1, so
			// both boundary curves are included. A repeated interior knot yields the same curve
			// more than once.
			for (int i = degree; i < knots.Count - degree; i++)
			{
				IwNurbsCurve iso = CreateIsoParametricCurve(evalParam, knots[i]);
				iso.CalculateContinuities(out IwContinuityType localCurveMinContinuity, out List<IwContinuityType> localContinuities);

				// The minimum relies on the declared order of IwContinuityType values.
				if (localCurveMinContinuity < minContinuityInSurfaceKnot)
					minContinuityInSurfaceKnot = localCurveMinContinuity;
				// The lists from every curve are appended one after another with no separator.
				continuitiesAtKnots.AddRange(localContinuities);
			}
		}

		/// <summary>
		/// Same routing as the out overload, with fromLeft defaulting to true.
		/// </summary>
		internal int FindSpan(IwSrfParamType dir, double param, bool fromLeft = true)
		{
			if (dir == IwSrfParamType.UDirection)
				return m_uBasis.FindSpan(param, fromLeft);
			else
				return m_vBasis.FindSpan(param, fromLeft);
		}

		internal double SnapToInteriorKnots(IwSrfParamType dir, double param, double snapTolerance)
		{
			if (dir == IwSrfParamType.UDirection)
				return m_uBasis.SnapToInteriorKnots(param, snapTolerance);
			else
				return m_vBasis.SnapToInteriorKnots(param, snapTolerance);
		}

		internal int FindKnotMult(IwSrfParamType dir, double param)
		{
			if (dir == IwSrfParamType.UDirection)
				return m_uBasis.FindKnotMult(param);
			else
				return m_vBasis.FindKnotMult(param);
		}

		internal int GetDegree(IwSrfParamType dir)
		{
			if (dir == IwSrfParamType.UDirection)
				return DegreeU;
			else
				return DegreeV;
		}

		internal int GetNumKnots(IwSrfParamType dir)
		{
			if (dir == IwSrfParamType.UDirection)
				return NumUKnots;
			else
				return NumVKnots;
		}

		internal int GetNumControlPoints(IwSrfParamType dir)
		{
			if (dir == IwSrfParamType.UDirection)
				return NumUCtrlPts;
			else
				return NumVCtrlPts;
		}

		/// <summary>
		/// Returns the basis's own knot list rather than a copy, so any change made through it
		/// alters the surface's knots without touching the control grid.
		/// </summary>
		internal List<double> GetKnotVector(IwSrfParamType dir)
		{
			if (dir == IwSrfParamType.UDirection)
				return m_uBasis.m_knots;
			else
				return m_vBasis.m_knots;
		}

		/// <summary>
		/// Counts nonzero-length intervals between the domain start and end. For degree 3 and knots
		/// [0,0,0,0,0.5,1,1,1,1], i runs from 3 to 5; the pairs (0,0.5) and (0.5,1) count and (1,1)
		/// does not, giving 2.
		/// </summary>
		internal int GetNumSpansInKnotVector(IwSrfParamType dir)
		{
			int numSpans = 0;
			List<double> knots = null;

			int numKnots = GetNumKnots(dir);

			int degree = 0;
			//Get the Knot vector, based on the direction
			if (dir == IwSrfParamType.UDirection)
			{
				knots = GetKnotVector(IwSrfParamType.UDirection);
				degree = GetDegree(IwSrfParamType.UDirection);
			}
			else
			{
				knots = GetKnotVector(IwSrfParamType.VDirection);
				degree = GetDegree(IwSrfParamType.VDirection);
			}
			for (int i = degree; i < (numKnots - degree); i++)
			{
				// AreSame compares with a tolerance, so nearly equal neighbouring knots do not add
				// a span.
				if (!IwMath.AreSame(knots[i], knots[i + 1]))
				{
					numSpans++;
				}
			}
			return numSpans;
		}

		/// <summary>
		/// Each knot is its own one-copy refinement, so the grid is rebuilt once per knot and the
		/// order of newKnots is not checked.
		/// </summary>
		internal void InsertKnots(IwSrfParamType dir, List<double> newKnots)
		{
			foreach (double knot in newKnots)
			{
				InsertKnot(dir, knot, 1);
			}
		}

		internal void InsertKnot(IwSrfParamType dir, double param, int numInserts)
		{
			// Zero or a negative count leaves the surface unchanged.
			if (numInserts < 1)
				return;

			// The list holds numInserts copies of param, so RefineKnotVector adds the knot that
			// many times in one pass.
			List<double> insertKnots = ArrayListUtils.CreateListWithSize(numInserts, param);

			RefineKnotVector(insertKnots, dir);
		}

		/// <summary>
		/// Inserts newKnot into the nested lists and into knots in place until its multiplicity
		/// reaches degree; with UDirection the outer list is refined, otherwise each inner list is.
		/// </summary>
		internal static void InsertKnot(List<List<IwVector3d>> controlPoints, List<List<double>> curWeights, IwSrfParamType dir,
				List<double> knots, bool isPeriodic, int degree, double newKnot)
		{
			// newDegree + 1 is the number of insertions: for degree 3, a new knot (s = 0) gives
			// newDegree 2 and three insertions, and s = 1 gives two. When s is at least degree,
			// nothing changes.
			int s = IwNurbsBasis.FindKnotMult(knots, newKnot);
			int newDegree = degree - s - 1;
			if (newDegree < 0)
			{
				return;
			}

			int numUPoints = dir == IwSrfParamType.UDirection ? controlPoints.Count : controlPoints[0].Count;
			int numVPoints = dir == IwSrfParamType.UDirection ? controlPoints[0].Count : controlPoints.Count;

			int numUPlus1 = knots.Count;
			int numVPlus1 = knots.Count;

			if (dir == IwSrfParamType.UDirection)
			{
				int numVPoints1 = numVPoints - 1;
				int numUPoints1 = numUPoints - 1;

				// The outer list grows by newDegree + 1 entries: 9 knots, degree 3 and newDegree 2
				// give 9 - 3 + 2 = 8 rows, three more than the original five.
				ArrayListUtils.SetSize(controlPoints, numUPlus1 - degree + newDegree);
				if (curWeights != null)
					ArrayListUtils.SetSize(curWeights, numUPlus1 - degree + newDegree);

				int index = IwNurbsBasis.FindSpan(knots, isPeriodic, degree, newKnot, true);
				for (int j = 0; j <= numVPoints1; j++)
				{
					// Works from the back so that rows moved right are read before they are
					// overwritten.
					for (int k = numUPoints1; k >= (index - 1); k--)
					{
						// Entries added by the resize may still be null, so such a target row is
						// created and sized to the column count before it is written.
						if (controlPoints[k + newDegree + 1] == null)
						{
							controlPoints[k + newDegree + 1] = new List<IwVector3d>(numVPoints1 + 1);
							ArrayListUtils.SetSize(controlPoints[k + newDegree + 1], numVPoints1 + 1);
						}
						controlPoints[k + newDegree + 1][j] = controlPoints[k][j];

						if (curWeights != null)
						{
							if (curWeights[k + newDegree + 1] == null)
							{
								curWeights[k + newDegree + 1] = new List<double>(numVPoints1 + 1);
								ArrayListUtils.SetSize(curWeights[k + newDegree + 1], numVPoints1 + 1);
							}
							curWeights[k + newDegree + 1][j] = curWeights[k][j];
						}
					}
				}

				// The knot list grows by newDegree + 1 slots, and the knots from the span onward
				// are shifted right to make room.
				ArrayListUtils.SetSize(knots, numUPlus1 + newDegree + 1);
				for (int m = numUPlus1 - 1; m >= (index + degree); m--)
				{
					knots[m + newDegree + 1] = knots[m];
				}

				int ind;
				// mSub1 walks the original knots backward and kInd walks the enlarged list; each
				// pass of the outer loop places one copy of newKnot at kInd.
				int mSub1 = index + degree - 1;
				int kInd = index + degree + newDegree;
				int nt = newDegree;
				while (nt >= 0)
				{
					// Rows and knots that lie beyond newKnot are only moved, not blended.
					while (newKnot <= knots[mSub1] && mSub1 > index)
					{
						for (int j = 0; j <= numVPoints1; j++)
						{
							if (controlPoints[kInd - degree - 1] == null)
							{
								controlPoints[kInd - degree - 1] = new
									List<IwVector3d>(numVPoints1 + 1);
								ArrayListUtils.SetSize(controlPoints[kInd - degree - 1],
								numVPoints1 + 1);
							}
							controlPoints[kInd - degree - 1][j] = controlPoints[mSub1 - degree -
								1][j];

							if (curWeights != null)
							{
								if (curWeights[kInd - degree - 1] == null)
								{
									curWeights[kInd - degree - 1] = new
										List<double>(numVPoints1 + 1);
									ArrayListUtils.SetSize(curWeights[kInd - degree - 1],
									numVPoints1 + 1);
								}
								curWeights[kInd - degree - 1][j] = curWeights[mSub1 - degree -
									1][j];
							}
						}

						knots[kInd] = knots[mSub1];
						kInd -= 1;
						mSub1 -= 1;
					}

					for (int j = 0; j <= numVPoints1; j++)
					{
						controlPoints[kInd - degree - 1][j] = controlPoints[kInd - degree][j];

						if (curWeights != null)
							curWeights[kInd - degree - 1][j] = curWeights[kInd - degree][j];
					}

					// Blends neighbouring rows, with points and weights blended using the same
					// factor.
					for (int l = 1; l <= degree; l++)
					{
						ind = kInd - degree + l;
						// Skips the step where ind equals the new row count, which would read past
						// the last row.
						if (ind != numUPlus1 - degree + newDegree)
						{
							double alfa = knots[kInd + l] - newKnot;
							// A zero-length knot interval has no blend factor, so the right-hand
							// row is copied instead of dividing by zero.
							if (knots[kInd + l] - knots[mSub1 - degree + l] == 0.0)
							{
								for (int j = 0; j <= numVPoints1; j++)
								{
									controlPoints[ind - 1][j] = controlPoints[ind][j];

									if (curWeights != null)
										curWeights[ind - 1][j] = curWeights[ind][j];
								}
							}
							else
							{
								// For example, knots[kInd + l] = 1, knots[mSub1 - degree + l] = 0
								// and newKnot = 0.25 give alfa = 0.75, so the new row is 0.75 of
								// row ind - 1 plus 0.25 of row ind.
								alfa = alfa / (knots[kInd + l] - knots[mSub1 - degree + l]);
								double bee = (1.0 - alfa);
								for (int j = 0; j <= numVPoints1; j++)
								{
									IwVector3d pt1 = controlPoints[ind - 1][j];
									IwVector3d pt2 = controlPoints[ind][j];
									IwVector3d pt;
									pt.x = alfa * pt1.x + bee * pt2.x;
									pt.y = alfa * pt1.y + bee * pt2.y;
									pt.z = alfa * pt1.z + bee * pt2.z;
									controlPoints[ind - 1][j] = pt;

									if (curWeights != null)
									{
										curWeights[ind - 1][j] = alfa * curWeights[ind - 1][j] + bee * curWeights[ind][j];
									}
								}
							}
						}
					}

					knots[kInd] = newKnot;
					kInd -= 1;
					--nt;
				}
			}

			// In this branch the same steps act on the second index, so every inner list is
			// resized, shifted and blended while the outer list keeps its length.
			if (dir == IwSrfParamType.VDirection)
			{
				int numVPoints1 = numVPoints - 1;
				int numUPoints1 = numUPoints - 1;

				for (int j = 0; j < controlPoints.Count; j++)
				{
					ArrayListUtils.SetSize(controlPoints[j], numVPlus1 - degree + newDegree);
				}

				if (curWeights != null)
				{
					for (int j = 0; j < curWeights.Count; j++)
					{
						ArrayListUtils.SetSize(curWeights[j], numVPlus1 - degree + newDegree);
					}
				}

				ArrayListUtils.SetSize(knots, numVPlus1 + newDegree + 1);

				// The span is found after the knot list has been extended.
				int index = IwNurbsBasis.FindSpan(knots, isPeriodic, degree, newKnot, true);

				for (int j = 0; j <= numVPoints1; j++)
				{
					for (int k = numUPoints1; k >= index; k--)
					{
						controlPoints[j][k + newDegree + 1] = controlPoints[j][k];

						if (curWeights != null)
							curWeights[j][k + newDegree + 1] = curWeights[j][k];
					}
				}

				for (int m = numVPlus1 - 1; m >= (index + degree + 1); m--)
				{
					knots[m + newDegree + 1] = knots[m];
				}

				int ind;
				int mSub1 = index + degree;
				int kInd = index + 1 + degree + newDegree;

				int nt = newDegree;
				// Same backward pass as in the U branch, with the column index in place of the row
				// index.
				while (nt >= 0)
				{
					while (newKnot <= knots[mSub1] && mSub1 > index)
					{
						for (int j = 0; j <= numVPoints1; j++)
						{
							controlPoints[j][kInd - degree - 1] = controlPoints[j][mSub1 - degree - 1];

							if (curWeights != null)
								curWeights[j][kInd - degree - 1] = curWeights[j][mSub1 - degree - 1];
						}

						knots[kInd] = knots[mSub1];
						kInd -= 1;
						mSub1 -= 1;
					}

					for (int j = 0; j <= numVPoints1; j++)
					{
						controlPoints[j][kInd - degree - 1] = controlPoints[j][kInd - degree];

						if (curWeights != null)
							curWeights[j][kInd - degree - 1] = curWeights[j][kInd - degree];
					}

					for (int l = 1; l <= degree; l++)
					{
						ind = kInd - degree + l;
						if (ind != numVPlus1 - degree + newDegree)
						{
							double alfa = knots[kInd + l] - newKnot;
							if (knots[kInd + l] - knots[mSub1 - degree + l] == 0.0)
							{
								for (int j = 0; j <= numVPoints1; j++)
								{
									controlPoints[j][ind - 1] = controlPoints[j][ind];

									if (curWeights != null)
										curWeights[j][ind - 1] = curWeights[j][ind];
								}
							}
							else
							{
								alfa = alfa / (knots[kInd + l] - knots[mSub1 - degree + l]);
								double bee = (1.0 - alfa);
								for (int j = 0; j <= numVPoints1; j++)
								{
									IwVector3d pt1 = controlPoints[j][ind - 1];
									IwVector3d pt2 = controlPoints[j][ind];
									IwVector3d pt;
									pt.x = alfa * pt1.x + bee * pt2.x;
									pt.y = alfa * pt1.y + bee * pt2.y;
									pt.z = alfa * pt1.z + bee * pt2.z;

									controlPoints[j][ind - 1] = pt;

									if (curWeights != null)
										curWeights[j][ind - 1] = alfa * curWeights[j][ind - 1] + (1.0 - alfa) * curWeights[j][ind];
								}
							}
						}
					}

					knots[kInd] = newKnot;
					kInd -= 1;
					--nt;
				}
			}
		}

		/// <summary>
		/// Inserts all of insertKnots in one pass, building new control and weight grids and a new
		/// knot vector for the chosen direction, then installing them on the instance.
		/// </summary>
		internal void RefineKnotVector(List<double> insertKnots, IwSrfParamType dir)
		{
			if (insertKnots.Count == 0)
				return;
			// numToInsert is the index of the last knot to insert, one less than the count.
			int numToInsert = insertKnots.Count - 1;
			if (numToInsert < 0)
				return;

			// An unsorted list raises an assertion, but the method still carries on afterward.
			for (int i = 1; i < insertKnots.Count; i++)
			{
				if (insertKnots[i - 1] > insertKnots[i])
				{
					IwAssert.Fails();
					// The list must already be sorted.
				}
			}

			int uDegree = m_uBasis.m_degree;
			int vDegree = m_vBasis.m_degree;

			int numUPointsPlus1 = this.NumUCtrlPts;
			int numVPointsPlus1 = this.NumVCtrlPts;

			int numUKnotsPlus1 = this.NumUKnots;
			int numVKnotsPlus1 = this.NumVKnots;

			if (dir == IwSrfParamType.UDirection)
			{
				int numVPoints1 = numVPointsPlus1 - 1;
				int numUPoints1 = numUPointsPlus1 - 1;
				int k, l;
				// For degree 3 with 9 U knots (5 rows), inserting [0.25, 0.75] gives numToInsert =
				// 1, 9 - 3 + 1 = 7 rows and 9 + 1 + 1 = 11 knots.
				IwVector3d[,] newCtrlPts = new IwVector3d[numUKnotsPlus1 - uDegree + numToInsert, numVPointsPlus1];

				double[,] newWeightPts = null;
				if (this.m_weights != null)
					newWeightPts = new double[numUKnotsPlus1 - uDegree + numToInsert, numVPointsPlus1];

				List<double> newUKnots = ArrayListUtils.CreateListWithSize(numUKnotsPlus1 + numToInsert + 1, 0.0);

				List<double> curKnots = m_uBasis.m_knots;

				// front and end are the spans of the first and last insert knots; only the control
				// rows and knots between them are recomputed.
				int front = m_uBasis.FindSpan(insertKnots[0], true);
				int end = m_uBasis.FindSpan(insertKnots[numToInsert], true);

				// Rows up to front - uDegree are copied as they are, and rows from end - 1 onward
				// are copied shifted right by numToInsert + 1.
				for (int vInd = 0; vInd <= numVPoints1; vInd++)
				{
					for (l = 0; l <= front - uDegree; l++)
					{
						newCtrlPts[l, vInd] = m_controlPoints[l, vInd];

						if (this.m_weights != null)
							newWeightPts[l, vInd] = m_weights[l, vInd];
					}

					for (l = end - 1; l <= numUPoints1; l++)
					{
						newCtrlPts[l + numToInsert + 1, vInd] = m_controlPoints[l, vInd];

						if (this.m_weights != null)
							newWeightPts[l + numToInsert + 1, vInd] = m_weights[l, vInd];
					}
				}

				for (int knInd = 0; knInd <= front; knInd++)
					newUKnots[knInd] = curKnots[knInd];

				for (int knInd = end + uDegree; knInd <= numUKnotsPlus1 - 1; knInd++)
					newUKnots[knInd + numToInsert + 1] = curKnots[knInd];
				// k indexes the current knots and l the new ones; both move backward, with l ahead
				// by the number of knots still to be placed.
				k = end + uDegree - 1;
				l = end + uDegree + numToInsert;

				// Insert knots are processed from last to first, so each one is placed at the
				// current right end of the unfinished part.
				for (int j = numToInsert; j >= 0; j--)
				{
					while (insertKnots[j] <= curKnots[k] && k > front)
					{
						for (int a = 0; a <= numVPoints1; a++)
						{
							newCtrlPts[l - uDegree - 1, a] = m_controlPoints[k - uDegree - 1, a];

							if (this.m_weights != null)
								newWeightPts[l - uDegree - 1, a] = m_weights[k - uDegree - 1, a];
						}

						newUKnots[l] = curKnots[k];
						l--;
						k--;
					}

					for (int a = 0; a <= numVPoints1; a++)
					{
						newCtrlPts[l - uDegree - 1, a] = newCtrlPts[l - uDegree, a];

						if (this.m_weights != null)
							newWeightPts[l - uDegree - 1, a] = newWeightPts[l - uDegree, a];
					}

					for (int i = 1; i <= uDegree; i++)
					{
						int ind = l - uDegree + i;
						// Skips the step where ind equals the new row count, which would read past
						// the last row.
						if (ind != numUKnotsPlus1 - uDegree + numToInsert)
						{
							double alfa = newUKnots[l + i] - insertKnots[j];
							// A zero-length knot interval means the right-hand row is copied
							// instead of being blended.
							if ((newUKnots[l + i] - curKnots[k - uDegree + i]) == 0.0)
							{
								for (int a = 0; a <= numVPoints1; a++)
								{
									newCtrlPts[ind - 1, a] = newCtrlPts[ind, a];

									if (this.m_weights != null)
										newWeightPts[ind - 1, a] = newWeightPts[ind, a];
								}
							}
							else
							{
								alfa = alfa / (newUKnots[l + i] - curKnots[k - uDegree + i]);
								double bee = (1.0 - alfa);
								for (int a = 0; a <= numVPoints1; a++)
								{
									IwVector3d pt1 = newCtrlPts[ind - 1, a];
									IwVector3d pt2 = newCtrlPts[ind, a];
									IwVector3d pt;
									pt.x = alfa * pt1.x + bee * pt2.x;
									pt.y = alfa * pt1.y + bee * pt2.y;
									pt.z = alfa * pt1.z + bee * pt2.z;
									newCtrlPts[ind - 1, a] = pt;

									if (this.m_weights != null)
										newWeightPts[ind - 1, a] = alfa * newWeightPts[ind - 1, a] + (1.0 - alfa) * newWeightPts[ind, a];
								}
							}
						}
					}

					newUKnots[l] = insertKnots[j];
					l--;
				}

				// Both grids are replaced together; the knot list's contents are swapped in place,
				// so the same list object is kept.
				m_controlPoints = newCtrlPts;
				this.m_weights = newWeightPts;
				this.KnotVectorU.Clear();
				this.KnotVectorU.AddRange(newUKnots);
			}

			if (dir == IwSrfParamType.VDirection)
			{
				int numVPoints1 = numVPointsPlus1 - 1;
				int numUPoints1 = numUPointsPlus1 - 1;
				int k, l;
				// Here the columns grow, and the letters trade roles: l walks the current knots
				// and k the new ones.
				IwVector3d[,] citiCtrlPts = new IwVector3d[numUPoints1 + 1, numVKnotsPlus1 - vDegree + numToInsert];

				double[,] citiWeightPts = null;
				if (this.m_weights != null)
					citiWeightPts = new double[numUPoints1 + 1, numVKnotsPlus1 - vDegree + numToInsert];

				List<double> citiVKnots = ArrayListUtils.CreateListWithSize(numVKnotsPlus1 + numToInsert + 1, 0.0);

				List<double> curKnots = m_vBasis.m_knots;

				int front = m_vBasis.FindSpan(insertKnots[0], true);
				int end = m_vBasis.FindSpan(insertKnots[numToInsert], true);

				// In this branch end is advanced by one before the copy ranges below are worked
				// out.
				end = end + 1;

				for (int vInd = 0; vInd <= numUPoints1; vInd++)
				{
					for (l = 0; l <= front - vDegree; l++)
					{
						citiCtrlPts[vInd, l] = m_controlPoints[vInd, l];

						if (this.m_weights != null)
							citiWeightPts[vInd, l] = m_weights[vInd, l];
					}

					for (l = end - 1; l <= numVPoints1; l++)
					{
						citiCtrlPts[vInd, l + numToInsert + 1] = m_controlPoints[vInd, l];

						if (this.m_weights != null)
							citiWeightPts[vInd, l + numToInsert + 1] = m_weights[vInd, l];
					}
				}

				for (int knInd = 0; knInd <= front; knInd++)
					citiVKnots[knInd] = curKnots[knInd];

				for (int knInd = end + vDegree; knInd <= numVKnotsPlus1 - 1; knInd++)
					citiVKnots[knInd + numToInsert + 1] = curKnots[knInd];

				l = end + vDegree - 1;
				k = end + vDegree + numToInsert;

				for (int j = numToInsert; j >= 0; j--)
				{
					while (insertKnots[j] <= curKnots[l] && l > front)
					{
						for (int i = 0; i <= numUPoints1; i++)
						{
							citiCtrlPts[i, k - vDegree - 1] = m_controlPoints[i, l - vDegree - 1];

							if (this.m_weights != null)
								citiWeightPts[i, k - vDegree - 1] = m_weights[i, l - vDegree - 1];
						}
						citiVKnots[k] = curKnots[l];
						k--;
						l--;
					}

					for (int i = 0; i <= numUPoints1; i++)
					{
						citiCtrlPts[i, k - vDegree - 1] = citiCtrlPts[i, k - vDegree];

						if (this.m_weights != null)
							citiWeightPts[i, k - vDegree - 1] = citiWeightPts[i, k - vDegree];
					}

					for (int i = 1; i <= vDegree; i++)
					{
						int ind = k - vDegree + i;
						// Skips the step where ind equals the new column count, which would read
						// past the last column.
						if (ind != numVKnotsPlus1 - vDegree + numToInsert)
						{
							double alfa = citiVKnots[k + i] - insertKnots[j];
							if ((citiVKnots[k + i] - curKnots[l - vDegree + i]) == 0.0)
							{
								for (int m = 0; m <= numUPoints1; m++)
								{
									citiCtrlPts[m, ind - 1] = citiCtrlPts[m, ind];

									if (this.m_weights != null)
										citiWeightPts[m, ind - 1] = citiWeightPts[m, ind];
								}
							}
							else
							{
								alfa = alfa / (citiVKnots[k + i] - curKnots[l - vDegree + i]);
								double bee = (1.0 - alfa);
								for (int m = 0; m <= numUPoints1; m++)
								{
									IwVector3d pt1 = citiCtrlPts[m, ind - 1];
									IwVector3d pt2 = citiCtrlPts[m, ind];
									IwVector3d pt;
									pt.x = alfa * pt1.x + bee * pt2.x;
									pt.y = alfa * pt1.y + bee * pt2.y;
									pt.z = alfa * pt1.z + bee * pt2.z;

									citiCtrlPts[m, ind - 1] = pt;

									if (this.m_weights != null)
										citiWeightPts[m, ind - 1] = alfa * citiWeightPts[m, ind - 1] + (1.0 - alfa) * citiWeightPts[m, ind];
								}
							}
						}
					}

					citiVKnots[k] = insertKnots[j];
					k--;
				}

				// Installs the new column grid and weights and replaces the V knots in place.
				m_controlPoints = citiCtrlPts;
				this.m_weights = citiWeightPts;
				KnotVectorV.Clear();
				KnotVectorV.AddRange(citiVKnots);
			}
		}
	}
}
