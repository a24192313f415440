/*
 * Finds a root of a one-parameter function supplied by an IwEvalFunctionObject, and approximates
 * the Jacobian of a set of functions by finite differences. IwLocalSolve1d.SolveIt takes Newton
 * steps from a guess and records the best negative and best positive function values as brackets.
 * When Newton stalls, is told to quit, or the solver is set to bisection, SolveIt falls back to
 * SolveByBisection between those brackets; in the two Brent modes it hands three iterates that
 * surround an extremum to SolveByBrent. SolveIt resets its per-solve state in fields on each call,
 * so the getters report on the latest call only. IwEvalNFunctionsObject leaves Evaluate to
 * subclasses and builds ComputeJacobian on it.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Performance
{
    public class IwLocalSolve1d
    {
        /// <summary>
        /// When false, SolveIt skips the guess check, the nudge after a failed first evaluation,
        /// the step cap, and all clamping or wrapping to m_vInterval.
        /// </summary>
        bool m_bUseInterval;
        IwExtent1d m_vInterval;
        IwLocalSolverAlgorithmType m_eLocalSolverType;
        IwEvalFunctionObject m_rFunctionEvaluator;
        double m_dDesiredAccuracy;
        double m_dAcceptableAccuracy;
        /// <summary>
        /// Also caps the loop in SolveByBrent.
        /// </summary>
        int m_lMaximumItterations;
        /// <summary>
        /// SolveIt sets this to 2, so the third clamp against the same end stops the Newton loop.
        /// </summary>
        int m_lMaxBoundaryHits;
        bool m_bIsPeriodic;
        /// <summary>
        /// The lower bracket is the point whose negative f is closest to zero so far; the upper
        /// bracket is the point whose positive f is closest to zero. Together they give the sign
        /// change that bisection needs; note that the lower T may be larger than the upper T.
        /// </summary>
        bool m_bHaveLowerBracket;
        double m_dLowerBracketF;
        double m_dLowerBracketT;
        bool m_bHaveUpperBracket;
        double m_dUpperBracketF;
        double m_dUpperBracketT;

        /// <summary>
        /// m_v2Prev and m_v1Prev are the points before m_vCurr. In the first two passes m_v2Prev
        /// repeats an older point, so three distinct consecutive iterates exist only once
        /// m_lCurrentItteration exceeds 1, which is what the Brent checks require.
        /// </summary>
        public IwItterationValue m_v2Prev;
        public IwItterationValue m_v1Prev;
        public IwItterationValue m_vCurr;
        public int m_lCurrentItteration;
        /// <summary>
        /// Signed f at the reported t, not an absolute error.
        /// </summary>
        public double m_dFoundAccuracy;
        public int m_lLowerBoundHits;
        public int m_lUpperBoundHits;
        public IwTerminationReasonType m_eTerminationReason;

        /// <summary>
        /// Uses no interval; m_vInterval keeps its default and is read only when probing its ends
        /// for missing brackets after the Newton loop.
        /// </summary>
        public IwLocalSolve1d(IwEvalFunctionObject rFunctionEvaluator)
        {
            m_rFunctionEvaluator = rFunctionEvaluator;
            m_bUseInterval = false;
            m_eLocalSolverType = IwLocalSolverAlgorithmType.Newton;
            m_dDesiredAccuracy = 1e-10;
            m_lMaximumItterations = 100;
            m_bIsPeriodic = false;
        }

        /// <summary>
        /// The guess given to SolveIt must lie in crInterval within 1e-10; with bIsPeriodic, steps
        /// that leave the interval are wrapped instead of clamped.
        /// </summary>
        public IwLocalSolve1d(IwEvalFunctionObject rFunctionEvaluator, IwExtent1d crInterval, bool bIsPeriodic)
        {
            m_rFunctionEvaluator = rFunctionEvaluator;
            m_bUseInterval = true;
            m_eLocalSolverType = IwLocalSolverAlgorithmType.Newton;
            m_vInterval = crInterval;
            m_dDesiredAccuracy = 1.0e-10;
            m_lMaximumItterations = 100;
            m_bIsPeriodic = bIsPeriodic;
        }

        /// <summary>
        /// Sets the accuracy used when refining an extreme value with Brent's method
        /// </summary>
        /// <param name="dDesiredAccuracy"></param>
        public void SetDesiredAccuracy(double dDesiredAccuracy)
        {
            m_dDesiredAccuracy = dDesiredAccuracy;
        }

        /// <summary>
        /// Sets the interval in which the solution is searched
        /// </summary>
        /// <param name="crInterval"></param>
        public void SetSolutionInterval(IwExtent1d crInterval)
        {
            // Does not switch m_bUseInterval on, so on a solver built without an interval this
            // only changes where the post-loop bracket probing evaluates.
            m_vInterval = crInterval;
        }

        /// <summary>
        /// Sets the type of solver to use besides newton raphson since the
        /// other types are just speical cases of Newtons Method
        /// </summary>
        /// <param name="eLocalSolverAlg"></param>
        public void SetSolverAlgorithm(IwLocalSolverAlgorithmType eLocalSolverAlg)
        {
            // Bisection sends every solve that ends its loop into the bracket-and-bisect fallback;
            // BrentMaximize and BrentMinimize refine with SolveByBrent once three iterates
            // surround an extremum; Newton uses neither.
            m_eLocalSolverType = eLocalSolverAlg;
        }

        /// <summary>
        /// Nearly every path returns IwStatus.Success, so callers must read rbFoundSolution and
        /// rdFoundT; a non-success status comes back only when an evaluation inside the loop
        /// reports failure.
        /// </summary>
        public IwStatus SolveIt(double dGuessT, double dAcceptableAccuracy, out bool rbFoundSolution, out double rdFoundT)
        {
            rbFoundSolution = false;

            m_bHaveLowerBracket = false;
            m_bHaveUpperBracket = false;
            // Sentinels near the double limit, so the first negative f and the first positive f
            // seen each replace them.
            m_dLowerBracketF = -1.7976931348623158e+307;
            m_dUpperBracketF = 1.7976931348623158e+307;

            m_lCurrentItteration = 0;
            m_lLowerBoundHits = 0;
            m_lUpperBoundHits = 0;
            m_lMaxBoundaryHits = 2;
            m_eTerminationReason = IwTerminationReasonType.UnableToConverge;
            m_dAcceptableAccuracy = dAcceptableAccuracy;

            double dMax;
            double dMin;
            double dDelT;
            int lNConsecutiveTimesLittleChange;
            double p;

            if (m_bUseInterval)
            {
                // The 1e-10 tolerance lets a guess sitting on an end, up to round-off, pass.
                if (!m_vInterval.ContainsValue(dGuessT, 1e-10))
                {
                    IwAssert.Fails();
                }
            }

            IwPeriodicExtent1d vPeriodicIntv = new IwPeriodicExtent1d(m_vInterval, m_vInterval.Length);
            m_vCurr.m_dT = dGuessT;
            bool bFoundAnswer = false;

            IwStatus eResult;
            // An exception from the evaluator is turned into IwStatus.Error, so it takes the same
            // nudge-and-retry path as a reported failure.
            try
            {
                eResult = m_rFunctionEvaluator.Evaluate(m_vCurr.m_dT, out m_vCurr.m_dFOfT, out m_vCurr.m_dFPrimeOfT, out bFoundAnswer);
            }
            catch
            {
                eResult = IwStatus.Error;

            }

            if (eResult != IwStatus.Success && m_bUseInterval)
            {

                // first guess didn't work, hit a boundary, get a new guess
                double dIntvLen = m_vInterval.Max - m_vInterval.Min;
                // Example: interval [0, 10], guess 10: 10.01 is outside, so 9.99 is tried; if
                // neither side fits, ComputationError is raised.
                m_vCurr.m_dT = dGuessT + dIntvLen / 1000.0;
                // Check the new value of dT against the Intv, taking round-off into account.
                if (!m_vInterval.ContainsValue(m_vCurr.m_dT, 1e-10))
                {
                    m_vCurr.m_dT = dGuessT - dIntvLen / 1000.0;
                    if (!m_vInterval.ContainsValue(m_vCurr.m_dT, 1e-10))
                    {
                        IwAssert.Throw(IwThrowExceptions.ComputationError);
                    }
                }

                try
                {
                    eResult = m_rFunctionEvaluator.Evaluate(m_vCurr.m_dT, out m_vCurr.m_dFOfT, out m_vCurr.m_dFPrimeOfT, out bFoundAnswer);
                }
                catch
                {
                    eResult = IwStatus.Error;

                }
            }

            if (eResult != IwStatus.Success)
            {
                // Both evaluations failed: this reports no solution with t = 0 but still returns
                // Success.
                rbFoundSolution = false;
                rdFoundT = 0.0;
                return IwStatus.Success;
            }

            if (bFoundAnswer)
            {
                rbFoundSolution = true;
                rdFoundT = m_vCurr.m_dT;
                m_dFoundAccuracy = m_vCurr.m_dFOfT;
                m_eTerminationReason = IwTerminationReasonType.FoundAnswerConverged;
                return IwStatus.Success;
            }

            bool bQuitNow = false;


            dMax = m_vInterval.Max;
            dMin = m_vInterval.Min;
            // Caps each Newton step at half the interval. Example: on [0, 4], dDelT is
            // 2.0000000001, and a raw step of -5 is divided twice (to about -2.52, then about
            // -1.27) before it fits.
            dDelT = m_bUseInterval ? (dMax - dMin) / 2.0 + 1e-10 : double.MaxValue; // large so guarnteed to loop the first iteration

            // Damping factor for the late-iteration shake; it is halved on each use.
            p = 1;



            // Best |f| so far; it is updated only on improvement, so stalls are measured against
            // the best point rather than the previous one.
            var dFABS_OldFOfT = Math.Abs(m_vCurr.m_dFOfT);
            lNConsecutiveTimesLittleChange = 0;
            m_lCurrentItteration = 0;
            while (m_lCurrentItteration < m_lMaximumItterations)
            {

                // record bounds information
                if (m_vCurr.m_dFOfT < 0)
                {
                    m_bHaveLowerBracket = true;

                    // Only a negative f nearer zero moves the lower bracket, so the bracket
                    // tightens and never loosens.
                    if (m_vCurr.m_dFOfT > m_dLowerBracketF)
                    {
                        m_dLowerBracketT = m_vCurr.m_dT;
                        m_dLowerBracketF = m_vCurr.m_dFOfT;
                    }
                }

                if (m_vCurr.m_dFOfT > 0)
                {
                    m_bHaveUpperBracket = true;
                    if (m_vCurr.m_dFOfT < m_dUpperBracketF)
                    {
                        m_dUpperBracketT = m_vCurr.m_dT;
                        m_dUpperBracketF = m_vCurr.m_dFOfT;
                    }
                }

                // see if answer was close enough through convergence
                if (Math.Abs(m_vCurr.m_dFOfT) < 1e-20)
                {
                    // The fixed 1e-20 threshold ignores both accuracy settings; looser answers are
                    // accepted only through the tiny-step path or the fallback after the loop.
                    rbFoundSolution = true;
                    rdFoundT = m_vCurr.m_dT;
                    m_dFoundAccuracy = m_vCurr.m_dFOfT;
                    m_eTerminationReason = IwTerminationReasonType.FoundAnswerConverged;
                    return IwStatus.Success;
                }

                if (IwMath.IsZero(m_vCurr.m_dFPrimeOfT))
                {
                    // A derivative that IwMath.IsZero rejects is replaced by ±1 with its sign
                    // kept, so the step becomes -f or +f instead of dividing by almost nothing.
                    if (m_vCurr.m_dFPrimeOfT < 0)
                    {
                        m_vCurr.m_dFPrimeOfT = -1.0;
                    }
                    else
                    {
                        m_vCurr.m_dFPrimeOfT = 1.0;
                    }
                }

                // Newton's method to find the Next T value for next iteration
                double dDelNext = -m_vCurr.m_dFOfT / m_vCurr.m_dFPrimeOfT;

                // The divisor 1.98765432 shrinks the step by a little under half on each pass;
                // more than 100 passes raises ComputationError.
                int lStepHalvCount = 0;
                while (Math.Abs(dDelNext) > dDelT)
                {
                    dDelNext /= 1.98765432;
                    lStepHalvCount++;
                    if (lStepHalvCount > 100)
                    {
                        IwAssert.Throw(IwThrowExceptions.ComputationError);
                    }
                }


                // shake things up on later iterations to break out of some loops
                if (m_lCurrentItteration > 20 && m_lCurrentItteration == m_lMaximumItterations - 1)
                {
                    // Reached on the last allowed pass after pass 20: the step is scaled by p, and
                    // 20 is taken off the counter to buy 20 more passes. p goes 0.5, 0.25, … down
                    // to 1/8192, which allows 13 rewinds; at 1/16384 p falls below 0.0001,
                    // bQuitNow is set, and the loop ends after this pass and goes to the fallback.
                    p /= 2.0;
                    if (p > 0.0001)
                    {
                        dDelNext *= p;
                        m_lCurrentItteration -= 20;
                    }
                    else
                    {
                        bQuitNow = true;
                    }
                }

                // A wrapped or clamped candidate still becomes the next point; only a third hit on
                // the same end stops the loop.
                double dTMaybe = m_vCurr.m_dT + dDelNext;

                // check for out of bounds next T value
                if (m_bUseInterval)
                {
                    if (dTMaybe < dMin || dTMaybe > dMax)
                    {
                        if (m_bIsPeriodic)
                        {
                            dTMaybe = vPeriodicIntv.NormalizeValue(dTMaybe);
                        }
                        else
                        {
                            if (dTMaybe < dMin)
                            {
                                dTMaybe = dMin;
                                m_lLowerBoundHits++;
                                if (m_lLowerBoundHits > m_lMaxBoundaryHits)
                                {
                                    // After this break bQuitNow leads to the fallback, which
                                    // overwrites rdFoundT; OutOfBounds survives only if the
                                    // fallback does not find a close answer.
                                    rdFoundT = dTMaybe;
                                    m_eTerminationReason = IwTerminationReasonType.OutOfBounds;
                                    bQuitNow = true;
                                    break; // safety valve out
                                }
                            }

                            if (dTMaybe > dMax)
                            {
                                dTMaybe = dMax;
                                m_lUpperBoundHits++;
                                if (m_lUpperBoundHits > m_lMaxBoundaryHits)
                                {
                                    rdFoundT = dTMaybe;
                                    m_eTerminationReason = IwTerminationReasonType.OutOfBounds;
                                    bQuitNow = true;
                                    break; // safety valve out
                                }

                            }
                        }
                    }
                }


                // History is shifted before m_vCurr is overwritten, so m_v1Prev is the point the
                // step started from.
                if (m_lCurrentItteration > 1)
                {
                    m_v2Prev = m_v1Prev;
                }
                else
                {
                    m_v2Prev = m_vCurr;
                }

                m_v1Prev = m_vCurr;

                m_vCurr.m_dT = dTMaybe;

                try
                {
                    // Unlike the first evaluation, an exception here raises ComputationError, and
                    // a failed status is returned to the caller as is.
                    eResult = m_rFunctionEvaluator.Evaluate(m_vCurr.m_dT, out m_vCurr.m_dFOfT, out m_vCurr.m_dFPrimeOfT, out bFoundAnswer);
                }
                catch
                {
                    eResult = IwStatus.Error;
                    rbFoundSolution = false;
                    IwAssert.Throw(IwThrowExceptions.ComputationError);

                }

                if (eResult != IwStatus.Success)
                {
                    rbFoundSolution = false;
                    rdFoundT = 0.0;

                    return eResult;
                }

                var dFABS_NewFOfT = Math.Abs(m_vCurr.m_dFOfT);

                // Keep track of number of equal changes or raising change to aviod
                // infinite loop haning and quite the loop.  Not sure about the idea
                // of try and get some accuracy
                if (dFABS_NewFOfT >= dFABS_OldFOfT)
                {
                    // Four passes in a row without beating the best |f| end the loop and hand over
                    // to bracket bisection.
                    lNConsecutiveTimesLittleChange++;
                    if (lNConsecutiveTimesLittleChange == 4)
                    {
                        bQuitNow = true;
                        break;
                    }
                }
                else
                {
                    lNConsecutiveTimesLittleChange = 0;
                    dFABS_OldFOfT = Math.Abs(m_vCurr.m_dFOfT);
                }


                if (bFoundAnswer)
                {

                    rbFoundSolution = true;
                    rdFoundT = m_vCurr.m_dT;
                    m_dFoundAccuracy = m_vCurr.m_dFOfT;
                    m_eTerminationReason = IwTerminationReasonType.FoundAnswerConverged;
                    return IwStatus.Success;
                }

                // Special Individual Algorithms that didn't work in the main Newton Loop

                if (m_eLocalSolverType == IwLocalSolverAlgorithmType.BrentMaximize && m_lCurrentItteration > 1 && m_vCurr.m_dFOfT > m_v1Prev.m_dFOfT && m_vCurr.m_dFOfT > m_v2Prev.m_dFOfT)
                {
                    // now we have a good third point that is a local maximum, lets try the brent method for minmax
                    IwExtent1d testpreV1 = new IwExtent1d(m_v1Prev.m_dT, m_v2Prev.m_dT, canSwap: true);
                    // canSwap lets the two earlier points come in either order; Brent runs only
                    // when the current point lies between them. Its refined t is returned as the
                    // solution, and its function value is discarded.
                    if (testpreV1.ContainsValue(m_vCurr.m_dT, 1e-10))
                    {
                        SolveByBrent(m_v1Prev.m_dT, m_vCurr.m_dT, m_v2Prev.m_dT, m_dDesiredAccuracy, bMaximize: true, out rdFoundT, out _);
                        rbFoundSolution = true;
                        return IwStatus.Success;
                    }
                }

                if (m_eLocalSolverType == IwLocalSolverAlgorithmType.BrentMinimize && m_lCurrentItteration > 1 && m_vCurr.m_dFOfT < m_v1Prev.m_dFOfT && m_vCurr.m_dFOfT < m_v2Prev.m_dFOfT)
                {
                    // now we have a postive good third point that is local minimum, lets try the brent method for minmax
                    IwExtent1d testpreV1 = new IwExtent1d(m_v1Prev.m_dT, m_v2Prev.m_dT, canSwap: true);
                    if (testpreV1.ContainsValue(m_vCurr.m_dT, 1e-10))
                    {
                        // Mirror of the maximize case, searching for a minimum between the two
                        // earlier points.
                        SolveByBrent(m_v1Prev.m_dT, m_vCurr.m_dT, m_v2Prev.m_dT, m_dDesiredAccuracy, bMaximize: false, out rdFoundT, out _);
                        rbFoundSolution = true;
                        return IwStatus.Success;
                    }
                }

                if (Math.Abs(m_vCurr.m_dFOfT) >= Math.Abs(m_v1Prev.m_dFOfT) &&
                     m_vCurr.m_dFOfT * m_v1Prev.m_dFOfT > 0.0)
                {
                    // Did not converge, use the bracket and bisection after the loop


                    if (m_vCurr.m_dFOfT != m_v1Prev.m_dFOfT && m_vCurr.m_dT != m_v1Prev.m_dT &&
                        m_bHaveLowerBracket && m_bHaveUpperBracket)
                    {
                        // No improvement and no sign change across the last step, but a sign
                        // change is known somewhere: quit and bisect the brackets after the loop.
                        bQuitNow = true;
                        break;
                    }
                    else
                    {

                        // maybe the value converged down to its limit without converging to a tolerance
                        // if Change is small or zero, seems to be good bet, but not sure about this
                        if (Math.Abs(dDelNext) < 1e-10)
                        {

                            // dont have a bracket good enough to try Brents 
                            rbFoundSolution = false;
                            // This finally did converge 
                            if (Math.Abs(m_vCurr.m_dFOfT) < m_dAcceptableAccuracy)
                            {
                                // A step under 1e-10 means Newton has stalled. The point is
                                // reported either way, marked found only if |f| is within the
                                // acceptable accuracy, and the reason reads converged in both
                                // cases.
                                rbFoundSolution = true;
                            }


                            rdFoundT = m_vCurr.m_dT;
                            m_dFoundAccuracy = m_vCurr.m_dFOfT;
                            m_eTerminationReason = IwTerminationReasonType.FoundAnswerConverged;
                            return IwStatus.Success;
                        }
                    }
                }
                // The only place the counter advances; the shake step above moves it back.
                m_lCurrentItteration++;

            } // end while

            // convergence was not found or else missed the other cases, use the bracket and bisection
            if (((Math.Abs(m_vCurr.m_dFOfT) < m_dAcceptableAccuracy ||
                 m_eLocalSolverType == IwLocalSolverAlgorithmType.Bisection)) | bQuitNow)
            {
                // The fallback runs when |f| is already acceptable, when the solver is set to
                // bisection, or when something set bQuitNow.
                if (!m_bHaveLowerBracket || !m_bHaveUpperBracket)
                {
                    // try and find a couple bounds with function evaluations at the interval ends
                    IwExtent1d vIntv = m_vInterval;
                    double dLeftFValue;
                    double dRightFValue;
                    double dFPrime;
                    bool bFound;
                    // The statuses of these end-point evaluations are ignored. When both ends have
                    // the needed sign, the left end (vIntv.Min) is the one chosen.
                    m_rFunctionEvaluator.Evaluate(vIntv.Min, out dLeftFValue, out dFPrime, out bFound);
                    m_rFunctionEvaluator.Evaluate(vIntv.Max, out dRightFValue, out dFPrime, out bFound);

                    if (!m_bHaveLowerBracket)
                    {
                        m_bHaveLowerBracket = dLeftFValue < 0.0 || dRightFValue < 0.0;
                        m_dLowerBracketF = dLeftFValue < 0.0 ? dLeftFValue : dRightFValue < 0.0 ? dRightFValue : m_dLowerBracketF;
                        m_dLowerBracketT = dLeftFValue < 0.0 ? vIntv.Min : dRightFValue < 0.0 ? vIntv.Max : m_dLowerBracketT;
                    }

                    if (!m_bHaveUpperBracket)
                    {
                        m_bHaveUpperBracket = dLeftFValue > 0.0 || dRightFValue > 0.0;
                        m_dUpperBracketF = dLeftFValue > 0.0 ? dLeftFValue : dRightFValue > 0.0 ? dRightFValue : m_dUpperBracketF;
                        m_dUpperBracketT = dLeftFValue > 0.0 ? vIntv.Min : dRightFValue > 0.0 ? vIntv.Max : m_dUpperBracketT;
                    }

                }
                if (m_bHaveLowerBracket && m_bHaveUpperBracket)
                {
                    // probably dient converge, use the bracket to get an answer
                    SolveByBisection(20, m_dLowerBracketT, m_dUpperBracketT, m_dLowerBracketF, m_dUpperBracketF, out m_vCurr.m_dT, out m_vCurr.m_dFOfT);

                }

                // now else left, reevaluate the function at the value and see
                // where things are and if we are close enough to the
                // acceptable approximation.
                eResult = m_rFunctionEvaluator.Evaluate(m_vCurr.m_dT, out m_vCurr.m_dFOfT, out m_vCurr.m_dFPrimeOfT, out bFoundAnswer);

                // Uses the caller's accuracy argument; if no bracket pair existed, this judges the
                // last Newton point.
                rbFoundSolution = bFoundAnswer || Math.Abs(m_vCurr.m_dFOfT) < dAcceptableAccuracy;


                rdFoundT = m_vCurr.m_dT;
                m_dFoundAccuracy = m_vCurr.m_dFOfT;
                if (rbFoundSolution)
                {
                    m_eTerminationReason = IwTerminationReasonType.FoundAnswerClose;
                }


                return IwStatus.Success;

            } // end if bQuit
            else
            {
                // H'mm don't have a convergance, repor the best value, but the correct answer was not found
                // this is a threshhold example where will not reach the desired value, because the get clost an
                // then the values ocsulate up and down on either side of th etrue value
                //
                rdFoundT = m_vCurr.m_dT;
                // Only reached when the loop ran out of passes without quitting and |f| is above
                // the acceptable accuracy; rbFoundSolution is still false and the reason is still
                // UnableToConverge.
                m_dFoundAccuracy = m_vCurr.m_dFOfT;

                return IwStatus.Success;
            }

        }

        /// <summary>
        /// Expects f(dLowerT) &lt; 0 &lt; f(dUpperT): "lower" and "upper" name the sign of f, not
        /// the order of t. Each level halves the bracket, keeping the half with the sign change;
        /// when the levels run out, it returns the negative-side end, not the midpoint.
        /// </summary>
        public void SolveByBisection(int lMaxDivisionLevel, double dLowerT, double dUpperT, double dLowerFOfT, double dUpperFOfT, out double rdFoundT, out double rdFoundFOfT)
        {
            if (lMaxDivisionLevel == 0)
            {
                rdFoundT = dLowerT;
                rdFoundFOfT = dLowerFOfT;
                return;
            }

            double dMiddle = (dLowerT + dUpperT) / 2.0;

            double dTypicalSmallDistance = 1.0 * Math.Abs(dMiddle);

            // Stops when the midpoint can no longer be told apart from an end, relative to its own
            // size.
            if (Math.Abs(dMiddle - dUpperT) < 1e-20 * dTypicalSmallDistance ||
                 Math.Abs(dMiddle - dLowerT) < 1e-20 * dTypicalSmallDistance)
            {
                rdFoundT = dLowerT;
                rdFoundFOfT = dLowerFOfT;

                return;
            }
            // A failed evaluation only clears bFound; dMiddleFOfT is still used for the sign tests
            // below.
            IwStatus eResult = m_rFunctionEvaluator.Evaluate(dMiddle, out double dMiddleFOfT, out _, out bool bFound);
            if (eResult != IwStatus.Success)
            {
                bFound = false;
            }

            // did we hit an extreme value
            if (bFound || dMiddleFOfT == 0.0)
            {
                // An exact zero or an evaluator-declared answer ends the bisection at the
                // midpoint.
                rdFoundT = dMiddle;
                rdFoundFOfT = dMiddleFOfT;

                return;
            }

            // A midpoint worse than both ends ends the search at whichever end has the smaller
            // |f|; a tie goes to the upper end.
            if (Math.Abs(dMiddleFOfT) > Math.Abs(dLowerFOfT) && Math.Abs(dMiddleFOfT) > Math.Abs(dUpperFOfT))
            {
                // I am not sure about this step, but seems to work
                // I believe function is discontinous here, if this does
                // not work well, throw out the section added
                // goal here is to emliminate regions without a correct t, but since the
                // point found may have multiple intersections, this is not the correct thing to do
                // what we must do is find the first point where we have a change in sign, not
                // the first one with a zero function value
                // also maybe put a min or max of level on this otherwise it will keep cutting things out
                // instead stacking up
                if (Math.Abs(dLowerFOfT) < Math.Abs(dUpperFOfT))
                {
                    rdFoundT = dLowerT;
                    rdFoundFOfT = dLowerFOfT;

                    return;
                }
                else
                {
                    rdFoundT = dUpperT;
                    rdFoundFOfT = dUpperFOfT;
                    return;
                }
            }
            else if ((dMiddleFOfT > 0.0 && Math.Abs(dMiddleFOfT) > Math.Abs(dUpperFOfT)) ||
                      (dMiddleFOfT < 0.0 && Math.Abs(dMiddleFOfT) > Math.Abs(dLowerFOfT)))
            {
                // The midpoint has the same sign as one end but a larger magnitude, so that half
                // shows no progress toward zero; the better end is returned.
                if (Math.Abs(dLowerFOfT) < Math.Abs(dUpperFOfT))
                {
                    rdFoundT = dLowerT;
                    rdFoundFOfT = dLowerFOfT;

                    return;
                }
                else
                {
                    rdFoundT = dUpperT;
                    rdFoundFOfT = dUpperFOfT;
                    return;
                }
            }


            // Example: lower t = 0 with f = -1, upper t = 2 with f = 3, and midpoint t = 1 with f
            // = 0.5. Neither stop test fires, and since f > 0 the search recurses into [0, 1] with
            // (−1, 0.5).
            if (dMiddleFOfT > 0.0)
            {
                // recurse down upper part, zero on negative side
                SolveByBisection(lMaxDivisionLevel - 1, dLowerT, dMiddle, dLowerFOfT, dMiddleFOfT, out rdFoundT, out rdFoundFOfT);
                return;
            }
            else
            {
                // recurse down lower part, zero on positive side
                SolveByBisection(lMaxDivisionLevel - 1, dMiddle, dUpperT, dMiddleFOfT, dUpperFOfT, out rdFoundT, out rdFoundFOfT);
            }
        }

        /// <summary>
        /// Assigns d, e, f to a, b, c in order; SolveByBrent uses it to shift its (t, f, f′)
        /// triples.
        /// </summary>
        internal static void MOV3(out double a, out double b, out double c, double d, double e, double f)
        {
            a = d;
            b = e;
            c = f;
        }

        /// <summary>
        /// Refines a minimum of f bracketed by ax and cx, with bx as the interior start, using
        /// derivative-guided steps with bisection as a safeguard. For bMaximize, f and f′ are
        /// negated so the same minimizing code applies, and the returned rdFoundFOfT is that
        /// negated value. x is the best point, w the second best, v the previous w, and [a, b] the
        /// current bracket.
        /// </summary>
        public void SolveByBrent(
            double ax,
            double bx,
            double cx,
            double tol,
            bool bMaximize,
            out double rdFoundT,
            out double rdFoundFOfT)
        {
            // Set up front so the outputs hold 0.0 if the iteration budget runs out.
            rdFoundFOfT = 0.0;
            rdFoundT = 0.0;


            // Absolute floor for the tolerance, so tol1 stays positive at x = 0. Example: tol
            // 1e-10 at x = 2 gives tol1 = 2.01e-10.
            double EPS = 1.0e-12;
            double u1, u2;
            double d = 0.0;
            double u, fu, du;
            double e = 0.0;
            double tol1, tol2;

            double a = ax < cx ? ax : cx;
            double b = ax > cx ? ax : cx;
            double w = bx;
            double v = bx;
            double x = bx;
            double fw = 0.0;
            double fv = 0.0;
            double fx;
            double dw = 0.0;
            double dv = 0.0;
            double dx;
            bool bFoundAnswer;

            if (m_rFunctionEvaluator.Evaluate(x, out fx, out dx, out bFoundAnswer) != IwStatus.Success)
            {
                IwAssert.Fails();
            }

            // searching for a minimum, negate the function for a maximum
            if (bMaximize)
            {
                fx = -fx;
                dx = -dx;
            }

            for (int iter = 1; iter <= m_lMaximumItterations; iter++)
            {
                double xm = 0.5 * (a + b);
                tol1 = tol * Math.Abs(x) + EPS;
                tol2 = 2.0 * tol1;

                // Stops once the bracket has shrunk to about 2·tol2 around x.
                if (Math.Abs(x - xm) <= (tol2 - 0.5 * (b - a)))
                {
                    // found 
                    rdFoundT = x;
                    rdFoundFOfT = fx;
                    return;

                }
                if (Math.Abs(e) > tol1)
                {
                    double d1 = 2.0 * (b - a);
                    double d2 = d1;
                    if (dw != dx)
                    {
                        // Secant steps on the derivative: the point where the line through (w, dw)
                        // and (x, dx) reaches zero slope, and likewise for v.
                        d1 = (w - x) * dx / (dx - dw);
                    }
                    if (dv != dx)
                    {
                        d2 = (v - x) * dx / (dx - dv);
                    }

                    u1 = x + d1;
                    u2 = x + d2;

                    // A candidate is accepted only if it lies strictly inside (a, b) and moves
                    // downhill, opposite to the sign of dx.
                    bool ok1 = ((a - u1) * (u1 - b)) > 0.0 && (dx * d1 <= 0.0);
                    bool ok2 = ((a - u2) * (u2 - b)) > 0.0 && (dx * d2 <= 0.0);

                    double olde = e;
                    e = d;

                    if (ok1 || ok2)
                    {
                        if (ok1 && ok2)
                        {
                            d = (Math.Abs(d1) < Math.Abs(d2) ? d1 : d2);
                        }
                        else
                        {
                            d = (ok1 ? d1 : d2);
                        }

                        // A step longer than half the step taken two iterations back is replaced
                        // by bisection, so the steps keep shrinking.
                        if (Math.Abs(d) <= Math.Abs(0.5 * olde))
                        {
                            u = x + d;
                            if (((u - a) < tol2) || ((b - u) < tol2))
                            {
                                // A point within tol2 of a bracket end is replaced by
                                // IwMath.Sign(tol1, xm - x), a step formed from tol1 and the
                                // direction toward the midpoint.
                                d = IwMath.Sign(tol1, xm - x);
                            }
                        }
                        else
                        {
                            e = (dx >= 0.0 ? a - x : b - x);
                            d = 0.5 * e;
                        }
                    }
                    else
                    {
                        e = (dx >= 0.0 ? a - x : b - x);
                        d = 0.5 * e;
                    }

                }
                else
                {
                    // Bisection toward the downhill side: a positive slope sends the step toward
                    // a, otherwise toward b.
                    e = (dx >= 0.0 ? a - x : b - x);
                    d = 0.5 * e;
                }

                if (Math.Abs(d) >= tol1)
                {
                    u = x + d;
                    if (m_rFunctionEvaluator.Evaluate(u, out fu, out du, out bFoundAnswer) != IwStatus.Success)
                    {
                        IwAssert.Fails();
                    }
                    if (bMaximize)
                    {
                        fu = -fu;
                        du = -du;
                    }
                }
                else
                {
                    // Steps shorter than tol1 are raised to tol1; if even that point is worse, x
                    // is taken as the minimum to within the tolerance.
                    u = x + IwMath.Sign(tol1, d);
                    if (m_rFunctionEvaluator.Evaluate(u, out fu, out du, out bFoundAnswer) != IwStatus.Success)
                    {
                        IwAssert.Fails();
                    }
                    if (bMaximize)
                    {
                        fu = -fu;
                        du = -du;
                    }

                    if (fu > fx)
                    {
                        rdFoundT = x;
                        rdFoundFOfT = fx;
                        return;
                    }
                }
                // A point at least as good becomes x, and the old x becomes the bracket end on the
                // far side.
                if (fu <= fx)
                {
                    if (u >= x)
                    {
                        a = x;
                    }
                    else
                    {
                        b = x;
                    }
                    MOV3(out v, out fv, out dv, w, fw, dw);
                    MOV3(out w, out fw, out dw, x, fx, dx);
                    MOV3(out x, out fx, out dx, u, fu, du);
                }
                else
                {
                    // A worse point tightens the bracket on its side and replaces w or v only if
                    // it ranks as second or third best.
                    if (u < x)
                    {
                        a = u;
                    }
                    else
                    {
                        b = u;
                    }
                    if ((fu <= fw) || (w == x))
                    {
                        MOV3(out v, out fv, out dv, w, fw, dw);
                        MOV3(out w, out fw, out dw, u, fu, du);
                    }
                    else if ((fu < fv) || (v == x) || (v == w))
                    {
                        MOV3(out v, out fv, out dv, u, fu, du);
                    }
                }
            }

            // Reached only when m_lMaximumItterations passes end without meeting the tolerance.
            IwAssert.Fails();
        }

        public double GetFoundAccuracy()
        {
            // Valid after SolveIt; the bisection and Brent helpers do not update it.
            return m_dFoundAccuracy;
        }

        public IwTerminationReasonType GetTerminationReason()
        {
            // Reports UnableToConverge, OutOfBounds, FoundAnswerConverged or FoundAnswerClose as
            // set by the latest SolveIt.
            return m_eTerminationReason;
        }

        public int GetLowerBoundHits()
        {
            return m_lLowerBoundHits;
        }

        public int GetUpperBoundHits()
        {
            return m_lUpperBoundHits;
        }
    }

    /// <summary>
    /// The abstract Evaluate fills rF from crX; ComputeJacobian treats a true result as a reason to
    /// stop at once.
    /// </summary>
    public abstract class IwEvalNFunctionsObject
    {
        public abstract bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer);

        /// <summary>
        /// rF must already hold the responses at crX, because each column compares new responses
        /// against it. rF.Count serves as both the number of variables and the number of functions,
        /// so the Jacobian is square. Row j is response j and column i is variable i. Returns false
        /// after all columns are filled, or true as soon as any perturbed Evaluate returns true.
        /// </summary>
        public bool ComputeJacobian(List<double> crX, List<double> rF, RefMatrix rJacobian)
        {
            // crX → an in[/out] list of N current designn state variables.
            // rF →  an out list of N responses.
            // pOptJacobian -> an out/opt numfunctions X numvariables jacobian
            List<double> newF = new List<double>();
            int siz = rF.Count;
            newF.SetSize(siz);
            for (int i=0; i<siz; i++)
            {
                double old = crX[i];
                // A relative step with a 1e-5 floor. Example: x = 3 gives d = 4e-5.
                double d = 0.00001 * (1.0 + Math.Abs(old));
                if (Math.Abs(d) < 1.0000000000000002e-06)
                {
                    d = 1e-05;
                }
                crX[i] = old + d;
                if ( Evaluate(crX, newF, RefMatrix.Empty, out _))
                {
                    return true;
                }
                // Uses the step actually represented after rounding of old + d, rather than the
                // intended d.
                d = crX[i] - old;
                if ( Math.Abs(d) > 1e-10 )
                {
                    for (int j = 0; j < siz; j++)
                    {
                        rJacobian[j, i] = (newF[j] - rF[j]) / d;
                    }
                }

                // Backward difference with the same step. The entry with the larger magnitude is
                // kept. Example: for f = x² at x = 1, d = 2e-5 gives about 2.00002 forward and
                // 1.99998 backward, so 2.00002 is kept.
                crX[i] = old - d;
                if (Evaluate(crX, newF, RefMatrix.Empty, out _))
                {
                    return true;
                }
                d = crX[i] - old;
                if (Math.Abs(d) > 1e-10)
                {
                    for (int j = 0; j < siz; j++)
                    {
                        double temp = (newF[j] - rF[j]) / d;
                        if (Math.Abs(temp) > Math.Abs(rJacobian[j, i]))
                        {
                            rJacobian[j, i] = temp;
                        }
                    }
                }

                // Restores the variable before the next column is perturbed.
                crX[i] = old;
            }
            return false;
        }
    }
}
