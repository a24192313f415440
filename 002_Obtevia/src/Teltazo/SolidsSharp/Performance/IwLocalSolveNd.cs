/*
 * Solves a square system of nonlinear equations by Newton iteration, optionally keeping each
 * unknown inside a bounded interval that may be periodic. Callers set tolerances, iteration limits
 * and the boundary policy through the setters, then call SolveIt, which writes the answer into the
 * caller's list and leaves the outcome in the public fields m_eTerminationReason and
 * m_lCurrentItteration. Each pass evaluates residuals and Jacobian at the current point, solves
 * for a Newton step, clamps and scales that step to the intervals, and may cut it back when the
 * residual grows. The best in-tolerance point seen is kept, so a later worse step can be rolled
 * back.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using Obtevia.Utils;
using OblaVio;

namespace Teltazo.SolidsSharp.Performance
{
	/// <summary>
	/// This is a mutable struct, so a copy made by assignment keeps its own settings and results;
	/// read the results from the same instance that ran SolveIt.
	/// </summary>
	public struct IwLocalSolveNd
	{
		private IwEvalNFunctionsObject m_rFunctionEvaluator;
		private double m_dDesiredAccuracy;
		private double m_dAcceptableAccuracy;
		private int m_lMaximumItterations;
		/// <summary>
		/// When null, steps are never clamped and the per-interval pass counts stay zero.
		/// </summary>
		private IList<IwExtent1d> m_cpIntervals;
		private List<bool> m_cpPeriodicities;
		private IwBoundaryHandlerType m_eBoundaryHandler;
		/// <summary>
		/// This limit is read only under CountBoundaryHits.
		/// </summary>
		private int m_lMaxBoundaryHits;
		/// <summary>
		/// When false, a step that raises the residual is still taken at full length.
		/// </summary>
		private bool m_bStepCuttingEnabled;
		public int m_lCurrentItteration;
		/// <summary>
		/// After SolveIt this is the caller's own output list, not a copy.
		/// </summary>
		public List<double> m_pSolutionVector;
		public double m_dFoundAccuracy;
		public IwTerminationReasonType m_eTerminationReason;

		/// <summary>
		/// Defaults are a desired accuracy of 1e-11, an acceptable accuracy of 1e-10, 100
		/// iterations and HitsAllBoundaries with 3 hits; step cutting starts off.
		/// </summary>
		public IwLocalSolveNd(IwEvalNFunctionsObject rFunctionEvaluator, IList<IwExtent1d> cpIntervals, List<bool> cpPeriodicities)
		{
			this.m_rFunctionEvaluator = rFunctionEvaluator;
			this.m_dDesiredAccuracy = 1E-11;
			this.m_dAcceptableAccuracy = 1E-10;
			this.m_lMaximumItterations = 100;
			this.m_cpIntervals = cpIntervals;
			this.m_cpPeriodicities = cpPeriodicities;
			this.m_eBoundaryHandler = IwBoundaryHandlerType.HitsAllBoundaries;
			this.m_lMaxBoundaryHits = 3;
			this.m_bStepCuttingEnabled = false;
			this.m_lCurrentItteration = 0;
			this.m_pSolutionVector = null;
			this.m_dFoundAccuracy = 0.0;
			this.m_eTerminationReason = IwTerminationReasonType.FoundAnswerConverged;
		}

		public void SetStepCuttingEnabled(bool bStepCuttingEnabled)
		{
			this.m_bStepCuttingEnabled = bStepCuttingEnabled;
		}

		public void SetDesiredAccuracy(double dDesiredAccuracy)
		{
			this.m_dDesiredAccuracy = dDesiredAccuracy;
		}

		public void SetAcceptableAccuracy(double dAcceptableAccuracy)
		{
			this.m_dAcceptableAccuracy = dAcceptableAccuracy;
		}

		public void SetMaximumItterations(int lMaximumItterations)
		{
			this.m_lMaximumItterations = lMaximumItterations;
		}

		public void SetBoundaryHandler(IwBoundaryHandlerType eBoundaryHandler, int lMaxBoundaryHits)
		{
			this.m_eBoundaryHandler = eBoundaryHandler;
			this.m_lMaxBoundaryHits = lMaxBoundaryHits;
		}

		/// <summary>
		/// The dAcceptableAccuracy argument overwrites any value given to SetAcceptableAccuracy.
		/// The guess count sets the system size N, and the intervals and periodicities must have at
		/// least N entries.
		/// </summary>
		public void SolveIt(IList<double> dGuessVector, double dAcceptableAccuracy, out bool rbFoundSolution, List<double> rSolutionVector)
		{
			this.m_dAcceptableAccuracy = dAcceptableAccuracy;
			this.m_pSolutionVector = rSolutionVector;
			int num = dGuessVector.Count;
			// All five work lists come from a pool and are returned when the using block ends, so
			// none may be kept after SolveIt returns.
			using (var x = ObjectPool.CheckoutList<double>(num, out var pSolutionDeltas))
			using (var y = ObjectPool.CheckoutList<double>(num, out var pOldSolution))
			using (var z = ObjectPool.CheckoutList<double>(num, out var pBestSolution))
			using (var w = ObjectPool.CheckoutList<double>(num, out var pBestMatrixRHS))
			using (var v = ObjectPool.CheckoutList<int>(num, out var lPerIvlPasses))
			{
				// Systems under 10 unknowns keep the N×N Jacobian on the stack; for example, 3
				// unknowns need 9 doubles. Larger systems use a heap array.
				Span<double> pJacobianSpan = num < 10 ? stackalloc double[num * num] : new double[num * num];
				RefMatrix pJacobianMatrix = new RefMatrix(new Span2d<double>(pJacobianSpan, num, num));
				ArrayListUtils.SetSize(rSolutionVector, num);
				for (int index = 0; index < num; index++)
				{
					rSolutionVector[index] = dGuessVector[index];
				}
				ArrayListUtils.SetSize(lPerIvlPasses, num);
				ArrayListUtils.SetSize(pSolutionDeltas, num);
				ArrayListUtils.SetSize(pOldSolution, num);
				ArrayListUtils.SetSize(pBestMatrixRHS, num);
				int size = num;
				this.m_eTerminationReason = IwTerminationReasonType.UnableToConverge;
				// This sentinel marks "no best solution saved yet"; it is lowered only when an
				// in-tolerance point is about to be worsened.
				double TempQFOld = 1.7976931348623158e+307;

				bool function_failed;

				// A true return aborts at once without iterating.
				if (this.m_rFunctionEvaluator.Evaluate(rSolutionVector, pSolutionDeltas, pJacobianMatrix, out function_failed))
				{
					rbFoundSolution = false;
					this.m_eTerminationReason = IwTerminationReasonType.UnableToConverge;
					return;
				}

				if (function_failed)
				{
					rbFoundSolution = true;
					this.m_eTerminationReason = IwTerminationReasonType.FoundAnswerConverged; // Technically we exactly hit a point, so we solved it.
					return;
				}

				// The residual measure is the sum of the absolute values that Evaluate leaves in
				// pSolutionDeltas.
				double dSumAbsFvec = 0.0;
				for (int index = 0; index < num; index++)
				{
					dSumAbsFvec += Math.Abs(pSolutionDeltas[index]);
				}

				if (dSumAbsFvec < this.m_dDesiredAccuracy)
				{
					rbFoundSolution = true;
					this.m_eTerminationReason = IwTerminationReasonType.FoundAnswerConverged;
					return;
				}

				// process other passes
				int lNumBoundaryHits = 0;
				int lNumStepIts = 0;
				// This counter is never reset, so the third all-boundary pass ends the solve even
				// if those passes are not consecutive.
				int lCloseCount = 0;
				bool bSolutionHadIssues = false;
				this.m_lCurrentItteration = 0;

				while (m_lCurrentItteration < m_lMaximumItterations)
				{
					double sumAbsFvecNew = 0.0;
					bool bStepAccepted;
					bool bEvalFailed = false;
					double dStepFactor;
					// Negating turns the residual F into −F, so the linear solve yields the Newton
					// step J⁻¹(−F).
					for (int index = 0; index < num; index++)
					{
						pSolutionDeltas[index] = -pSolutionDeltas[index];
					}

					// Only coordinates clamped on the previous step whose step exceeded 0.1% of
					// their interval length count as hits. The count accumulates over the whole
					// solve.
					if (m_eBoundaryHandler == IwBoundaryHandlerType.CountBoundaryHits)
					{
						for (int index = 0; index < size; index++)
						{
							if (lPerIvlPasses[index] != 0)
							{
								lPerIvlPasses[index] = 0;
								IwExtent1d interval = m_cpIntervals[index];
								if (Math.Abs(pBestMatrixRHS[index]) > 0.001 * interval.Length)
								{
									lNumBoundaryHits++;
								}
							}
						}

						// A residual change above 10% on the last pass holds off this exit for one
						// iteration.
						if (!bSolutionHadIssues && lNumBoundaryHits > m_lMaxBoundaryHits)
						{
							m_eTerminationReason = IwTerminationReasonType.OutOfBounds;
							for (int index = 0; index < num; index++)
							{
								rSolutionVector[index] = pOldSolution[index];
							}

							break;
						}
					}

					// The solve stops as out of bounds only when every coordinate was clamped on
					// the previous step; the first unclamped one ends the scan.
					if (m_eBoundaryHandler == IwBoundaryHandlerType.HitsAllBoundaries)
					{
						bool bHitAllBoundaries = true;
						for (int index = 0; index < size; index++)
						{
							if (lPerIvlPasses[index] != 0)
							{
								lPerIvlPasses[index] = 0;
							}
							else
							{
								bHitAllBoundaries = false;
								break;
							}
						}

						if (bHitAllBoundaries)
						{
							lCloseCount++;
							if (lCloseCount > 2)
							{
								m_eTerminationReason = IwTerminationReasonType.OutOfBounds;
								for (int index = 0; index < num; index++)
								{
									rSolutionVector[index] = pOldSolution[index];
								}

								break;
							}
						}
					}

					try
					{
						// The Newton step is read back from pBestMatrixRHS. Both a nonzero return
						// and an exception count as a singular or unusable Jacobian.
						if (pJacobianMatrix.SolveLinearSystem(pSolutionDeltas, pBestMatrixRHS) != 0)
						{
							m_eTerminationReason = IwTerminationReasonType.BadJacobian;
							break;
						}
					}
					catch
					{
						m_eTerminationReason = IwTerminationReasonType.BadJacobian;
						break;
					}

					bStepAccepted = false;
					dStepFactor = 1.0;
					// Each trial forms the candidate point current + dStepFactor·step in
					// pOldSolution; the loop repeats only when step cutting rejects the trial.
					while (!bStepAccepted)
					{
						lNumStepIts++;
						double stepSize = 0.0;
						bStepAccepted = true;
						for (int index = 0; index < num; index++)
						{
							double step = dStepFactor * pBestMatrixRHS[index];
							stepSize += Math.Abs(step);
							pOldSolution[index] = rSolutionVector[index] + step;
						}

						// With defaults this threshold is 1e-22. A step this small ends the solve,
						// and success then depends on whether the current residual is already
						// acceptable.
						if (stepSize < m_dDesiredAccuracy * m_dDesiredAccuracy)
						{
							if (dSumAbsFvec < m_dAcceptableAccuracy)
							{
								rbFoundSolution = true;
								m_eTerminationReason = IwTerminationReasonType.FoundAnswerClose;
								return;
							}

							m_eTerminationReason = IwTerminationReasonType.UnableToConverge;
							rbFoundSolution = false;
							return;
						}

						if (m_cpIntervals != null)
						{
							// ClampVector sets lPerIvlPasses nonzero for coordinates it had to
							// move back into range.
							IwExtentNd.ClampVector(m_cpIntervals, pOldSolution, m_cpPeriodicities, pOldSolution, lPerIvlPasses);
							double dClampFactor = 1.0;
							// The scale for the whole step is the smallest ratio of clamped to
							// intended move. For example, an intended 2.0 cut to 0.5 gives 0.25. A
							// ratio of 0.1 or less uses 0.3, and one under 1e-10 resets the scale
							// to 1.0.
							for (int index = 0; index < size; index++)
							{
								if (lPerIvlPasses[index] > 0)
								{
									double dClampedStep = Math.Abs(pOldSolution[index] - rSolutionVector[index]);
									if (Math.Abs(pBestMatrixRHS[index]) > 1e-10)
									{
										double dRatio = Math.Abs(dClampedStep / pBestMatrixRHS[index]);
										if (dRatio < dClampFactor)
										{
											if (Math.Abs(dRatio) < 1e-10)
											{
												dClampFactor = 1.0;
											}
											else if (dRatio > 0.1)
											{
												dClampFactor = dRatio;
											}
											else
											{
												dClampFactor = 0.3;
											}
										}
									}
								}
							}

							// Scaling every coordinate by one factor keeps the step's direction
							// instead of only flattening the clamped ones. The 0.9999 factor lands
							// the point just inside the bound.
							if (dClampFactor < 0.9999999999 && dClampFactor > 1e-10)
							{
								dClampFactor *= 0.9999;
								if (dStepFactor < 0.0)
								{
									dClampFactor = -dClampFactor;
								}

								for (int count = rSolutionVector.Count, index = 0; index < count; index++)
								{
									pOldSolution[index] = rSolutionVector[index] + dClampFactor * pBestMatrixRHS[index];
								}

								IwExtentNd.ClampVector(m_cpIntervals, pOldSolution, m_cpPeriodicities, pOldSolution, lPerIvlPasses);
							}
						}

						// A failed evaluation makes the new residual huge and exits both loops.
						if (this.m_rFunctionEvaluator.Evaluate(pOldSolution, pSolutionDeltas, pJacobianMatrix, out function_failed))
						{
							m_eTerminationReason = IwTerminationReasonType.UnableToConverge;
							// Marks the residual as worse than any real one after a failed
							// evaluation.
							sumAbsFvecNew = 1.7976931348623158e+307;
							bEvalFailed = true;
							break;
						}

						if (function_failed)
						{
							rbFoundSolution = true;
							m_eTerminationReason = IwTerminationReasonType.FoundAnswerConverged;
							for (int index = 0; index < num; index++)
							{
								rSolutionVector[index] = pOldSolution[index];
							}

							return;
						}

						sumAbsFvecNew = 0.0;
						for (int index = 0; index < num; index++)
						{
							sumAbsFvecNew += Math.Abs(pSolutionDeltas[index]);
						}

						// Each rejection divides the factor by 10. Once it falls below 0.001
						// (after about four cuts), it flips to −1.0, a full step backward. Because
						// −1.0 is not above 0.0001, that trial is accepted whatever its residual.
						if (sumAbsFvecNew >= dSumAbsFvec && dStepFactor > 0.0001 && dSumAbsFvec > m_dAcceptableAccuracy && m_bStepCuttingEnabled)
						{
							dStepFactor /= 10.0;
							if (dStepFactor > 0.0 && dStepFactor < 0.001)
							{
								dStepFactor = -1.0;
							}

							bStepAccepted = false;
						}
					}

					if (bEvalFailed)
					{
						break;
					}

					// The residual is already far inside tolerance and stopped improving. Breaking
					// here keeps the old residual, so the final check reports FoundAnswerClose.
					if (sumAbsFvecNew >= dSumAbsFvec && dSumAbsFvec < m_dAcceptableAccuracy / 100.0 && m_lCurrentItteration > 2)
					{
						m_eTerminationReason = IwTerminationReasonType.UnableToConverge;
						break;
					}

					// The residual stalled above tolerance after the first few iterations.
					if (OblaVio.MathUtilities.DoubleCompare.Equal(sumAbsFvecNew, dSumAbsFvec, 1e-20) &&
					    dSumAbsFvec > m_dAcceptableAccuracy / 100.0 && m_lCurrentItteration > 2 &&
					    sumAbsFvecNew > m_dAcceptableAccuracy)
					{
						m_eTerminationReason = IwTerminationReasonType.UnableToConverge;
						break;
					}

					// When the step would worsen an in-tolerance point, the point is saved as best
					// and pOldSolution is reset to it. The update below then moves nothing, and
					// the zero-movement exit fires.
					if (dSumAbsFvec < sumAbsFvecNew && dSumAbsFvec < TempQFOld && dSumAbsFvec < m_dAcceptableAccuracy)
					{
						TempQFOld = dSumAbsFvec;
						pBestSolution.Clear();
						pBestSolution.AddRange(rSolutionVector);
						for (int index = 0; index < rSolutionVector.Count; index++)
						{
							pOldSolution[index] = rSolutionVector[index];
						}
					}

					bSolutionHadIssues = false;
					if (Math.Abs(dSumAbsFvec - sumAbsFvecNew) / Math.Abs(dSumAbsFvec) > 0.1)
					{
						bSolutionHadIssues = true;
					}

					dSumAbsFvec = sumAbsFvecNew;
					// This sums how far the accepted point moved while committing it into the
					// caller's list.
					double solutionDeltaSum = 0.0;
					for (int index = 0; index < num; index++)
					{
						solutionDeltaSum += Math.Abs(rSolutionVector[index] - pOldSolution[index]);
						rSolutionVector[index] = pOldSolution[index];
					}

					if (solutionDeltaSum < 1e-20)
					{
						m_eTerminationReason = IwTerminationReasonType.UnableToConverge;
						break;
					}

					m_lCurrentItteration++;
				}

				// This rolls back to the saved best point when the last residual ended worse than
				// it.
				if (dSumAbsFvec > TempQFOld)
				{
					dSumAbsFvec = TempQFOld;
					rSolutionVector.Clear();
					rSolutionVector.AddRange(pBestSolution);
				}

				if (dSumAbsFvec < this.m_dAcceptableAccuracy)
				{
					rbFoundSolution = true;
					m_eTerminationReason = IwTerminationReasonType.FoundAnswerClose;
					return;
				}
				else
				{
					m_eTerminationReason = IwTerminationReasonType.UnableToConverge;
					rbFoundSolution = false;
					return;
				}
			}
		}

		private double GetFoundAccuracy()
		{
			return m_dFoundAccuracy;
		}

		private IwTerminationReasonType GetTerminationReason()
		{
			return m_eTerminationReason;
		}
	}
}
