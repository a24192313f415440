using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.Utils;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Brep
{
	public partial class IwEdgeuse
		: IwTopology
			, IIntrusiveListNode<IwEdgeuse, IwEdge>
	{
		public IwTopologyType m_tEdgeuseType;
		public IwTopology m_pSorLU = null;
		public IwEdgeuse m_pCCW = null;
		public IwEdgeuse m_pCW = null;
		public IwVertexuse m_pVU;
		public IwOrientationType m_eOrientation;
		private IwCurve m_pUVTrimCurve = null;

		#region List

		public IntrusiveList<IwEdgeuse, IwEdge> List { get; set; }

		public IwEdgeuse NextListNode { get; set; }
		public IwEdgeuse PreviousListNode { get; set; }

		#endregion

		public IwEdgeuse()
		{
			m_pUVTrimCurve = null;
			m_eOrientation = IwOrientationType.UnknownOrientation;
			m_pSorLU = null;
			m_pCCW = null;
			m_pCW = null;
		}

		public override void Dispose()
		{
			if (IsDisposed)
				return;

			if (m_pUVTrimCurve != null)
				m_pUVTrimCurve.Unlink();

			IntrusiveListExtensions.Dispose<IwEdgeuse, IwEdge>(this);
			base.Dispose();
		}

		public void CreateUVTrimCurve(out double rdMaxDistanceToSurface, out IwCurve rpNewUVCurve)
		{
			CreateUVTrimCurve(out rdMaxDistanceToSurface, out rpNewUVCurve, null);
		}

		/*! \if EnglishDoc
	\brief Create UV trim curve by point dropping, no matter the
					  original edge.
	\endif
 */
		public void CreateUVTrimCurveByPointDropping(out double rdMaxDistanceToSurface, out IwCurve rpNewUVCurve, IwSurface? pOptSurface)
		{
			// This is a near-maximum value, and neither builder updates it on most paths. Callers
			// should not treat it as a measured distance.
			rdMaxDistanceToSurface = 1.7976931348623158e+307;
			rpNewUVCurve = null;

			var pFU = Faceuse;
			IwAssert.NotNull(pFU);
			var pF = pFU.Face;

			var pS = pF.Surface;
			if (pOptSurface != null)
				pS = pOptSurface;

			var pE = Edge;
			var pC = pE.Curve;
			var oEI = pE.Interval;

			List<IwCurve> crvList = new List<IwCurve>();
			Span<IwVector3d> derivVectors = stackalloc IwVector3d[2];
			using var pooledobj = ObjectPool.CheckoutList<IwSolution>(4, out var solns, null);

			var crvPts = new List<IwVector3d>();
			var parVals = new List<double>();
			// Two samples closer than 1e-5 times (UV diagonal + 1) are merged, so interpolation
			// never receives coincident points. The last sample (i == 100) is always kept, so the
			// end is never lost.
			var dist = 1.0e-5 * (pF.UVDomain.DiagonalVector.Length() + 1);
			// 101 evenly spaced samples across the edge interval are projected onto the surface.
			for (var i = 0; i <= 100; i++)
			{
				var tdbl = oEI.Evaluate(i / 100.0);
				pC.Evaluate(tdbl, 1, true, derivVectors);
				pS.GlobalPointSolve(pF.UVDomain, IwSolverOperationType.Minimize, derivVectors[0], pE.Tolerance, null, IwSolutionRequestedType.All, solns);
				if (solns.Count > 0)
				{
					var loc = new IwVector3d(solns[0].m_vStart[0], solns[0].m_vStart[1], 0.0);
					if (i != 100 && crvPts.Count != 0)
						if (!(loc.DistanceBetween(crvPts[crvPts.Count - 1]) > dist))
							continue;

					crvPts.Add(loc);
					parVals.Add(tdbl);
				}
			}

			if (parVals.Count < 1)
			{
				IwAssert.Fails();
				// this should never happen
				rpNewUVCurve = null;
				return;
			}

			// A single distinct point cannot be interpolated, so a degenerate degree-2 curve at
			// that point stands in for it.
			if (parVals.Count == 1)
			{
				const int deg = 2;
				IwBSplineCurve.CreateDegenerateCurve(deg, crvPts[0], out var cpCrv);
				cpCrv.EditParameterization(oEI);
				IwAssert.NotNull(cpCrv);
				rpNewUVCurve = cpCrv;
				return;
			}

			IwBSplineCurve? cpCurve;
			try
			{
				// A cubic is interpolated through the projected points at their edge parameters.
				// If that throws, a straight segment between the first and last points is used
				// instead.
				IwBSplineCurve.InterpolatePoints(crvPts, parVals, 3, null, null, false, IwCurveParameterizationType.ChordLength, out cpCurve);
				cpCurve.EditParameterization(oEI);
				if (cpCurve == null)
					IwAssert.Throw(IwThrowExceptions.ComputationError);
			}
			catch
			{
				cpCurve = (IwBSplineCurve)IwCurve.CreateLineSegment(3, false, crvPts[0], crvPts[crvPts.Count - 1]);
				if (cpCurve == null)
				{
					// hope and pray this never happens
					const int deg = 2;
					IwBSplineCurve.CreateDegenerateCurve(deg, crvPts[0], out var cpCrv);
					IwAssert.NotNull(cpCrv);
					cpCrv.EditParameterization(oEI);
					rpNewUVCurve = cpCrv;
				}
				else
				{
					cpCurve.EditParameterization(oEI);
				}
			}

			IwAssert.NotNull(cpCurve);
			rpNewUVCurve = cpCurve;
		}

		/*! \if EnglishDoc

		\brief This function generates the new UV Trim Curve (2D
					  Edgeuse Curve) for the Edgeuse using the passed in
					  surface, if passed in or the Face's
					  Surface.
	\endif
	*/
		public void CreateUVTrimCurve(out double rdMaxDistanceToSurface, out IwCurve rpNewUVCurve, IwSurface? pOptSurface)
		{
			rdMaxDistanceToSurface = 1.7976931348623158e+307;
			rpNewUVCurve = null;

			var pFU = Faceuse;
			IwAssert.NotNull(pFU);
			var pF = pFU.Face;

			var pS = pF.Surface;
			if (pOptSurface != null)
				pS = pOptSurface;

			var pE = Edge;
			var pC = pE.Curve;

			List<IwCurve> sUVCurves;

			bool HandleSeamCurves(IwExtent1d interval, double tol)
			{
				// Only the two-curve seam case needs resolving. Zero or one curve passes through
				// unchanged, so callers must still check the count.
				if (sUVCurves.Count != 2)
					return true;
				// The wanted direction is the edgeuse orientation flipped once more when the
				// faceuse is opposite to its face. Both flips together give the direction in the
				// face's UV space.
				var expectedOrientation = Orientation == IwOrientationType.SameOrientation;
				if (Faceuse.Orientation == IwOrientationType.OppositeOrientation)
					expectedOrientation = !expectedOrientation;

				sUVCurves[0].Evaluate1st(sUVCurves[0].NaturalInterval.Mid, true, out var iClosestPointOnA, out var evalCurve1);
				var iClosestPointOnB = sUVCurves[1].EvaluatePoint(sUVCurves[1].NaturalInterval.Mid);
				var startPt = new IwVector2d(iClosestPointOnA);
				var endPt = new IwVector2d(iClosestPointOnB);

				var reverseIndex = -1;
				// If only one candidate's midpoint lies in the face UV domain (1e-10 tolerance),
				// that one is kept. The other is unlinked below.
				if (Face.UVDomain.ContainsPoint2d(startPt, 1.0e-10) && !Face.UVDomain.ContainsPoint2d(endPt, 1.0e-10))
				{
					reverseIndex = 0;
				}
				else if (!Face.UVDomain.ContainsPoint2d(startPt, 1.0e-10) && Face.UVDomain.ContainsPoint2d(endPt, 1.0e-10))
				{
					reverseIndex = 1;
				}
				else
				{
					// When both midpoints lie in or out of the domain, the choice falls back to
					// the tangent of the first candidate. Its X or Y component, combined with the
					// wanted direction, picks the candidate.
					double x = evalCurve1.Dot(IwVector3d.UnitX);
					double y = evalCurve1.Dot(IwVector3d.UnitY);
					if (!x.Zero(tol))
					{
						// The swap orders the candidates by V before the index is picked. After
						// it, index 0 is always the lower curve.
						if (iClosestPointOnA.y > iClosestPointOnB.y)
							Std.Swap(sUVCurves, 0, 1);
						reverseIndex = x.Positive(tol) ^ expectedOrientation ? 1 : 0;
					}
					else if (!y.Zero(tol))
					{
						if (iClosestPointOnA.x > iClosestPointOnB.x)
							Std.Swap(sUVCurves, 0, 1);
						reverseIndex = y.Positive(tol) ^ expectedOrientation ? 0 : 1;
					}
				}

				// The kept curve is moved to slot 0 and the other is unlinked. This means a
				// successful return always leaves exactly one curve.
				if (reverseIndex >= 0)
				{
					if (reverseIndex != 0)
						Std.Swap(sUVCurves, 0, reverseIndex);
					sUVCurves[1].Unlink();
					sUVCurves.RemoveAt(1);
					return true;
				}

				// Both tangent components lie within tolerance, so no candidate can be chosen. The
				// caller then discards the candidates and tries another method.
				return false;
			}

			using var poolObject = ObjectPool.CheckoutList<IwCurve>(2, out sUVCurves, null);
			// Cheapest path first: analytic UV curves from the surface. A seam can yield two
			// candidates; HandleSeamCurves must cut them to one before the result is used.
			if (pS.ToAnalyticUVCurvesFast(pF.UVDomain, pC, pE.Interval, pE.Tolerance, sUVCurves))
			{
				if (HandleSeamCurves(pE.Interval, pE.Tolerance))
				{
					rdMaxDistanceToSurface = pE.Tolerance;
					rpNewUVCurve = sUVCurves[0];
					return;
				}

				// The analytic candidates were not resolved. Clearing them means the drop methods
				// below start from an empty list.
				sUVCurves.Clear();
			}

			// A plane gets a single direct drop. It is accepted only if it gives one curve within
			// the edge tolerance.
			if (pS is IwPlane pPlane)
			{
				pPlane.DropCurve(pF.UVDomain, pC, pE.Interval, pE.Tolerance, out var dDistance, out var dSum, sUVCurves);
				if (sUVCurves.Count == 1)
					if (dDistance < pE.Tolerance)
					{
						rdMaxDistanceToSurface = dDistance;
						rpNewUVCurve = sUVCurves[0];
						return;
					}
			}

			var iInterval = pE.Interval;
			// A curve-on-surface already carries its own UV curve. A copy is used only when this
			// edgeuse runs like the primary edgeuse and the face uses the same base surface. The
			// distance is then exact, so 0 is reported.
			if (pE.Curve is IwCrvOnSurf pCOS)
				if (Orientation == pE.PrimaryEdgeuse.Orientation &&
					pS == pCOS.BaseSurface)
				{
					pCOS.UVCurve.Copy(out var pNewCurve);
					IwAssert.NotNull(pNewCurve);
					rpNewUVCurve = pNewCurve as IwBSplineCurve;
					IwAssert.NotNull(rpNewUVCurve);
					rdMaxDistanceToSurface = 0.0;
					return;
				}

			var gTol = pE.Tolerance;
			var iIntervalPlus = new IwExtent1d();
			// Six drop attempts with changing tolerances. With a tolerance of 1e-3 the steps are
			// 1e-3, 2e-4, 1e-5, 1e-2, 2.5e-2, then 0.1, 1 and 10. gTol records the tolerance that
			// produced the curves, and it is used for the seam test and the deviation message.
			for (var i = 0; i <= 5; i++)
			{
				if (i == 0)
				{
					try
					{
						_ = pS.DropCurve(pF.UVDomain, pC, iInterval, pE.Tolerance, out rdMaxDistanceToSurface, out var dSum, sUVCurves);
						gTol = pE.Tolerance;
					}
					catch
					{
						// When a drop throws, it is retried on a copy with reversed
						// parameterisation. Each resulting UV curve is then reversed back over the
						// same interval, so its direction matches the original edge.
						pC.Copy(out var pC2);
						pC2.ReverseParameterization(iInterval, ref iIntervalPlus);
						try
						{
							_ = pS.DropCurve(pF.UVDomain, pC2, iIntervalPlus, pE.Tolerance / 2.0, out rdMaxDistanceToSurface, out var dSum, sUVCurves);

							for (var u = 0; u < sUVCurves.Count; u++)
								sUVCurves[u].ReverseParameterization(iIntervalPlus, ref iIntervalPlus);
						}
						catch
						{
							// Both directions failed, so this tolerance is skipped and the next
							// pass is tried.
							continue;
						}
					}

					if (sUVCurves.Count == 0)
					{
						continue;
					}
				}

				if (i == 1)
				{
					try
					{
						_ = pS.DropCurve(pF.UVDomain, pC, iInterval, pE.Tolerance / 5.0, out rdMaxDistanceToSurface, out var dSum, sUVCurves);
						gTol = pE.Tolerance / 5.0;
					}
					catch
					{
						pC.Copy(out var pC2);
						pC2.ReverseParameterization(iInterval, ref iIntervalPlus);
						try
						{
							_ = pS.DropCurve(pF.UVDomain, pC2, iIntervalPlus, pE.Tolerance, out rdMaxDistanceToSurface, out var dSum, sUVCurves);

							for (var u = 0; u < sUVCurves.Count; u++)
								sUVCurves[u].ReverseParameterization(iIntervalPlus, ref iIntervalPlus);
						}
						catch
						{
							continue;
						}
					}

					if (sUVCurves.Count == 0)
					{
						continue;
					}
				}

				if (i == 2)
				{
					try
					{
						_ = pS.DropCurve(pF.UVDomain, pC, iInterval, pE.Tolerance / 100.0, out rdMaxDistanceToSurface, out var dSum, sUVCurves);
						gTol = pE.Tolerance / 100.0;
					}
					catch
					{
						pC.Copy(out var pC2);
						pC2.ReverseParameterization(iInterval, ref iIntervalPlus);
						try
						{
							_ = pS.DropCurve(pF.UVDomain, pC2, iIntervalPlus, pE.Tolerance / 100.0, out rdMaxDistanceToSurface, out var dSum, sUVCurves);

							for (var u = 0; u < sUVCurves.Count; u++)
								sUVCurves[u].ReverseParameterization(iIntervalPlus, ref iIntervalPlus);
						}
						catch
						{
							continue;
						}
					}

					if (sUVCurves.Count == 0)
					{
						continue;
					}
				}

				if (i == 3)
				{
					try
					{
						_ = pS.DropCurve(pF.UVDomain, pC, iInterval, pE.Tolerance * 10.0, out rdMaxDistanceToSurface, out var dSum, sUVCurves);
						gTol = pE.Tolerance * 10.0;
					}
					catch
					{
						pC.Copy(out var pC2);
						pC2.ReverseParameterization(iInterval, ref iIntervalPlus);
						try
						{
							_ = pS.DropCurve(pF.UVDomain, pC2, iIntervalPlus, pE.Tolerance * 25.0, out rdMaxDistanceToSurface, out var dSum, sUVCurves);

							for (var u = 0; u < sUVCurves.Count; u++)
								sUVCurves[u].ReverseParameterization(iIntervalPlus, ref iIntervalPlus);
						}
						catch
						{
							continue;
						}
					}

					if (sUVCurves.Count == 0)
					{
						continue;
					}
				}

				if (i == 4)
				{
					try
					{
						_ = pS.DropCurve(pF.UVDomain, pC, iInterval, pE.Tolerance * 25.0, out rdMaxDistanceToSurface, out var dSum, sUVCurves);
						gTol = pE.Tolerance * 25.0;
					}
					catch
					{
						pC.Copy(out var pC2);
						pC2.ReverseParameterization(iInterval, ref iIntervalPlus);
						try
						{
							_ = pS.DropCurve(pF.UVDomain, pC2, iIntervalPlus, pE.Tolerance * 25.0, out rdMaxDistanceToSurface, out var dSum, sUVCurves);

							for (var u = 0; u < sUVCurves.Count; u++)
								sUVCurves[u].ReverseParameterization(iIntervalPlus, ref iIntervalPlus);
						}
						catch
						{
							continue;
						}
					}

					if (sUVCurves.Count == 0)
					{
						continue;
					}
				}

				if (i == 5)
				{
					try
					{
						_ = pS.DropCurve(pF.UVDomain, pC, iInterval, pE.Tolerance * 100.0, out rdMaxDistanceToSurface, out var dSum, sUVCurves);
						gTol = pE.Tolerance * 100.0;

						// On the last pass the tolerance keeps widening, by 10x each time, as long
						// as nothing is produced.
						if (sUVCurves.Count == 0)
						{
							_ = pS.DropCurve(pF.UVDomain, pC, iInterval, pE.Tolerance * 1000.0, out rdMaxDistanceToSurface, out dSum, sUVCurves);
							gTol = pE.Tolerance * 1000.0;
						}

						if (sUVCurves.Count == 0)
						{
							_ = pS.DropCurve(pF.UVDomain, pC, iInterval, pE.Tolerance * 10000.0, out rdMaxDistanceToSurface, out dSum, sUVCurves);
							gTol = pE.Tolerance * 10000.0;
						}
					}
					catch
					{
						pC.Copy(out var pC2);
						pC2.ReverseParameterization(iInterval, ref iIntervalPlus);
						try
						{
							_ = pS.DropCurve(pF.UVDomain, pC2, iIntervalPlus, pE.Tolerance * 100.0, out rdMaxDistanceToSurface, out var dSum, sUVCurves);

							for (var u = 0; u < sUVCurves.Count; u++)
								sUVCurves[u].ReverseParameterization(iIntervalPlus, ref iIntervalPlus);
						}
						catch
						{
							continue;
						}
					}

					// Reaching this point with no curves at the widest tolerance means every
					// method has failed.
					if (sUVCurves.Count == 0) IwAssert.Fails();

					if (rdMaxDistanceToSurface > gTol)
						IwAssert.Message("Big deviation found");
				}

				if (!HandleSeamCurves(iInterval, gTol))
					continue;
				if (sUVCurves.Count != 0)
				{
					if (sUVCurves.Count != 1)
					{
						// Several pieces were produced. Only a piece whose parameter length is
						// within 10% of the edge interval is kept, and it is reparameterised to
						// the edge interval. For an interval of length 2, lengths from 1.8 to 2.2
						// pass. The other pieces are unlinked.
						var gLength = iInterval.Length;
						for (var u = 0; u < sUVCurves.Count; u++)
						{
							var pCurve = sUVCurves[u];
							var iCurveInterval = pCurve.NaturalInterval;

							if (Math.Abs(iCurveInterval.Length - gLength) < (0.1 * gLength))
							{
								for (var v = 0; v < sUVCurves.Count; v++)
									if (v != u)
										sUVCurves[v].Unlink();
								sUVCurves.Clear();
								var iIntervalPass = iInterval;
								pCurve.EditParameterization(iIntervalPass);
								sUVCurves.Add(pCurve);
								break;
							}
						}

						if (sUVCurves.Count != 1)
							continue;
					}

					var iInt = sUVCurves[0].NaturalInterval;
					if (IwMath.AreSame(iInt.Min, iInterval.Min) && IwMath.AreSame(iInt.Max, iInterval.Max))
					{
						rpNewUVCurve = sUVCurves[0];
						return;
					}

					// The ends may differ from the edge interval by less than 1% of its length.
					// For [0,10] that is 0.1. Within that limit the edge interval itself is pulled
					// to match the curve. A bigger gap discards the curve and moves on to the next
					// pass.
					var dTest = .01 * (iInterval.Max - iInterval.Min);
					if (!IwMath.AreSame(iInt.Min, iInterval.Min))
					{
						// This modifies the shared edge, not only this edgeuse.
						if (Math.Abs(iInt.Min - iInterval.Min) < dTest) pE.Interval = new IwExtent1d(iInt.Min, iInterval.Max, false);
						else
						{
							var pUV = sUVCurves[0];
							pUV.Unlink();
							continue;
						}
					}

					if (!IwMath.AreSame(iInt.Max, iInterval.Max))
					{
						if (Math.Abs(iInterval.Max - iInt.Max) < dTest) pE.Interval = new IwExtent1d(iInterval.Min, iInt.Max, false);
						else
						{
							var pUV = sUVCurves[0];
							pUV.Unlink();
							continue;
						}
					}

					rpNewUVCurve = sUVCurves[0];
					return;
				}
			}
			IwAssert.Message("UV Trim Curve Creation Fails");
		}

		/**
	  * \if EnglishDoc
	  * \brief This function generates a direction derivative surface for a face in the brep based on the curvature type passed in.
	  */
		public void CreateDirectedDerivativeSurface(IwDerivSurfDefinition crDS,
																								 IwBSplineCurve pBaseCurve, IwBSplineCurve pTargetCurve, bool bIntoFace,
																								 out IwBSplineSurface rpTangentSurface)
		{
			rpTangentSurface = null;

			if (Edge.IsWire())
				IwAssert.Fails();

			var pCWEU = CWEdgeuse;
			var pCCWEU = CCWEdgeuse;
			var pFaceSurface = Face.Surface;

			var iDerivativeOrder = 1;
			if (crDS.m_eCurvatureType == IwCurvatureType.G2FromSurface)
				iDerivativeOrder = 2;

			if (crDS.m_eCurvatureType == IwCurvatureType.G3FromSurface)
				iDerivativeOrder = 3;

			// Two extra orders are added so that the normal and tangential vectors are produced
			// alongside the requested derivatives.
			var iTangDerivOrder = iDerivativeOrder + 2; // plus two to make the normalll vector and tangential vector

			var rvInputTangentVectors = new List<IwVector3d>();

			// we need to compute the derivative vectors(tangential vectors) using the input/target
			// curve bitangent scaled accordingly, such that:
			// t0 = |B0|, t1 = 0.0, t2 = 0.0 where B0 is the bitangent, and t0,t1,t2 are the tangential vectors positions 0-2.
			var dCrossDerivScalingFact = 1.0;

			crDS.m_pTangentReference = pTargetCurve;

			crDS.m_eSurfaceTangencyType = IwSurfaceTangencyType.UseTargetCurve;
			var dummy2 = new IwVector2d();
			var dummy1 = new IwVector2d();
			MakeDerivVectors(crDS, dCrossDerivScalingFact, pBaseCurve, false,
			IwOrientationType.SameOrientation,// we have perpendicular isocurves and we are we dealing with the reverse direction
			dummy1, dummy2, false, iTangDerivOrder,
				rvInputTangentVectors);

			// need to create a temporary new surface with the correct normals and Derivatives matching the input curve
			// these computed normals will be used to evaluate the RC directed derivative surface at the cross boundary curve.
			IwDerivSurfDefinition.CreateSurfaceFromDerivVectors(Edge.Brep.Tolerance, pBaseCurve, iTangDerivOrder, rvInputTangentVectors, out rpTangentSurface);
		}

		/*! \if EnglishDoc
		\brief Calculate Unit Binormal along edgeuse; return it and tangent also
	\endif
	*/
		public void EvaluateBinormal(double dParameter, bool bUse3DOnly,
																  out IwVector3d rBinormalPoint, out IwVector3d rBinormalVector, out IwVector3d pOptEdgeuseTangent, out IwVector3d pOptEdgeuseFaceNormal)
		{
			EvaluateBinormal(dParameter, bUse3DOnly, out rBinormalPoint, out rBinormalVector, out pOptEdgeuseTangent, out pOptEdgeuseFaceNormal, out _);
		}

		public void EvaluateBinormal(double dParameter, bool bUse3DOnly,
																  out IwVector3d rBinormalPoint, out IwVector3d rBinormalVector, out IwVector3d pOptEdgeuseTangent)
		{
			EvaluateBinormal(dParameter, bUse3DOnly, out rBinormalPoint, out rBinormalVector, out pOptEdgeuseTangent, out _, out _);
		}

		public void EvaluateBinormal(double dParameter, bool bUse3DOnly,
																  out IwVector3d rBinormalPoint, out IwVector3d rBinormalVector)
		{
			EvaluateBinormal(dParameter, bUse3DOnly, out rBinormalPoint, out rBinormalVector, out _, out _, out _);
		}

		/*! \if EnglishDoc
		\brief Calculate Unit Binormal along edgeuse; return it and tangent also
	\endif
	*/
		public int EvaluateBinormalStepOff(double dParameter, double dStepOffDistance,
																	out IwVector3d rBinormalPoint, out IwVector3d rBinormalVector, out IwVector3d pOptEdgeuseTangent, out IwVector3d pOptEdgeuseFaceNormal)
		{
			return EvaluateBinormalStepOff(dParameter, dStepOffDistance, out rBinormalPoint, out rBinormalVector, out pOptEdgeuseTangent, out pOptEdgeuseFaceNormal, null, null);
		}

		public int EvaluateBinormalStepOff(double dParameter, double dStepOffDistance,
																	out IwVector3d rBinormalPoint, out IwVector3d rBinormalVector, out IwVector3d pOptEdgeuseTangent)
		{
			return EvaluateBinormalStepOff(dParameter, dStepOffDistance, out rBinormalPoint, out rBinormalVector, out pOptEdgeuseTangent, out _, null, null);
		}

		public override IwShell Shell
		{
			get
			{
				if (m_tEdgeuseType == IwTopologyType.IwShell)
				{
					if (m_pSorLU is IwShell iwShell)
						return iwShell;
				}
				else
				{
					if (m_pSorLU is IwLoopuse pLoopuse)
					{
						var shell = pLoopuse.Shell;
						if (shell != null)
							return shell;
					}
				}

				IwAssert.Fails();
				return null;
			}
		}

		/*! \if EnglishDoc
	\brief Returns this Edgeuse's IwVertexuse reference.
	\endif
	*/
		public IwVertexuse Vertexuse
		{
			get
			{
				IwAssert.IsTrue(m_pVU != null);
				return m_pVU;
			}
		}

		/*! \if EnglishDoc
	\brief Returns cached Edgeuse's Mate Edgeuse reference.
	\endif
	*/
		public IwEdgeuse Mate
		{
			get
			{
				// Shell edgeuses have no radial pairing, so mate and radial are both simply the
				// next node.
				if (IsShellEdgeuse())
					return NextListNode;
				var pE = Edge.PrimaryEdgeuse;
				IwEdgeuse? pEU = null;
				// Mate and radial are neighbours in the edge's edgeuse list. Which neighbour is
				// which depends on whether this edgeuse runs the same way as the primary edgeuse.
				if (pE.Orientation == Orientation)
					pEU = NextListNode;
				else
					pEU = PreviousListNode;
				return pEU;
			}
		}

		/*! \if EnglishDoc
	\brief Returns cached Edgeuse's Radial Edgeuse reference.
	\endif
	*/
		public IwEdgeuse? Radial
		{
			get
			{
				if (IsShellEdgeuse())
					return NextListNode;
				var pE = Edge.PrimaryEdgeuse;
				IwEdgeuse? pEU = null;
				if (pE.Orientation == Orientation)
					pEU = PreviousListNode;
				else
					pEU = NextListNode;
				return pEU;
			}
		}

		/*! \if EnglishDoc
	\brief Returns the Edgeuse's IwFace reference. Can be NULL if IwEdgeuse is owned
	by a shell.
	\endif
	*/
		public IwFace? Face => Faceuse?.Face;

		/*! \if EnglishDoc
	\brief Return the Edgeuse's IwEdge reference.
	\endif
	*/
		public IwEdge? Edge => List?.Owner;

		/*! \if EnglishDoc
	\brief Returns cached Edgeuse's Faceuse reference.
	\endif
	*/
		public IwFaceuse Faceuse => Loopuse?.Faceuse;

		/*! \if EnglishDoc
	\brief Returns cached Edgeuse's Loopuse reference. Returns NULL if IwEdgeuse is owned by a shell.
	\endif
	*/
		public IwLoopuse Loopuse => m_pSorLU as IwLoopuse;

		/*! \if EnglishDoc
	\brief Returns the Edgeuse's IwBrep reference.
	\endif
	*/
		public override IwBrep? Brep => Shell?.Brep;

		/*! \if EnglishDoc
	\brief Tests to see if edgeuse is a strut.
	\endif
	*/
		public bool IsStrut()
		{
			var bStrut = false;
			if (m_tEdgeuseType == IwTopologyType.IwLoopuse) // only edgeuses in loopuses can be struts
				                                                // if we have a radial of the same orientation, then we are a strut.
				if (Radial == m_pCW)
					bStrut = true;

			return bStrut;
		}

		/*! \if EnglishDoc
	\brief Returns UV 2D edgeuse curve (uv trim curve). The UV trim curve
				   runs in the opposite direction to the edgeuse's is the
				   opposite to the edgeuses orientation within the edge.
	\endif
   */
		public IwCurve UVTrimCurvePointer => m_pUVTrimCurve;

		/*! \if EnglishDoc
	\brief Assigns the Edgeuse's orientation. This does not change the
				   topology relationship of the edgeuse, but indication of
				   the usage of the edgeuse in the loopuse.
	\endif
   */
		public void SetOrientation(IwOrientationType eOrientation)
		{
			m_eOrientation = eOrientation;
		}

		/*! \if EnglishDoc
	\brief Transfers ownership of the IwCurve to the Brep. Pointer is
				   not copied. Only used in Brep building, where curve is
				   owned by the brep, and the brep is the one responsible for
				   passing on the curve to the edges or vice-versa (if a trim
				   curve is made up from a generic curve, that curve would
				   want to be owned by the IwEdge).
	\endif
   */
		public void SetUVTrimCurve(IwCurve? pUVTrimCurve = null, double dMaxDistanceToSurface = 0.0)
		{
			if (pUVTrimCurve != null)
			{
				var eInterval = Edge.Interval;
				var mInterval = pUVTrimCurve.NaturalInterval;
				var tDouble = Math.Abs(eInterval.Length - mInterval.Length);
				// The length is compared, not the endpoints. A curve that is shifted but has the
				// same length keeps its own parameters. A length difference above 1e-5 is forced
				// onto the edge interval.
				if (tDouble > 1.0e-5)
				{
					IwAssert.Message("UV Trim Curve Problem with mismatch intervals - fixing");
					pUVTrimCurve.EditParameterization(eInterval);
				}
			}

			// A mate pair shares one trim curve, stored on the mate when the mate already holds
			// one. Any old curve is unlinked, and this side's own pointer is cleared, so
			// UVTrimCurve resolves through the mate.
			var pEU = Mate;
			if (pEU != null && pEU.m_pUVTrimCurve != null)
			{
				if (pEU.m_pUVTrimCurve != pUVTrimCurve)
				{
					pEU.m_pUVTrimCurve.Unlink();
					m_pUVTrimCurve = null;
					pEU.m_pUVTrimCurve = pUVTrimCurve;
				}
			}
			else
			{
				if (m_pUVTrimCurve != null && m_pUVTrimCurve != pUVTrimCurve)
					m_pUVTrimCurve.Unlink();

				m_pUVTrimCurve = pUVTrimCurve;
			}

			// Edge tolerance only ever grows to cover the new curve's distance to the surface.
			Edge.Tolerance = Math.Max(dMaxDistanceToSurface, Edge.Tolerance);
		}

		/*! \if EnglishDoc
	\brief Transfers ownership of the IwCurve to the Brep.
	\endif
   */
		public void SetUVTrimCurvePointer(IwCurve? uvTrimCurve)
		{
			if (m_pUVTrimCurve != null) 
				m_pUVTrimCurve.Unlink();

			m_pUVTrimCurve = uvTrimCurve;
		}

		/*! \if EnglishDoc
	\brief This function returns the surface space tolerance for the edgeuse.
	\endif
	*/
		[SuppressMessage("ReSharper", "UnusedVariable")]
		public double Get2DTolerance()
		{
			double dReturnTol;

			var dSurfFitTol = Edge.Tolerance;
			var pS = Face.Surface;

			// Have a 3D mTolerance, return a 2D mTolerance
			var pC = UVTrimCurve;
			IwAssert.NotNull(pC);

			var nSamples = 4;
			for (var i = 0; i < nSamples; i++)
			{
				// Four samples at 0, 1/3, 2/3 and 1. The first non-singular point converts the 3D
				// tolerance to UV by dividing by the shorter partial derivative. A 1e-3 tolerance
				// with |dv| = 50 gives 2e-5.
				var dStep = i * (1.0 / (nSamples - 1));
				pC.EvaluatePoint(pC.NaturalInterval.Evaluate(dStep), out IwVector2d point);

				if (!pS.IsSingularity(point, dSurfFitTol, out var pSIT))
				{
					pS.Evaluate1stDerivatives(point, false, false, out var surfPoint, out var du, out var dv);
					var dMag = Math.Min(du.Length(), dv.Length());
					dReturnTol = dSurfFitTol / dMag;
					return dReturnTol;
				}
			}

			dReturnTol = 1.7976931348623158e+307;
			IwAssert.Fails();
			return dReturnTol;
		}

		/*! \if EnglishDoc
	\brief Returns a 2D edgeuse curve (uv trim curve)
	\endif
   */
		public IwCurve UVTrimCurve => m_pUVTrimCurve ?? Mate.m_pUVTrimCurve;

		/*! \if EnglishDoc
	\brief Returns the Edgeuse's Orientation by an enum type. Its
				   Orientation is with respect to the owner's edge.
	\endif
   */
		public IwOrientationType Orientation => m_eOrientation;

		/*! \if EnglishDoc
	\brief Returns cached Edgeuse's CW Edgeuse reference.
	\endif
	*/
		public IwEdgeuse CWEdgeuse => m_pCW;

		/*! \if EnglishDoc
	\brief Returns cached Edgeuse's CCW Edgeuse reference.
	\endif
	*/
		public IwEdgeuse CCWEdgeuse => m_pCCW;

		/*! \if EnglishDoc
	\brief Tests to see if this is within a loop (and not a shell).
	\endif
	*/
		public bool IsLoopEdgeuse()
		{
			return m_tEdgeuseType == IwTopologyType.IwLoopuse;
		}

		/*! \if EnglishDoc
	\brief Tests to see if this is within a shell (and not a loop).
	\endif
	*/
		public bool IsShellEdgeuse()
		{
			return m_tEdgeuseType == IwTopologyType.IwShell;
		}

		/*! \if EnglishDoc
	\brief Removes the edgeuse from a loop, and adds it to a shell.
	Used for wires.
	\endif
	*/
		public void MoveToShell(IwShell shell)
		{
			m_tEdgeuseType = IwTopologyType.IwShell;
			m_pSorLU = shell;
		}

		/*! \if EnglishDoc
	\brief EvaluateNormalized.  We want to evaluate an edgeuse normalized
						 from 0->1, regardless of the orientation of the
						 edgeuse, so if the edgeuse's orientation is opposite to the
						 edge

						 dParameter = 1.0f - dParameter;

						 and we also need to negate the firstDeriv vector.
	\endif
	*/
		public IwStatus NormalizedEvaluate(double dNormalParameter,
													 bool bInParameterSpace,
													  ref IwVector3d rPoint,
														ref IwVector3d pOptFirstDeriv)
		{
			IwCurve? pC;
			IwExtent1d oI;
			if (bInParameterSpace)
			{
				pC = UVTrimCurve;
				if (pC == null)
				{
					// try to create a UV curve
					CreateUVTrimCurve(out var dDistance, out pC, null);
					if (pC == null)
						return IwStatus.Error;

					// A newly created curve is stored on the edgeuse whose faceuse has the same
					// orientation, or on its mate otherwise. This matches the sharing rule in
					// SetUVTrimCurve.
					if (Faceuse.Orientation == IwOrientationType.SameOrientation)
						SetUVTrimCurve(pC, dDistance);
					else
						Mate.SetUVTrimCurve(pC, dDistance);
				}

				oI = pC.NaturalInterval;
			}
			else
			{
				var pE = Edge;
				pC = pE?.Curve;
				if (pE == null || pC == null)
					return IwStatus.Error;

				oI = pE.Interval;
			}

			var dP = dNormalParameter;
			// An opposite edgeuse runs the edge backwards. The parameter is mirrored, and the
			// derivative is negated below, so 0 to 1 always follows this edgeuse's own direction.
			if (Orientation == IwOrientationType.OppositeOrientation)
				dP = 1.0 - dP;

			pC.Evaluate1st(oI.Evaluate(dP), true, out var p, out var v);

			rPoint = p;
			if (Orientation == IwOrientationType.OppositeOrientation)
				v = -v;
			pOptFirstDeriv = v;

			return IwStatus.Success;
		}

		/*! \if EnglishDoc
		\brief  NormalizedEvaluate - normalized evaluate in either 
				parameter space or euclidean space over curve with 
				natural interval of [0,1].
		\endif
	*/
		public IwStatus NormalizedEvaluate(double dNormalParameter,
													 bool bInParameterSpace,
													 out IwVector3d rPoint)
		{
			rPoint = IwVector3d.Zero;

			IwCurve? pC;
			var pE = this;
			IwExtent1d oI = new IwExtent1d();
			if (bInParameterSpace == true)
			{
				pC = UVTrimCurve;
				if (pC == null)
				{
					// try to create a UV curve
					pE.CreateUVTrimCurve(out var dDistance, out pC);
					if (pC == null)
						return IwStatus.Error;

					if (Faceuse.Orientation == IwOrientationType.SameOrientation)
						pE.SetUVTrimCurve(pC, dDistance);
					else
						Mate.SetUVTrimCurve(pC, dDistance);
				}

				oI = pC.NaturalInterval;
			}
			else
			{
				var pEdge = pE.Edge;
				if (pEdge == null)
					return IwStatus.Error;

				pC = pEdge.Curve;
				if (pC == null)
					return IwStatus.Error;

				oI = pEdge.Interval;
			}

			var dP = dNormalParameter;
			if (Orientation == IwOrientationType.OppositeOrientation)
				dP = 1.0 - dP;

			pC.EvaluatePoint(oI.Evaluate(dP), out rPoint);

			return IwStatus.Success;
		}

		/*! \if EnglishDoc
		\brief See if there is a convex turn along this edgeuse 
	\endif
	*/
		public bool IsConvexRadialSector(int lNumSamples, bool bOptStepOff)
		{
			var pRadial = Radial;
			var iInterval = Edge.Interval; // for casting into faces
			var dDist = .0;
			if (bOptStepOff) dDist = 20.0 * Edge.Tolerance;

			for (var i = 0; i < lNumSamples; i++)
			{
				// Samples stay strictly inside the interval. With 3 samples they fall at 0.25, 0.5
				// and 0.75, so the end vertices are never used.
				var dT = (i + 1.0) / (lNumSamples + 1.0);
				var dt = iInterval.Evaluate(dT);

				//  Get the edgeuse bi-normal vector and face normal
				EvaluateBinormalStepOff(dt, dDist, out var point, out var vBiNormal, out var vTangent, out var vFaceNormal);

				//  Get the radial edgeuse bi-normal vector and face normal
				pRadial.EvaluateBinormalStepOff(dt, dDist, out point, out var vRadialBiNormal, out vTangent, out var vRadialFaceNormal);

				// A single sample where each face normal agrees with the other side's binormal,
				// within -1e-5, is enough to mark the sector as not convex.
				if (vRadialFaceNormal.Dot(vBiNormal) > -1.0e-5 && vFaceNormal.Dot(vRadialBiNormal) > -1.0e-5)
					return false;
			}
			return true;
		}

		/*! \if EnglishDoc
	\brief True if in a box, all tangent, non-skip, surfaces, with
						 specified degree of tangency (90 degrees -
						 dTangencyTolDeg)
	\endif
	*/
		public bool IsTangentSector(double dTangencyTolDeg = 1.0)
		{
			// Sample in 0.34, 0.78, 0.55, 0.12, 0.93 positions
			var doubles = new List<double> { 0.34, 0.78, 0.55, 0.12, 0.93 };

			var pEdge = Edge;
			var pEdgeuse = this;
			var pRadial = pEdgeuse.Radial;
			// An edgeuse whose radial is also its mate has no separate neighbouring face to
			// compare against.
			if (pEdgeuse.Mate == pRadial)
				return false;

			for (var i = 0; i < doubles.Count; i++)
			{
				var point = pEdge.Interval.Evaluate(doubles[i]);

				pEdgeuse.EvaluateBinormal(point, false, out _, out var t1Nor, out var v1Temp, out var t1Bar);
				pRadial.EvaluateBinormal(point, false, out _, out var t2Bar, out v1Temp, out var t2Nor);

				t1Bar.Unitize(); t1Nor.Unitize(); t2Bar.Unitize(); t2Nor.Unitize();

				// dTangencyTolDeg measures departure from 90 degrees. For 1 degree the limit is
				// cos(89°) ≈ 0.0175, so tangent-side vectors must be nearly perpendicular.
				var tol = Math.Cos((90.0 - dTangencyTolDeg) * Math.PI / 180.0);

				if (Math.Abs(t2Bar.Dot(t1Bar)) > tol)
					return false;
				if (Math.Abs(t1Nor.Dot(t2Nor)) > tol)
					return false;
			}

			return true;
		}

		/*! \if EnglishDoc
		\brief ToString for debugging help
	\endif
	*/
		public override string ToString()
		{
			var toStr = new StringBuilder();

			_ = toStr.Append("IwEdgeUse #");
			_ = Orientation == IwOrientationType.SameOrientation ? toStr.Append(" [Same] ") : toStr.Append(" [Opposite] ");

			_ = toStr.Append("IwEdge #");
			_ = toStr.Append(Edge);
			if (Vertexuse.Vertex != null)
			{
				_ = toStr.Append("; Vertices = (");
				_ = toStr.Append(Vertexuse.Vertex);
				_ = toStr.Append(", ");
				_ = toStr.Append(Mate.Vertexuse.Vertex);
				_ = toStr.Append("); Start=");
				_ = toStr.Append(Vertexuse.Vertex.Point);
				_ = toStr.Append("; End=");
				_ = toStr.Append(Mate.Vertexuse.Vertex.Point);
			}

			_ = toStr.Append(' ');

			return toStr.ToString();
		}

		private partial class IwFindStepOffENFO : IwEvalNFunctionsObject
		{
			private double m_dStepOffDist;
			private IwVector3d m_crPoint;
			private IwVector3d m_crPlaneNormal;
			private IwSurface m_crSurface;

			public IwFindStepOffENFO(double dStepOffDist, IwVector3d crPoint, IwVector3d crPlaneNormal, IwSurface crSurface)
			{
				m_dStepOffDist = dStepOffDist;
				m_crPoint = crPoint;
				m_crPlaneNormal = crPlaneNormal;
				m_crSurface = crSurface;
			}
		}

		/*! \if EnglishDoc
  \brief Return a 2d box of in parameter space of the edgeuse.
\endif
*/
		public IwExtent2d? CalculateDomain()
		{
			if (UVTrimCurve == null)
				return null;
			return UVTrimCurve.CalculateDomain();
		}

		public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
		{
			base.WriteFields(writer, opts);
			writer.WriteReference(m_pCCW, ERefType.eSoft);
			writer.WriteReference(m_pCW, ERefType.eSoft);
			writer.WriteReference(m_pVU, ERefType.eSoft);
			// Orientation is written as a single byte, and ReadFields casts it back. The field
			// order here must match ReadFields exactly.
			writer.Write((byte)m_eOrientation);
			// The trim curve is written as an owned reference. It is skipped under the same option
			// in both directions, so files stay readable.
			if (!opts.SkipUVTrimCurves)
				writer.WriteReference(m_pUVTrimCurve, ERefType.eOwner);
		}

		public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
		{
			base.ReadFields(reader, opts);
			reader.ReadReference(this, _setCCW);
			reader.ReadReference(this, _setCW);
			reader.ReadReference(this, _setVU);
			m_eOrientation = (IwOrientationType)reader.ReadByte();
			if (!opts.SkipUVTrimCurves)
				reader.ReadReference(this, _setUVTrimCurve);
		}

		public override SerializationType ObjectType()
		{
			return SerializationType.eEdgeuse;
		}

		public override bool OnInitReferences()
		{
			if (!base.OnInitReferences())
				return false;
			if (m_pVU != null)
			{
				// After loading, the vertexuse is linked back to this edgeuse as its owner. That
				// back-reference is not stored in the file.
				m_pVU.m_tVertexuseType = IwTopologyType.IwEdgeuse;
				m_pVU.m_pSorLUorEU = this;
			}
			return true;
		}

		public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
		{
			return new IwEdgeuse().Init(reader, opts);
		}

		private static Action<IwObject, IwObject> _setCCW = (edgeUse, obj) => ((IwEdgeuse)edgeUse).m_pCCW = obj as IwEdgeuse;
		private static Action<IwObject, IwObject> _setCW = (edgeUse, obj) => ((IwEdgeuse)edgeUse).m_pCW = obj as IwEdgeuse;
		private static Action<IwObject, IwObject> _setVU = (edgeUse, obj) => ((IwEdgeuse)edgeUse).m_pVU = obj as IwVertexuse;
		private static Action<IwObject, IwObject> _setUVTrimCurve = (edgeUse, obj) => ((IwEdgeuse)edgeUse).m_pUVTrimCurve = obj as IwCurve;
	}
}
