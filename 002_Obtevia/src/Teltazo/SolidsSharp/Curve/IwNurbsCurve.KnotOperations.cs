using Teltazo.SolidsSharp.Core;
using Obtevia;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwNurbsCurve : IwObject
    {
        /// <summary>
        /// Compute the continuity of the curve at the specified parameter value.
        /// </summary>
        internal void ContinuityAtParameter(double param, out IwContinuityType continuity)
        {
            // A parameter that is not a knot lies inside a single polynomial piece, so the curve
            // is infinitely smooth there and nothing needs evaluating.
            if(FindKnotMult(param) == 0)
            {
                continuity = IwContinuityType.MathContinuityInfinity;
                return;
            }

            // Both buffers hold at least four entries so indices 0 to 3 are valid even for degree
            // 1 or 2 curves. Entries past the degree hold the higher derivatives up to the degree.
            Span<IwVector3d> rightEvalData = stackalloc IwVector3d[Math.Max(Degree + 1, 4)];
            Span<IwVector3d> leftEvalData = stackalloc IwVector3d[Math.Max(Degree + 1, 4)];

            // The true and false flags select the right-hand and left-hand limits at the knot.
            // Comparing the two sides is what detects a break in smoothness.
            Evaluate(param, Math.Max(Degree, 3), true, rightEvalData);
            Evaluate(param, Math.Max(Degree, 3), false, leftEvalData);

            // Points are different
            if (rightEvalData[0].DistanceBetween(in leftEvalData[0]) > 1e-10)
            {
                continuity = IwContinuityType.Discontinuous;
                return;
            }

            // first derivative is different
            if (rightEvalData[1].DistanceBetween(in leftEvalData[1]) > 1e-10)
            {
                // check for 0 vector, otherwise unitize
                if (!leftEvalData[1].IsZeroVector(1e-10) && !rightEvalData[1].IsZeroVector(1e-10))
                {
                    leftEvalData[1].Unitize();
                    rightEvalData[1].Unitize();
                }

                // tangents are not collinear
                if (leftEvalData[1].DistanceBetween(in rightEvalData[1]) > 1e-10)
                {
                    continuity = IwContinuityType.MathContinuity0;
                    return;
                }

                // compare the directions of the second derivatives
                if (!leftEvalData[2].IsZeroVector(1e-10) && !rightEvalData[2].IsZeroVector(1e-10))
                {
                    leftEvalData[2].Unitize();
                    rightEvalData[2].Unitize();
                }
                if (leftEvalData[2].DistanceBetween(in rightEvalData[2]) > 1e-10)
                {
                    continuity = IwContinuityType.GeometricContinuity1;
                    return;
                }

                continuity = IwContinuityType.GeometricContinuity1And2;
                return;
            }
            else
            {
                // check second derivative
                if (rightEvalData[2].DistanceBetween(in leftEvalData[2]) > 1e-10)
                {
                    // check for 0 vector, otherwise unitize
                    if (!leftEvalData[2].IsZeroVector(1e-10) && !rightEvalData[2].IsZeroVector(1e-10))
                    {
                        leftEvalData[2].Unitize();
                        rightEvalData[2].Unitize();
                    }

                    // curvature are not collinear
                    if (leftEvalData[2].DistanceBetween(in rightEvalData[2]) > 1e-10)
                    {
                        continuity = IwContinuityType.MathContinuity1;
                        return;
                    }

                    continuity = IwContinuityType.MathContinuity1AndGeometricContinuity2;
                    return;
                }

                // The third derivative is only checked after C2 is established. A mismatch here
                // still reports C1 and C2, since no higher level is defined below infinity.
                if (rightEvalData[3].DistanceBetween(in leftEvalData[3]) > 1e-10)
                {
                    continuity = IwContinuityType.MathContinuity1And2;
                    return;
                }

                // For degrees above 3, every remaining derivative up to the degree must also match
                // before the knot counts as infinitely smooth. Any mismatch stays at C1 and C2.
                for (int i = 4; i < leftEvalData.Length; i++)
                {
                    if (rightEvalData[i].DistanceBetween(in leftEvalData[i]) > 1e-10)
                    {
                        continuity = IwContinuityType.MathContinuity1And2;
                        return;
                    }
                }

                continuity = IwContinuityType.MathContinuityInfinity;
                return;
            }
        }

        /// <summary>
        /// Computes the curvature of the Nurbs curve at a given parameter.
        /// </summary>
        internal void ComputeCurvature(double param, out double curvature)
        {
            // Only the point, first and second derivatives are needed. The formula is |C' x C''| /
            // |C'|^3, for example C' = (1,0,0) and C'' = (0,0.5,0) give 0.5 / 1 = 0.5.
            IwVector3d[] vec = new IwVector3d[3];
            Evaluate(param, 2, true, vec);
            vec[1].CrossProduct(in vec[2], out IwVector3d val);

            // A zero-length first derivative makes the denominator zero, and double division then
            // yields infinity or NaN rather than throwing.
            curvature = val.Length() / Math.Pow(vec[1].Length(), 3);
        }

        /// <summary>
        /// Returns the interval of the Nurbs curve which contains a given parameter.
        /// <param name="param">Parameter for which the span is to be found </param>
        /// <returns> Span index of the knot </returns>
        /// </summary>
        internal int FindSpan(double param, bool fromLeft = true)
        {
            return m_basis.FindSpan(param, fromLeft);
        }

        /// <summary>
        /// Returns the interval of the Nurbs curve which contains a given parameter.
        /// <param name="param">Parameter for which the span is to be found </param>
        /// <param name="interval">Interval which contains the specified parameter</param>
        /// <returns> Span index of the knot </returns>
        /// </summary>
        internal int FindSpanAndInterval(double param, out IwExtent1d interval, bool fromLeft = true)
        {
            return m_basis.FindSpanAndInterval(param, out interval, fromLeft);
        }

        /// <summary>
        /// Returns an index of the knot interval which contains a given parameter and the lenght of the interval is non-zero.
        /// <param name="param">Parameter for which the span is to be found </param>
        /// <returns> Span index of the knot </returns>
        /// </summary>
        internal int FindDistinctSpan(double param)
        {
            return m_basis.FindDistinctSpan(param);
        }

        /// <summary>
        /// Finds multiplicity of a given knot in the Nurbs basis.
        /// <param name="param">Knot whose multiplicity is to be determined </param>
        /// <returns> Multiplicity of the knot </returns>
        /// </summary>
        internal int FindKnotMult(double param)
        {
            return m_basis.FindKnotMult(param);
        }

        /// <summary>
        /// Finds multiplicity of a given knot in the Nurbs basis with a tolerance.
        /// <param name="param">Knot whose multiplicity is to be determined </param>
        /// <param name="rExistKnot">The existing knot closest to param</param>
        /// <returns> Multiplicity of the knot </returns>
        /// </summary>
        internal int FindKnotMultWithTol(double param, double dTolerance, out double rExistKnot)
        {
            return m_basis.FindKnotMultWithTolerance(param, dTolerance, out rExistKnot);
        }

        /// <summary>
        /// Given an index, outputs its corresponding value in the knot vector.
        /// <param name="n">Index whose value is to be determined</param>
        /// <param name="knotIndex">kth-1 distinct knot</param>
        /// </summary>
        internal void FindNthDistinctKnot(int n, out int knotIndex)
        {
            m_basis.FindNthDistinctKnot(n, out knotIndex);
        }

        /// <summary>
        /// Given a parameter, finds the closest parameter which lies between 
        /// start and end params of the curve.
        /// </summary>
        /// <param name="param">Input parameter</param>
        /// <returns>Parameter that conforms to the start and end params</returns>
        internal double FindBetterParam(double param)
        {
            return m_basis.FindBetterParam(param);

        }

        /// <summary>
        /// Computes the continuity at all knots.
        /// <param name="minContinuity">Minimum level of continuity found amongst all knots</param>
        /// <param name="continuitiesAtKnots">Continuities at all the knots </param>
        /// </summary>
        internal void CalculateContinuities(out IwContinuityType minContinuity, out List<IwContinuityType> continuitiesAtKnots)
        {
            continuitiesAtKnots = new List<IwContinuityType>();
            minContinuity = IwContinuityType.MathContinuityInfinity;

            // Only interior knot entries are visited. The first and last Degree + 1 entries are
            // the clamped ends, where continuity between pieces does not apply.
            for (int i = Degree + 1; i < NumberKnots - Degree - 1; i++)
            {
                // A repeated interior knot is evaluated once per occurrence, so the list has one
                // entry per interior knot entry, not per distinct value.
                ContinuityAtParameter(KnotVector[i], out IwContinuityType cont);
                continuitiesAtKnots.Add(cont);

                // This relies on the enum ordering weaker continuities below stronger ones.
                // Reordering IwContinuityType would change which value is reported as the minimum.
                if (cont < minContinuity)
                {
                    minContinuity = cont;
                }
            }
        }

        internal bool IsPeriodicSegment(IwExtent1d interval)
        {
            using(var checkout = ObjectPool.CheckoutList<IwVector4d>(NumberControlPoints, out var hctrlPts))
            {
                MakeCopyOfHControlPoints(hctrlPts);
                return CheckPeriodic(hctrlPts, Degree);
            }
        }


        ///<summary>
        /// Calculates the approximate error incurred in removal of a knot.
        /// <param name="knot">Knot which is to be removed</param>
        /// <param name="errorBound">The approximate error resulting from knot removal</param>
        /// </summary>
        internal void GetErrorBoundForKnotRemoval(double knot, out double errorBound)
        {
            // The span index points at the last occurrence of the knot. Subtracting the
            // multiplicity gives the last control point affected by removing one occurrence.
            int knotIndex = FindSpan(knot);
            int currentKnotMult = FindKnotMult(knot);

            int order = Degree + 1;
            int lastK = knotIndex - currentKnotMult;
            int firstQ = knotIndex - Degree;

            int offset = firstQ - 1;
            // For example, with degree 3, a knot at span index 6 and multiplicity 1: lastK = 5,
            // firstQ = 3, offset = 2, and five vectors hold P2 and P6 as fixed ends with three
            // solved points between them.
            int numberOfVectors = lastK - offset + 2;

            IwVector4d[] tempControlPoints = new IwVector4d[numberOfVectors];
            // The two end slots are control points unaffected by the removal. The solve below
            // walks inward from both ends using them as anchors.
            tempControlPoints[0] = GetHomCtrlPt(offset);
            tempControlPoints[lastK - offset + 1] = GetHomCtrlPt(lastK + 1);

            int firstIndexInd = firstQ, lastIndInd = lastK;
            int counter = 1, lastIndex = lastK - offset;
            double alfa, beta;


            // The new points are computed from the left and right simultaneously until the two
            // fronts meet or cross. The mismatch where they meet is the removal error.
            while (lastIndInd - firstIndexInd > 0)
            {
                alfa = (knot - KnotVector[firstIndexInd]) / (KnotVector[firstIndexInd + order] - KnotVector[firstIndexInd]);
                beta = (knot - KnotVector[lastIndInd]) / (KnotVector[lastIndInd + order] - KnotVector[lastIndInd]);

                // alfa is zero only when the knot equals KnotVector[firstIndexInd], which the
                // index choice above keeps from happening for an interior knot of multiplicity
                // below the degree.
                tempControlPoints[counter] = (GetHomCtrlPt(firstIndexInd) - (1.0 - alfa) * tempControlPoints[counter - 1]) / alfa;
                tempControlPoints[lastIndex] = (GetHomCtrlPt(lastIndInd) - beta * tempControlPoints[lastIndex + 1]) / (1.0 - beta);

                firstIndexInd++;
                counter++;
                lastIndInd--;
                lastIndex--;
            }

            // The fronts crossed, so the error is the gap between the last left-solved and last
            // right-solved points.
            if (lastIndInd - firstIndexInd < 0) // no points remain.can cross over each other.
            {
                errorBound = tempControlPoints[counter - 1].DistanceBetween(tempControlPoints[lastIndex + 1]);
            }
            else // we have size of 1.
            {
                // One original point remains unsolved. The error is its distance from the blend of
                // its two solved neighbours, using the same alfa weighting.
                IwVector4d holder;
                alfa = (knot - KnotVector[firstIndexInd]) / (KnotVector[firstIndexInd + order] - KnotVector[firstIndexInd]);
                holder = alfa * tempControlPoints[counter + 1] + (1.0 - alfa) * tempControlPoints[counter - 1];
                errorBound = GetHomCtrlPt(firstIndexInd).DistanceBetween(holder);
            }
        }

        ///<summary>
        /// Inserts knots till all the interior knots in the knot vector are Bezier knots.
        /// </summary>
        internal void InsertBezierKnots()
        {
            using (var knotsList = ObjectPool.CheckoutList<double>(NumberKnots, out var insertKnots))
            {
                using (var allKnots = ObjectPool.CheckoutList<double>(NumberKnots, out var knots))
                {
                    using (var knotMult = ObjectPool.CheckoutList<int>(NumberKnots, out var knotMultiplicities))
                    {
                        int degree = m_basis.m_degree;

                        GetKnots(knots, knotMultiplicities);

                        // Index 0 is the start of the domain and is skipped. The end knot already
                        // has multiplicity above the degree, so needToInsert is negative there and
                        // the loop adds nothing.
                        for (int i = 1; i < knots.Count; i++)
                        {
                            double currKot = knots[i];
                            int multiplicity = knotMultiplicities[i];

                            // Raising every interior knot to multiplicity equal to the degree
                            // splits the curve into Bezier pieces. For example, degree 3 with a
                            // simple knot inserts it twice more.
                            int needToInsert = degree - multiplicity;

                            while (needToInsert > 0)
                            {
                                insertKnots.Add(currKot);
                                needToInsert--;
                            }
                        }

                        // All knots are inserted in one call so the control points are rebuilt
                        // once instead of per knot.
                        InsertKnots(insertKnots);
                    }
                }
            }
        }

        /// <summary>
        /// Insert a new knot into Nurbs basis and compute new Nurbs control points.
        /// </summary>
        /// <param name="param">Knot to be inserted</param>
        /// <param name="numInsertionsMultiplicity">Number of times the knot is to be inserted</param>
        internal void InsertKnot(double param, int numInsertionsMultiplicity)
        {
            using (var checkout = ObjectPool.CheckoutList<IwVector4d>(NumberControlPoints, out var workingControlPts))
            {
                MakeCopyOfHControlPoints(workingControlPts);
                m_basis.InsertKnot(param, numInsertionsMultiplicity, workingControlPts);
                SetUsingHControlPoints(workingControlPts);
            }
        }

        internal void InsertKnots(List<double> insertKnots)
        {
            if (insertKnots == null || insertKnots.Count == 0)
                return;

            // Each inserted knot adds exactly one control point, so the working list is sized for
            // the final count to avoid regrowth.
            using (var checkout = ObjectPool.CheckoutList<IwVector4d>(NumberControlPoints + insertKnots.Count, out var workingControlPts))
            {
                MakeCopyOfHControlPoints(workingControlPts);
                m_basis.InsertKnots(insertKnots, workingControlPts);
                SetUsingHControlPoints(workingControlPts);
            }
        }

        /// <summary>
        /// Removes a given number of occurences of given knot.
        /// If a tolerance is given, knots are removed till the maximum occurence of the knot or the tolerance is reached.
        /// <param name="dApproximationTol">Tolerance upto which individual knots are to be removed</param>
        /// <param name="dKnot">Knot to be removed</param>
        /// <param name="iNumKnotsRemoval">Maximum number of occurences of knot to be removed</param>
        /// </summary>
        internal int RemoveOneKnot(double dKnot, int iNumKnotsRemoval, double dApproximationTol = -1.0)
        {
            using (var workingControlPts = ObjectPool.CheckoutList<IwVector4d>(NumberControlPoints, out var r))
            {
                MakeCopyOfHControlPoints(r);

                // for periodic curve find the knot which is closest to the middle of the knot vector, which is similar to the STEP output
                if (IsPeriodic)
                {
                    dKnot = FindBetterParam(dKnot);
                }

                int lnKnots = NumberKnots;
                int p = Degree;

                int a;
                int order = p + 1;

                int actualKnotIndex = FindSpan(dKnot);
                int actualKnotMult = FindKnotMult(dKnot);
                // A parameter that is not a knot has nothing to remove, and the knot vector and
                // control points stay untouched.
                if (actualKnotMult == 0)
                {
                    return 0;
                }

                // firstK is the index where the surviving control points start being compacted
                // after the removed ones are dropped.
                int firstK = (2 * actualKnotIndex - actualKnotMult - p) / 2;
                int lastK = actualKnotIndex - actualKnotMult;
                int firstQ = actualKnotIndex - p;

                using (var tempCheckout = ObjectPool.CheckoutList<IwVector4d>(NumberKnots, out var temppoints))
                {
                    ArrayListUtils.SetSize(temppoints, NumberKnots);

                    // Each pass removes one more occurrence. The affected window grows by one
                    // point on each side per pass, through firstQ-- and lastK++ at the end.
                    for (a = 0; a < iNumKnotsRemoval; a++)
                    {
                        int i;
                        int first = firstQ - 1, last = lastK + 1;
                        int off = first;


                        // When the window reaches below the first control point there is no fixed
                        // left anchor. Such a pass is skipped without changing any point, but
                        // still counts as a removal.
                        if (first >= 0)
                        {
                            temppoints[0] = r[first];
                            temppoints[last - first] = r[last];


                            int i1 = firstQ;
                            int i2 = lastK;
                            i = 1;
                            int j = lastK - first;

                            // The stopping gap grows with a, because every earlier removal leaves
                            // one fewer point between the two fronts.
                            while (i2 - i1 > a)
                            {
                                double alfa = (dKnot - KnotVector[i1]) / (KnotVector[i1 + order + a] - KnotVector[i1]);
                                double beta = (dKnot - KnotVector[i2 - a]) / (KnotVector[i2 + order] - KnotVector[i2 - a]);
                                temppoints[i] = (r[i1] - (1.0 - alfa) * temppoints[i - 1]) / alfa;
                                temppoints[j] = (r[i2] - beta * temppoints[j + 1]) / (1.0 - beta);
                                i1++;
                                i++;
                                i2--;
                                j--;
                            }

                            int curveIsClose = 0;
                            // A negative tolerance means no check at all. curveIsClose then stays
                            // 0 but is ignored further down.
                            if (i2 - i1 < a)
                            {
                                if (dApproximationTol >= 0.0)
                                {
                                    double val = IwNurbsMath.Distance4d(temppoints[i - 1], temppoints[j + 1]);
                                    if (val <= dApproximationTol)
                                    {
                                        curveIsClose = 1;
                                    }
                                }
                            }
                            else
                            {
                                double alfa = (dKnot - KnotVector[i1]) / (KnotVector[i1 + order + a] - KnotVector[i1]);

                                if (dApproximationTol >= 0.0)
                                {
                                    double computed = IwNurbsMath.Distance4d(r[i1], alfa * temppoints[i + a + 1] + (1.0 - alfa) * temppoints[i - 1]);
                                    if (computed <= dApproximationTol)
                                    {
                                        curveIsClose = 1;
                                    }
                                }
                            }

                            // Points are written back only after the tolerance test passes. A
                            // failed test breaks out before r is touched, so r keeps only the
                            // removals that succeeded.
                            if (dApproximationTol >= 0.0)
                            {
                                //Check the closeness of the point only if we're checking tolerance
                                if (curveIsClose != 0)
                                {
                                    i1 = firstQ;
                                    i2 = lastK;

                                    while (i2 - i1 > a)
                                    {
                                        r[i1] = temppoints[i1 - off];
                                        r[i2] = temppoints[i2 - off];
                                        i1++;
                                        i2--;
                                    }
                                }
                                else
                                {
                                    // Stopping at the first failed removal leaves a equal to the
                                    // count of successful ones, which becomes numRemoved.
                                    break;
                                }
                            }
                            else //There is no tolerance, just get the results without checking tolerance
                            {
                                i1 = firstQ;
                                i2 = lastK;

                                while (i2 - i1 > a)
                                {
                                    r[i1] = temppoints[i1 - off];
                                    r[i2] = temppoints[i2 - off];
                                    i1++;
                                    i2--;
                                }

                            }

                            firstQ--;
                            lastK++;
                        }
                    }

                    int numRemoved = a;

                    // Returning early keeps the curve unchanged when nothing was removed.
                    if (numRemoved == 0)
                    {
                        return numRemoved;
                    }

                    var newKnotvector = ArrayListUtils.CreateListWithSize(lnKnots - numRemoved, 0.0);


                    // The prefix copy is longer than needed and its tail is then overwritten by
                    // the shifted suffix that starts just after the knot's last occurrence.
                    for (a = 0; a < lnKnots - numRemoved; a++)
                    {
                        newKnotvector[a] = KnotVector[a];

                    }

                    for (a = actualKnotIndex + 1; a < lnKnots; a++)
                    {
                        newKnotvector[a - numRemoved] = KnotVector[a];
                    }

                    KnotVector.Clear();
                    KnotVector.AddRange(newKnotvector);

                    int insertIndex = firstK, skipIndex = insertIndex;

                    // The dropped control points sit alternately on the right and left of firstK,
                    // so the kept left part shrinks on even steps and the right part starts later
                    // on odd steps.
                    for (a = 1; a < numRemoved; a++)
                    {
                        if (a % 2 == 1)
                        {
                            skipIndex++;
                        }
                        else
                        {
                            insertIndex--;
                        }
                    }


                    // The control point count follows from the shortened knot vector: knots minus
                    // degree minus one.
                    using (var newPoints = ObjectPool.CheckoutList<IwVector4d>(NumberKnots - Degree - 1, out var comp))
                    {
                        ArrayListUtils.SetSize(comp, NumberKnots - Degree - 1);
                        for (a = 0; a < NumberKnots - Degree - numRemoved; a++)
                        {
                            comp[a] = r[a];
                        }

                        // Control points after skipIndex are moved down to close the gap left by
                        // the removed ones.
                        for (a = skipIndex + 1; a < r.Count; a++)
                        {
                            comp[insertIndex] = (r[a]);
                            insertIndex++;
                        }

                        SetUsingHControlPoints(comp);

                        return numRemoved;
                    }
                }
            }
        }

        /// <summary>
        /// Removes a given knot if permissible according the specified tolerance.
        /// If the knot has multiple occurences, this function can be called successively to remove all occurences.
        /// <param name="knot">Knot to be removed</param>
        /// <param name="tol">Tolerance within which the knot shouldn't move</param>
        /// </summary>
        internal void RemoveOneKnot(double knot, double tol)
        {
            // A single removal with a tolerance either removes one occurrence or leaves the curve
            // unchanged.
            RemoveOneKnot(knot, 1, tol);
        }

        /// <summary>
        /// Removes all occurences of a given knot.
        /// <param name="knot">Knot to be removed</param>
        /// <param name="numTimes">Number of occurences of knot to be removed (can be more than the existing number, but shouldn't be less)</param>
        /// </summary>
        internal void RemoveKnot(double knot, int numTimes)
        {
            using (var workingControlPts = ObjectPool.CheckoutList<IwVector4d>(NumberControlPoints, out var r))
            {
                MakeCopyOfHControlPoints(r);

                int p = Degree;

                int r2;
                int order = p + 1;
                int kIndex = m_basis.FindSpan(knot);
                int currTimes = m_basis.FindKnotMult(knot);
                if (numTimes > currTimes)
                {
                    numTimes = currTimes;
                }
                // fOff has the same role as firstK in RemoveOneKnot. It marks where the control
                // points left of the removed ones end.
                int fOff = (2 * kIndex - currTimes - p) / 2;
                int last = kIndex - currTimes;
                int first = kIndex - p;

                using (var tempCheckout = ObjectPool.CheckoutList<IwVector4d>(NumberKnots, out var temppoints))
                {
                    ArrayListUtils.SetSize(temppoints, NumberKnots);

                    for (r2 = 0; r2 < numTimes; r2++)
                    {
                        // compute the new control points

                        int off = first - 1;
                        temppoints[0] = r[off];
                        temppoints[last - off + 1] = r[last + 1];

                        int i0 = first, i2 = last;
                        int i1 = 1;
                        int j = last - off;

                        double alfa;
                        // The same two-sided solve as RemoveOneKnot, with results written back
                        // unconditionally.
                        while (i2 - i0 > r2)
                        {
                            alfa = (knot - KnotVector[i0]) / (KnotVector[i0 + order + r2] - KnotVector[i0]);
                            double beta = (knot - KnotVector[i2 - r2]) / (KnotVector[i2 + order] - KnotVector[i2 - r2]);

                            temppoints[i1] = (r[i0] - (1.0 - alfa) * temppoints[i1 - 1]) / alfa;
                            temppoints[j] = (r[i2] - beta * temppoints[j + 1]) / (1.0 - beta);

                            i0++;
                            i1++;
                            i2--;
                            j--;
                        }

                        i0 = first;
                        i2 = last;
                        for (; i2 - i0 > r2; i0++, i2--)
                        {
                            r[i0] = temppoints[i0 - off];
                            r[i2] = temppoints[i2 - off];
                        }

                        first--;
                        last++;
                    }

                    // shift the knot vector left to eliminate the extra knot.

                    var list = ObjectPool.CheckoutList<double>(NumberKnots - r2, out var tempKnotVec);
                    ArrayListUtils.SetSize(tempKnotVec, NumberKnots - r2);

                    // The knot vector loses r2 entries. Everything after the knot's last
                    // occurrence slides left by r2.
                    for (int i0 = 0; i0 < NumberKnots - r2; i0++)
                    {
                        tempKnotVec[i0] = KnotVector[i0];
                    }

                    for (int i1 = kIndex + 1; i1 < NumberKnots; i1++)
                    {
                        tempKnotVec[i1 - r2] = KnotVector[i1];
                    }

                    KnotVector.Clear();
                    KnotVector.AddRange(tempKnotVec);

                    int insertIndex = fOff, skipIndex = insertIndex;

                    // This uses the same alternating right-left pattern as RemoveOneKnot to find
                    // which control points to drop.
                    for (int k = 1; k < r2; k++)
                    {
                        if (k % 2 == 1)
                        {
                            skipIndex++;
                        }
                        else
                        {
                            insertIndex--;
                        }
                    }

                    list.Dispose();

                    var listInside = ObjectPool.CheckoutList<IwVector4d>(NumberKnots - Degree - 1, out var controlPoints);
                    ArrayListUtils.SetSize(controlPoints, NumberKnots - Degree - 1);

                    for (int k = 0; k < NumberKnots - Degree - r2; k++)
                    {
                        controlPoints[k] = r[k];
                    }

                    // ControlPoints is read here before SetUsingHControlPoints, so it still has
                    // the count from before removal, matching r.
                    for (int k = skipIndex + 1; k < ControlPoints.Count; k++)
                    {
                        controlPoints[insertIndex] = r[k];
                        insertIndex++;
                    }

                    SetUsingHControlPoints(controlPoints);
                    listInside.Dispose();
                }
            }
        }

        /// <summary>
        /// Removes all possible knots from Nurbs basis considering a given tolerance.
        /// <param name="tol">Tolerance within which the knot shouldn't move</param>
        /// <returns> Number of knots removed </returns>
        /// </summary>
        internal int RemoveExtraKnots(double tol)
        {
            using (var checkout = ObjectPool.CheckoutList<IwVector4d>(NumberControlPoints, out var workingControlPts))
            {
                MakeCopyOfHControlPoints(workingControlPts);

                int removals = RemoveExtraKnots(KnotVector, workingControlPts, tol);

                SetUsingHControlPoints(workingControlPts);

                return removals;
            }
        }

        /// <summary>
        /// Removes all possible traces of given knots that lie within a given tolerance.
        /// <param name="knots">List of knots</param>
        /// <param name="controlPoints">Mutable list of control points that will be updated with the removals</param>
        /// <param name="tol">tolerance within which nurbs ine shoudln't deviate</param>
        /// </summary>
        internal static int RemoveExtraKnots(List<double> knots, List<IwVector4d> controlPoints, double tol)
        {
            // The degree is inferred from the sizes: knots = control points + degree + 1. For
            // example, 8 knots and 4 control points give degree 3.
            int p = knots.Count - controlPoints.Count - 1;
            int num = controlPoints.Count - 1;
            int size = knots.Count - 1;

            var controlPointsList = controlPoints;

            int rbd = p + 1;
            int fout = size - rbd;
            // With fewer than two order-length runs there are no interior knots to remove, and
            // both lists stay untouched.
            if (fout < rbd)
            {
                return 0;
            }

            // u is the last interior knot. The sweep stops after processing it.
            double u = knots[fout];

            // create a knots vector mutable list
            using (var mutableKnots = ObjectPool.CheckoutList<double>(knots.Count, out var tempKnots))
            {
                // The knots are worked on in a copy because they are compacted during the sweep.
                // The caller's list is resized and written only at the end.
                tempKnots.AddRange(knots);

                int nOldP = 0;
                double uCur = tempKnots[rbd];
                int iRight = rbd;
                // This advances past repeated values, so iRight is the last index of the current
                // distinct interior knot. It relies on an end knot differing from uCur to stop.
                for (; uCur == tempKnots[iRight + 1];)
                {
                    iRight++;
                }

                // nOldKo starts as the multiplicity of the current knot, which bounds how many
                // occurrences can be removed.
                int nOldKo = iRight - p;
                int nOldKo2 = (2 * iRight - nOldKo - p) / 2;
                int fOff = iRight - nOldKo;
                int nOldKo1 = nOldKo;
                int iLeft = iRight;
                double alfa, beta;
                int lCount = iRight + 1;

                using (var tempcontrolpoints = ObjectPool.CheckoutList<IwVector4d>(num + 1, out var temppoints))
                {
                    ArrayListUtils.SetSize(temppoints, num + 1);

                    while (true)
                    {
                        int t = 0;
                        int insertIndex;

                        // t counts occurrences removed of the current knot. The loop stops at the
                        // first one whose removal would move the curve more than tol.
                        for (; t < nOldKo; t++)
                        {
                            int off = nOldKo1 - 1;
                            temppoints[0] = controlPointsList[off];
                            temppoints[fOff + 1 - off] = controlPointsList[fOff + 1];
                            int i2 = nOldKo1, j = fOff;
                            int p1 = nOldKo1 - off;
                            int p2 = fOff - off;
                            int flagLeft = 0, flagRight = 0;

                            while (j - i2 > t)
                            {
                                // nOldP shifts knot indices to account for knots already removed
                                // earlier in the sweep, since tempKnots is compacted behind the
                                // read position.
                                alfa = (uCur - tempKnots[i2]) / (tempKnots[i2 + rbd + nOldP + t] - tempKnots[i2]);
                                beta = (uCur - tempKnots[j - t]) / (tempKnots[j + rbd + nOldP] - tempKnots[j - t]);

                                temppoints[p1] = (controlPointsList[i2] - (1.0 - alfa) * temppoints[p1 - 1]) / alfa;
                                temppoints[p2] = (controlPointsList[j] - beta * temppoints[p2 + 1]) / (1.0 - beta);

                                i2++;
                                p1++;
                                j--;
                                p2--;
                            }
                            if (j - i2 < t)
                            {
                                if (IwNurbsMath.Distance4d(temppoints[p1 - 1], temppoints[p2 + 1]) <= tol)
                                {
                                    flagLeft = 1;
                                }
                            }
                            else
                            {
                                alfa = (uCur - tempKnots[i2]) / (tempKnots[i2 + rbd + nOldP + t] - tempKnots[i2]);
                                if (IwNurbsMath.Distance4d(controlPointsList[i2], alfa * temppoints[t + p1 + 1] + (1.0 - alfa) * temppoints[p1 - 1]) <= tol)
                                {
                                    flagRight = 1;
                                }
                            }

                            // Failing both tests leaves the control points as they are, so earlier
                            // successful removals of this knot stay in place.
                            if (flagLeft == 0 && flagRight == 0)
                            {
                                break;
                            }
                            else
                            {
                                i2 = nOldKo1;
                                j = fOff;
                                while (j - i2 > t)
                                {
                                    controlPointsList[i2] = temppoints[i2 - off];
                                    controlPointsList[j] = temppoints[j - off];

                                    i2++;
                                    j--;
                                }

                                nOldKo1--;
                                fOff++;
                            }
                        }

                        // Points between the removed region and iLeft are moved down to close the
                        // gap, using the same alternating pattern as the single-knot removal.
                        if (t > 0)
                        {
                            insertIndex = nOldKo2;
                            int i = insertIndex;
                            for (int k = 1; k < t; k++)
                            {
                                if (k % 2 == 1)
                                {
                                    i++;
                                }
                                else
                                {
                                    insertIndex--;
                                }
                            }

                            for (int k = i + 1; k <= iLeft; k++)
                            {
                                controlPointsList[insertIndex] = controlPointsList[k];
                                insertIndex++;
                            }
                        }
                        else
                        {
                            //Knot not removed. So the same index as before will be used         
                            //to store the control points.
                            insertIndex = iLeft + 1;
                        }

                        // Reaching the last interior knot ends the sweep. The removals for it
                        // still add to the running total in nOldP.
                        if (uCur == u)
                        {
                            nOldP += t;
                            break;
                        }
                        else
                        {
                            //Shift the control points aside if knots were removed
                            //  else do nothing.
                            int prevKnotRemoved = iRight - t + 1;


                            int i = iRight + nOldP + 1;


                            uCur = tempKnots[i];


                            // The next distinct knot is copied down over the slots freed by
                            // removals. This keeps tempKnots contiguous while it is still being
                            // read further ahead.
                            while (uCur == tempKnots[i])
                            {
                                tempKnots[prevKnotRemoved] = tempKnots[i];
                                prevKnotRemoved++;
                                i++;
                            }

                            nOldKo = prevKnotRemoved - 1 - iRight + t;
                            iRight = prevKnotRemoved - 1;

                            nOldP += t;

                            int i2 = 0;

                            // The control points belonging to the next knot are appended after the
                            // compacted ones so that the indices stay aligned with the compacted
                            // knots.
                            for (; i2 < nOldKo; i2++)
                            {
                                controlPointsList[insertIndex] = controlPointsList[lCount];
                                insertIndex++;
                                lCount++;
                            }

                            iLeft = insertIndex - 1;

                            //calculate new values for temp variables
                            nOldKo2 = (2 * iRight - p - nOldKo) / 2;
                            fOff = iRight - nOldKo;
                            nOldKo1 = iRight - p;
                        }
                    }

                    //Now shift the knots
                    int key = fout + 1, key1 = key - nOldP;
                    // The last order-many end knots are moved down by the total number of
                    // removals.
                    for (int k = 1; k <= rbd; k++)
                    {
                        tempKnots[key1++] = tempKnots[key++];
                    }

                    // The caller's lists are overwritten in place, so both the knots and
                    // controlPoints arguments come back shortened by the returned count.
                    ArrayListUtils.SetSize(knots, size - nOldP + 1);
                    for (int i = 0; i < size - nOldP + 1; i++)
                    {
                        knots[i] = tempKnots[i];
                    }


                    //Now go for control points.
                    using (var points = ObjectPool.CheckoutList<IwVector4d>(num - nOldP + 1, out var tempPoints))
                    {
                        ArrayListUtils.SetSize(tempPoints, num - nOldP + 1);
                        for (int i = 0; i <= num - nOldP; i++)
                        {
                            tempPoints[i] = controlPointsList[i];
                        }
                        controlPoints.Clear();
                        controlPoints.AddRange(tempPoints);

                        return nOldP;
                    }
                }
            }
        }

        ///<summary>
        /// Snaps knots that lie within a tolerance of their predecessor to the same value.
        ///</summary>
        internal void FixUpKnotVector(double tol)
        {
            // Only the knots inside the domain and its end values are touched. Because the snapped
            // value is carried forward, a chain of close knots collapses onto the first one even
            // when the outer ends are more than tol apart.
            for (int i = Degree; i < NumberKnots - Degree - 1; i++)
            {
                if (Math.Abs(KnotVector[i] - KnotVector[i + 1]) < tol)
                {
                    if (KnotVector[i] != KnotVector[i + 1])
                    {
                        KnotVector[i + 1] = KnotVector[i];
                    }
                }
            }
        }

        /// <summary>
        /// Gets distinct values from knot vector and their associated multiplicities.
        /// </summary>
        /// <param name="rKnots">A list of distinct knots associated with knot vector</param>
        /// <param name="pKnotMultiplicities">A list of mutliplicities associated with distinct knots</param>
        internal void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
        {
            m_basis.GetKnots(rKnots, pKnotMultiplicities);
        }

        internal void GetKnots(List<double> rKnots)
        {
            m_basis.GetKnots(rKnots);
        }

        internal void GetFullKnots(List<double> rKnots)
        {
            m_basis.GetFullKnots(rKnots);
        }

        private void GetDistinctKnots(List<double> distinctKnots)
        {
            distinctKnots.Clear();
            // The list always starts with the domain start and ends with the domain end, with each
            // interior value once.
            distinctKnots.Add(KnotVector[Degree]);

            for (int i = Degree + 1; i < NumberKnots - Degree - 1; i++)
            {
                int mult = FindKnotMult(KnotVector[i]);
                distinctKnots.Add(KnotVector[i]);
                // Skipping by the multiplicity avoids adding a repeated knot more than once.
                if (mult > 1)
                {
                    //If this knot has multiple occurances, the next i index will be equal
                    //to this index + multiplicity.
                    i = i + mult - 1;
                }
            }

            distinctKnots.Add(KnotVector[NumberKnots - Degree - 1]);
        }

        /// <summary>
        /// Inserts knots to smoothen differences between existing knot spans
        /// <param name="delta">Acceptable range in knot spacing</param>
        /// </summary>
        internal void DampenKnotSpacing(double delta)
        {
            List<double> distinctKnots = new List<double>();
            // Insertions change the spans, so the pass repeats until a full pass inserts nothing.
            for (int moreLoopsNeeded = 1; moreLoopsNeeded > 0;)
            {
                GetDistinctKnots(distinctKnots);

                moreLoopsNeeded = 0;
                for (int i = 0; i < distinctKnots.Count - 2; i++)
                {
                    // The ratio of a span to its right neighbour, divided by delta, gives the
                    // number of extra knots. For example, spans of 4 and 1 with delta 2 give
                    // floor(2) = 2 knots, at thirds of the longer span.
                    int counter = (int)Math.Floor((distinctKnots[i + 1] - distinctKnots[i]) / (distinctKnots[i + 2] - distinctKnots[i + 1]) / delta);
                    if (counter > 0)
                    {
                        double addVal = (distinctKnots[i + 1] - distinctKnots[i]) / (counter + 1);

                        var newKnots = new List<double>(counter);
                        for (int j = 0; j < counter; j++)
                        {
                            newKnots.Add(distinctKnots[i] + addVal * (j + 1));
                        }

                        // insert the knots
                        InsertKnots(newKnots);
                        // distinctKnots is not refreshed within a pass. Later spans in the same
                        // pass use the old values, and the next pass picks up the new knots.
                        moreLoopsNeeded += counter;
                    }
                }
            }

            if (distinctKnots.Count < 3)
            {
                return;
            }

            // The last span has no right neighbour, so it is compared against its left neighbour
            // instead. This needs at least three distinct knots.
            int extra = (int)Math.Floor((distinctKnots[distinctKnots.Count - 1] - distinctKnots[distinctKnots.Count - 2]) / (distinctKnots[distinctKnots.Count - 2] - distinctKnots[distinctKnots.Count - 3]) / delta);

            if (extra > 0)
            {
                double addVal = (distinctKnots[distinctKnots.Count - 1] - distinctKnots[distinctKnots.Count - 2]) / (extra + 1);

                var newKnots = new List<double>(extra);
                for (int j = 0; j < extra; j++)
                {
                    newKnots.Add(distinctKnots[distinctKnots.Count - 2] + addVal * (j + 1));
                }

                // insert the knots
                InsertKnots(newKnots);
            }
        }
    }
}
