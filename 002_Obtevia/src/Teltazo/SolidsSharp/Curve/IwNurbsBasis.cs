using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using System.Buffers;
using Obtevia;

namespace Teltazo.SolidsSharp.Curve
{
    using Core;

    /// <summary>
    /// Provides basic information regarding geometry in a NURBS form
    /// </summary>
    [Serializable()]
    public partial struct IwNurbsBasis
    {
        /// <summary>
        /// Knot values in non-decreasing order; the basis domain runs from m_knots[m_degree] to
        /// m_knots[Count - m_degree - 1].
        /// </summary>
        public List<double> m_knots;
        public Int32 m_degree;
        public bool m_isPeriodic;
        public IwContinuityType m_minimumInternalContinuity;
        public List<IwContinuityType> m_continuitiesAtKnots;

        /// <returns>
        /// A boolean indicating whether or not this basis is periodic.
        /// </returns>
        /// <remarks>
        /// A basis is periodic if knot[degree] == knot[m - degree] and 
        /// knot[i]-knot[i-1] == knot[j] - knot[j-i+1] for i=1,..,degree and
        /// j=m-1,...,m-degree
        /// </remarks>
        /// <summary>
        /// Get / Set a boolean indicating whether or not this basis should be marked as periodic.  When false
        /// this basis may still in fact be periodic.
        /// </summary>
        public bool IsPeriodic { get { return m_isPeriodic; } set { m_isPeriodic = value; } }

        /// <summary>
        /// Get / Set the knot vector associated with this basis function.  This vector is not marked as const, so should you need to
        /// adjust the bounds, this may be done directly.  The bounds of the NURBS interval from d to m-d.
        /// </summary>
        public List<double> KnotVector { get { return m_knots; } set { m_knots = value; } }

        /// <returns>
        /// The number of knots associated with this basis function.
        /// </returns>
        public int NumberKnots { get { return m_knots.Count; } }

        /// <returns>
        /// The degree of the NURBS basis function
        /// </returns>
        /// <summary>
        /// Get / Set the degree of this NURBS basis function
        /// </summary>
        public int Degree { get { return m_degree; } set { m_degree = value; } }

        /// <returns>
        /// The minimum internal continuity for this basis function.
        /// </returns>
        /// <summary>
        /// Set the minimum internal continuity for this basis function.
        /// </summary>
        public IwContinuityType MinimumInternalContinuity { get { return m_minimumInternalContinuity; } set { m_minimumInternalContinuity = value; } }

        /// <summary>
        /// Get / Set the continuities at each knot.
        /// </summary>
        public List<IwContinuityType> ContinuitiesAtKnots { get { return m_continuitiesAtKnots; } set { m_continuitiesAtKnots = value; } }

        /// <returns>
        /// The number of control points defined by this basis function.
        /// </returns>
        public int NumberOfCtrlPnts { get { return m_knots.Count - m_degree - 1; } }

        /// <returns>
        /// This basis function's underlying interval.
        /// </returns>
        public IwExtent1d Interval { get { return new IwExtent1d(StartParam, EndParam, false); } }

        /// <returns>
        /// The starting parameter for the NURBS.
        /// </returns>
        public double StartParam { get { return m_knots[Degree]; } }

        /// <returns>
        /// The ending parameter for the NURBS.
        /// </returns>
        public double EndParam { get { return m_knots[m_knots.Count - (Degree + 1)]; } }

        /// <summary>
        /// Initializes a new basis function with the given degree and knot vector
        /// </summary>
        /// <param name="degree">Positive integer indicating the degree of the basis</param>
        /// <param name="knotVector">Knot vector associated with this basis function</param>
        public IwNurbsBasis(int degree, List<double> knotVector)
        {
            // Fields are assigned before validation because a struct constructor must set every
            // field before it returns or calls members.
            m_degree = degree;
            m_minimumInternalContinuity = IwContinuityType.MathContinuity1;
            m_continuitiesAtKnots = null;
            m_knots = knotVector;
            m_isPeriodic = false;
            // Throws on a decreasing knot vector; m_isPeriodic stays false until the periodicity
            // test below has run.
            ValidateKnotVector(degree, knotVector);
            m_isPeriodic = ValidateKnotVectorPer(degree, knotVector);
        }

        /// <summary>
        /// Copy constructs a basis function given a external basis function
        /// </summary>
        /// <param name="other">An external basis to copy from</param>
        public IwNurbsBasis(IwNurbsBasis other) : this(other.Degree, new List<double>(other.m_knots)) { }


        /// <summary>
        /// Expands distinct knots by their multiplicities, e.g. knots {0,1,2} with multiplicities
        /// {3,1,3} give {0,0,0,1,2,2,2}. Both lists are read pairwise, so multiplicities needs at
        /// least knots.Count entries.
        /// </summary>
        public void SetKnotVector(List<double> knots, List<int> multiplicities)
        {
            int numKnots = 0;
            foreach (int multiplicitiy in multiplicities) {
                numKnots += multiplicitiy;
            }

            if (m_knots == null) {
                m_knots = new List<double>(numKnots);
            }
            // Resizes the existing list in place, so any caller holding this list sees the new
            // knots.
            ArrayListUtils.SetSize(m_knots, numKnots);
            int j = 0;
            for (int i = 0; i < knots.Count; i++) {
                int multiplicity = multiplicities[i];
                double knot = knots[i];
                for (int l = 0; l < multiplicity; l++) {
                    m_knots[j++] = knot;
                }
            }
        }

        /// <summary>
        /// Determines if the passed knot vector satisfies the requirement
        /// that the knot vector is non-decreasing.
        /// </summary>
        /// <param name="degree">Integer indicating the degree of the basis this vector will be associated with.</param>
        /// <param name="knotVector">List of knots to be validated.</param>
        /// <exception cref="Exception">Throws an exception upon failure.</exception>
        public static void ValidateKnotVector(int degree, List<double> knotVector)
        {
            // Check if valid non-decreasing knot values have been passed
            for (int i = 0; i < knotVector.Count - 1; i++)
            {
                // Equal neighbours are allowed; they represent repeated knots.
                if (knotVector[i] > knotVector[i + 1])
                {
                    throw new Exception("Knot vector is not increasing");
                }
            }
        }

        /// <summary>
        /// Determines if a knot vector represents a periodic NURBS basis function
        /// </summary>
        /// <param name="degree">Integer indicating the degree of this basis</param>
        /// <param name="knotVector">A knot vector to verify whether or not it represents a periodic basis function</param>
        /// <returns>True if the basis function is periodic</returns>
        public static bool ValidateKnotVectorPer(int degree, List<double> knotVector)
        {
            // A degree-0 basis is never reported as periodic.
            if (degree == 0)
            {
                return false;
            }

            // Check for periodicity
            int m = knotVector.Count - 2 * degree;

            // Compares the first degree+1 knot gaps with the matching gaps m positions later,
            // within 1e-10. Example: degree 2 with knots {0,1,2,3,4,5,6} gives m = 3, and gap 1-0
            // is compared with gap 4-3.
            for (int i = 0; i <= degree; i++)
            {
                if (Math.Abs(knotVector[(i + 1)] - knotVector[i] - (knotVector[(i + m)] - knotVector[((i + m) - 1)])) > 1e-10)
                {
                    return false;
                }

                // A clamped start, where knot[i+1] repeats knot[0], rules out periodicity.
                if (knotVector[(i + 1)] == knotVector[0])
                {
                    return false;
                }

                // Likewise a clamped end, where a knot repeats the last knot, rules it out.
                if (knotVector[(knotVector.Count - (i + 2))] == knotVector[(knotVector.Count - 1)])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Computes the distinct knots of the knot vector and multiplicities for those distinct knots
        /// </summary>
        /// <param name="rKnots">The knot vector from the basis will be inserted here.</param>
        /// <param name="pKnotMultiplicities">If this is non-null, multiplicities for each knot will be inserted here.</param>
        public void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
        {
            // Distinct-value detection uses IwMath.IsZero, so knots closer than its tolerance
            // count as one value.
            List<double> knots = m_knots;
            int numKnots = NumberKnots;
            rKnots.Clear();
            if (rKnots.Capacity < numKnots) {
                rKnots.Capacity = numKnots;
            }
            if (pKnotMultiplicities != null) {
                pKnotMultiplicities.Clear();
            }

            // Needs at least one knot; an empty vector throws here.
            rKnots.Add(knots[0]);
            int lastKnotIndex = 1;
            if (pKnotMultiplicities != null) {
                pKnotMultiplicities.Add(1);
            }

            // Find the number of knots after removing duplicates, and store the result into KnotVec
            for (int i = 1; i < numKnots; i++)
            {
                // Compares with the last recorded distinct knot, not the previous raw knot, so a
                // run of near-equal values stays grouped under its first value.
                if (IwMath.IsZero(rKnots[lastKnotIndex - 1] - knots[i])) 
                {
                    // Update the multiplicity if this is not the first time this knot is found
                    if (pKnotMultiplicities != null) {
                        pKnotMultiplicities[lastKnotIndex - 1] = pKnotMultiplicities[lastKnotIndex - 1] + 1;
                    }
                }
                else
                {
                    // Record the knot if its multiplicity is 1
                    rKnots.Add(knots[i]);
                    lastKnotIndex++;
                    if (pKnotMultiplicities != null) {
                        pKnotMultiplicities.Add(1);
                    }
                }
            }
        }

        /// <summary>
        /// Number of non-empty intervals between distinct knot values, e.g. {0,0,0,1,2,2,2} gives 3
        /// distinct values and 2 spans.
        /// </summary>
        public int GetNumberSpans()
        {
            List<double> knots = new List<double>();
            this.GetKnots(knots);
            return knots.Count - 1;
        }

        public void GetKnots(List<double> rKnots)
        {
            List<double> knots = m_knots;
            int numKnots = NumberKnots;
            rKnots.Clear();
            if (rKnots.Capacity < numKnots)
            {
                rKnots.Capacity = numKnots;
            }
            rKnots.Add(knots[0]);
            int lastKnotIndex = 1;
            for (int i = 1; i < numKnots; i++)
            {
                if (! IwMath.IsZero(rKnots[lastKnotIndex - 1] - knots[i]))
                {
                    // Record the knot if its multiplicity is 1
                    lastKnotIndex++;
                    rKnots.Add(knots[i]);
                }
            }
        }

        public void GetFullKnots(List<double> rKnots) {
            rKnots.Clear();
            rKnots.AddRange(m_knots);
        }

        /// <param name="param">parameter to snap</param>
        /// <param name="snapTolerance">The amount of 'give' that should be allotted in snapping the given paramater to the curve's domain.</param>
        /// <returns>
        /// Returns the given parameter snapped to the basis domain and potentially
        /// any knots stored. This method is only useful if a snapped
        /// parameter is needed. Returns the given parameter snapped to the basis
        /// domain and to within the given snap tolerance. If the parameter their
        /// is considered 'knot-like' within the snap tolerance given, then return 
        /// the given parameter updated to that knot value.
        /// </returns>
        public double SnapToInteriorKnots(double param, double snapTolerance) {
            return SnapToInteriorKnots(m_knots, IsPeriodic, Degree, param, snapTolerance);
        }

        /// <param name="param">parameter to snap.</param>
        /// <param name="knots">Array of knots defining the NURBS.</param>
        /// <param name="snapTolerance">The amount of 'give' that should be allotted in snapping the given paramater to the curve's domain.</param>
        /// <returns>
        /// Returns the actual parameter the represents the interp points. I.e. this is determined
        /// by FindSpan for the given curve (thus taking into account periodicity) and then
        /// return it based on which case exists.
        /// </returns>
        public static double SnapToInteriorKnots(List<double> knots, bool isPeriodic, int degree, double param, double snapTolerance) {
            double parameter = param;
            int knotIndex = FindSpan(knots, isPeriodic, degree, param);

            // Initial distance close to double.MaxValue, so the right-hand knot can win when the
            // left one was not tested.
            double inter = 1.7976931348623158e+307;
            // The left knot is only tested for spans past the domain start, so the domain start
            // itself is never snapped to here.
            if (knotIndex > degree)
            {
                inter = Math.Abs(param - knots[knotIndex]);
                if (inter < snapTolerance)
                {
                    parameter = knots[knotIndex];
                }
            }

            // On a tie between two knots the left knot is kept, because the right one must be
            // strictly closer.
            if (knotIndex < knots.Count - degree) 
            {
                double nextInter = Math.Abs(param - knots[knotIndex + 1]);
                if (nextInter < snapTolerance && nextInter < inter) 
                {
                    parameter = knots[knotIndex + 1];
                }
            }
            return parameter;
        }

        /// <param name="fromLeft">Depending on the parameter given, the knot preceeding or succeeding the parameter is the desired result.</param>
        /// <param name="param">The parameter on which the span is to be determined.</param>
        /// <returns>
        /// An integer index associated with the knot interval containing the given parameter.
        /// </returns>
        public int FindSpanAndInterval(double param, out IwExtent1d interval, bool fromLeft = true)
        {
            int span = FindSpan(param, fromLeft);
            int indexOffset = 1;
            // Span 0 has no knot to its left, so it yields a degenerate interval [knots[0],
            // knots[0]].
            if (span == 0) {
                indexOffset = 0;
            }
            interval = new IwExtent1d(m_knots[span - indexOffset], m_knots[span], false);
            return span;
        }

        /// <summary>
        /// Finds the value associated with the next lowest or highest knot in the basis.
        /// </summary>
        /// <param name="knots">Knot vector defining the NURBS</param>
        /// <param name="isPeriodic">Determines if this basis is associated with a periodic knot vector.</param>
        /// <param name="degree">Integer indicating the degree of the basis.</param>
        /// <param name="fromLeft">Depending on the parameter given, the knot preceeding or succeeding the parameter is the desired result.</param>
        /// <param name="param">The parameter on which the span is to be determined.</param>
        /// <returns>
        /// An integer index associatd with the knot interval containing the given parameter.
        /// </returns>
        public static int FindSpan(List<double> knots, bool isPeriodic, int degree, double param, bool fromLeft = true)
        {
            int curr_mid = -1;
            int span = -1;
            int low; // Index to the low end
            int high; // Index to the high end
            int mid; // Middle index

            // Index of the last control point: knot count minus degree minus 2.
            int numPolesM1 = knots.Count - 1 - degree - 1;
            
            int lknotOffset;
            // A parameter at the domain end, within 1e-10, is assigned to the last non-empty span
            // instead of the binary search. Repeated knots just before the end are stepped over,
            // so with {0,0,0,1,1,1} and degree 2 the result is 2.
            if (Math.Abs(param - knots[numPolesM1 + 1]) < 1e-10)
            {
                lknotOffset = 0;
                // Exact equality is used here, unlike the tolerance in the test above.
                while (param == knots[numPolesM1 - lknotOffset])
                {
                    if (lknotOffset == numPolesM1)
                    {
                        // Every knot from the start up to here equals param, so there is no
                        // earlier span to return.
                        return 0;
                    }
                    lknotOffset++;
                }
                return numPolesM1 - lknotOffset;
            }

            // Do binary search
            low = degree;
            high = numPolesM1 + 1;

            mid = (low + high) / 2;

            if (fromLeft)
            {
                // fromLeft picks the half-open span [k_mid, k_mid+1); otherwise it picks (k_mid,
                // k_mid+1], which matters for a parameter lying exactly on a knot.
                while (param < knots[mid] || param >= knots[mid + 1])
                {
                    if (param < knots[mid])
                    {
                        high = mid;
                    }
                    else
                    {
                        low = mid;
                    }

                    mid = (low + high) / 2;
                    // Stops when mid stops moving, which happens when param lies outside the
                    // domain. The last mid is then returned, which clamps to a boundary span.
                    if (mid == curr_mid)
                    {
                        break;
                    }

                    curr_mid = mid;
                }                
            }
            else
            {
                while (param <= knots[mid] || param > knots[mid + 1])
                {
                    if (param <= knots[mid])
                    {
                        high = mid;
                    }
                    else
                    {
                        low = mid;
                    }
                    mid = (low + high) / 2;
                    if (mid == curr_mid)
                    {
                        break;
                    }

                    curr_mid = mid;
                }
            }

            
            span = mid;
            return span;
        }
        public int FindSpan(double param, bool fromLeft = true)
        {
            return FindSpan(m_knots, m_isPeriodic, m_degree, param, fromLeft);
        }


        public int FindDistinctSpan(double param) {

            int span = this.FindSpan(param);
            // find out how many interval are before the found span
            int total = -1;
            // Walks knot indices below the control-point count and counts distinct intervals; a
            // run of repeated knots jumps i past the whole run.
            for (int i = 0; i < this.NumberKnots - this.Degree - 1; i++)// calculate maximal possible interval for this knot
            {
                int mult = this.FindKnotMult(this.KnotVector[i]);
                if (mult <= 1)// its not a knot then its excatly one interval
                {
                    total++;
                }
                else if (mult > 1)
                {
                    // Skips to the last copy of this knot, so the check against span compares with
                    // the final index of the run.
                    i = (i + mult) - 1;
                    total++;
                }
                if (i == span)
                {
                    return total;
                }
            }
            return total;
        }

        /// <summary>
        /// Determines the multiplicity of a particular knot value within the basis knot vector.
        /// </summary>
        /// <param name="param">The knot value to find multiplicity for.</param>
        /// <returns>
        /// The multiplicity of the knot value within this basis knot vector.
        /// </returns>
        public int FindKnotMult(double param)
        {
            return FindKnotMult(m_knots, param);
        }
        public static int FindKnotMult(List<double> knots, double param)
        {
            int knotMultiplicity = 0;
            foreach (double knot in knots)
            {
                // Multiplicity counts every knot within 1e-10 of param, wherever it lies in the
                // vector.
                if (DoubleCompare.Equal(knot, param, 1e-10))
                {
                    knotMultiplicity ++;
                }
            }
            return knotMultiplicity;
        }
        public int FindKnotMultWithTolerance(double param, double dTolerance, out double rExistKnot)
        {
            double? existingKnot;
            existingKnot = null;
            int multiplicity = 0;
            foreach (double knot in this.KnotVector)
            {
                if (Math.Abs(knot - param) <= dTolerance)
                {
                    if (existingKnot == null)
                    {
                        existingKnot = knot;
                    }

                    multiplicity++;
                }
            }
            // With no knot inside the tolerance, rExistKnot is close to double.MaxValue and the
            // count is 0.
            rExistKnot = existingKnot ?? 1.7976931348623158e+307;
            return multiplicity;
        }

        /// <summary>
        /// Determines the index of the knot that is the Nth unique knot.
        /// 
        /// A 'distinct' or 'unique' knot represents a knot value in the knot vector
        /// that differs from it's previous value.  This method can be useful when the 
        /// raw index of a interior knot is unnecessary but a general indexing system is desired.
        /// 
        /// For example, given the degree 3 knot vector:
        /// {0,0,0,1,2,2,3,4,5,5,5,6,7,7,8,8,8}
        /// This method will return the following values:
        /// Given n = 0, out = 3, the first interior knot
        /// Given n = 2, out = 5, the third unique value
        /// Given n = 6, out = 11, the seventh unique value
        /// </summary>
        /// <param name="n">The unique value index to return.</param>
        /// <param name="knotIndex">The index within the knot vector of the Nth unique value.</param>
        public void FindNthDistinctKnot(int n, out int knotIndex)
        {
            // Index 0 is mapped straight to the domain start, knots[Degree].
            if (n == 0)
            {
                knotIndex = Degree;
                return;
            }

            int delta = 0;
            knotIndex = 0;
            for (int i = 0; i < NumberKnots - Degree; i++)
            {
                // Exact comparison; the loop stops at NumberKnots - Degree - 1, so knot values
                // past the domain are never counted.
                if (KnotVector[i] != KnotVector[i + 1])
                {
                    delta++;
                }

                if (delta == n + 1)
                {
                    knotIndex = i;
                    return;
                }
            }

            // Fallback when fewer than n+1 value changes are found.
            knotIndex = NumberKnots - 1;
        }

        public double FindBetterParam(double param)
        {
            
            int span = this.FindSpan(param, true);
            // dPara is the last knot, used as the period offset to shift param back into the span
            // range.
            double dPara = KnotVector[NumberKnots - 1];
            if (span < Degree)
            {
                return KnotVector[span] - dPara - param;
            }
            else if (span > NumberKnots - Degree)
            {
                return param - (KnotVector[span] - dPara);
            }
            else
            {
                return param;
            }
            
        }

        // Description:
        //   Fills in array with the values of the nonzero basis functions at param
        //
        // Parameters:
        //   basisFunctions - [out] array of length m_degree + 1
        //     Returns the nonzero basis function values. If the basis is non-periodic then
        //            __
        //            \   basisFunctions[i] * CV [span - degree + i ] = Curve.At(param)
        //            /_ 
        //
        //  span - [out]   Returns nonzero span index such that
        //                 knot[span] <= param && param <= knot[span+1].
        public void ComputeBasisFcns(double param, Span<double> basisFunctions, out int span)
        {
            ComputeBasisFunctionsAtDegree(param, m_degree, basisFunctions, out span);
        }

        public void ComputeBasisFunctionsAtDegree(double param, int degree, Span<double> basisFunctions, out int span)
        {
            // Scratch space of degree+1 entries on the stack; a very large degree risks a stack
            // overflow.
            Span<double> p1Functions = stackalloc double[degree + 1];
            Span<double> p2Functions = stackalloc double[degree + 1];
            span = this.FindSpan(param, true);
            // The output span must hold at least degree+1 values.
            basisFunctions[0] = 1.0;
            int knotCount = m_knots.Count;
            double lastKnot = m_knots[knotCount - 1];
            // Builds the nonzero degree-j functions from the degree j-1 ones in place, so
            // basisFunctions[0..j] is valid after each pass. The results are nonnegative and sum
            // to 1 inside the domain.
            for (int j = 1; j <= degree; j++)
            {
                if (m_isPeriodic)
                {
                    // For a periodic basis, knot indices that run off either end wrap around and
                    // are shifted by lastKnot.
                    if ((span + 1 - j) < 0)
                    {
                        p1Functions[j] = param - (m_knots[(knotCount + span + 1) - j] - lastKnot);
                    }
                    else
                    {
                        p1Functions[j] = param - m_knots[span + 1 - j];
                    }

                    if ((span + j) >= knotCount)
                    {
                        p2Functions[j] = m_knots[(span + j) - knotCount] + knotCount - param;
                    }
                    else if ((span + j) < 0)
                    {
                        p2Functions[j] = m_knots[knotCount + (span + j)] - lastKnot - param;
                    }
                    else
                    {
                        p2Functions[j] = m_knots[span + j] - param;
                    }
                }
                else
                {
                    p1Functions[j] = param - m_knots[span + 1 - j];
                    p2Functions[j] = m_knots[span + j] - param;
                }

                double saved = 0.0;

                for (int k = 0; k<j; k++)
                {
                    double left = p2Functions[k + 1];
                    double right = p1Functions[j - k];

                    double sum = left + right;
                    // A zero denominator, caused by repeated knots, contributes 0 instead of
                    // dividing by zero.
                    double temp = sum == 0.0 ? 0.0 : basisFunctions[k] / sum;

                    basisFunctions[k] = saved + (left * temp);
                    saved = right * temp;
                }

                basisFunctions[j] = saved;
            }
        }//end ComputeBasisFcns

        //  Computes the value of one basis function not all
        //  of the basis functions.
        //
        /// <param name="param">The parameter at which to do the computation.</param>
        /// <param name="index">Index of the basis function to compute.</param>
        /// <returns>
        /// The computed value for the specified basis function.
        /// </returns>
        public double ComputeOneBasisFcn(double param, int index)
        {
            double saved;
            double temp = 0;

            // At the clamped ends the first or last function is exactly 1, which the half-open
            // test below would otherwise turn into 0.
            if ((index == 0 && param == this.KnotVector[0]) || (index == (this.KnotVector.Count - this.m_degree - 2) && param == this.KnotVector[this.KnotVector.Count - 1]))
            {
                return 1;
            }

            // Support of function index is [knot[index], knot[index+degree+1]); outside it the
            // value is 0.
            if (param < this.KnotVector[index] || param >= this.KnotVector[index + this.m_degree + 1])
            {
                return 0;
            }

            Span<double> N = stackalloc double[Degree + 1];

            for (int j = 0; j <= Degree; j++)
            {
                // Starts from the degree-0 step functions on the degree+1 sub-intervals of the
                // support, each half-open.
                if (param >= this.KnotVector[index + j] && param < this.KnotVector[index + j +1])
                {
                    N[j] = 1.0;
                }
                else
                {
                    N[j] = 0.0;
                }
            }

            for (int k = 1; k <= Degree; k++)
            {
                // A zero entry skips the division, which avoids 0/0 where knots repeat.
                if (N[0] == 0.0)
                {
                    saved = 0.0;
                }
                else
                {
                    saved = ((param - this.KnotVector[index]) * N[0]) / (this.KnotVector[index + k] - this.KnotVector[index]);
                }

                for (int i = 0; i < (Degree - k + 1); i++)
                {
                    double Uleft = this.KnotVector[index + i + 1];
                    double Uright = this.KnotVector[index + i + k + 1];
                    if (N[i + 1] == 0.0)
                    {
                        N[i] = saved;
                        saved = 0.0;
                    }
                    else
                    {
                        temp = N[i + 1] / (Uright - Uleft);
                        N[i] = saved + ((Uright - param) * temp);
                        saved = (param - Uleft) * temp;                        
                    }
                }
            }

            return N[0];
        }//end ComputeOneBasisFcn


        public void MirrorKnots(out List<double> extendedKnots) {
            extendedKnots = new List<double>(m_knots);
            MirrorKnots(extendedKnots);
        }
        public void MirrorKnots()
        {
            MirrorKnots(m_knots);
        }
        internal static void MirrorKnots(List<double> knots, bool front = false)
        {
            // Reflects the knots about the last knot, or the first when front is set. Example:
            // {0,1,3} reflected about 3 becomes {0,2,3}. The result stays non-decreasing because
            // the order is also reversed.
            double val = 2.0 * (front ? knots[0] : knots[knots.Count - 1]);
            knots.Reverse();

            for (int i = 0; i < knots.Count; i++)
            {
                knots[i] = val - knots[i];
            }
        }

      
        /// <param name="output">The content of this basis function will be output to the given strring builder.</param>
        public void OutputKnot(StringBuilder output)
        {
            double key = this.KnotVector[0];
            int multiplicity = 1;
            int index = 0;

            // Runs one step past the end so that the final run of knots is also written.
            for (int i = 1; i < NumberKnots + 1; i++)
            {
                double nextKey = 0.0;
                if (i < NumberKnots)
                {
                    nextKey = this.KnotVector[i];
                    // Equal values within IwMath.IsZero are merged into one line with their
                    // multiplicity.
                    if (IwMath.IsZero(nextKey - key))
                    {
                        multiplicity++;
                        continue;
                    }
                }

                output.AppendFormat("   [{0}]     {1:F15}   {2}", index, key, multiplicity);
                output.AppendLine();
                multiplicity = 1;
                index++;
                key = nextKey;

            }
        }

        /// <param name="param">The parameter at which to insert the knot.</param>
        /// <param name="numInsertionsMultiplicity">The multiplicity of the knot insertion.</param>
        /// <param name="hControlPoints">An array of control points of dimension four.  The newly computed insertion values will be placed into this array.</param>
        internal void InsertKnot(double param, int numInsertionsMultiplicity, List<IwVector4d> hControlPoints)
        {
            // Zero or a negative count leaves both the knots and the control points unchanged.
            if (numInsertionsMultiplicity <= 0) {
                return;
            }

            if (IsPeriodic)
            {
                // For a periodic basis the parameter is first shifted into the span range.
                param = FindBetterParam(param);
            }

            // s is the multiplicity that param already has; the insertion loops below assume s +
            // numInsertionsMultiplicity does not exceed the degree.
            int s = this.FindKnotMult(param);
            int k = this.FindSpan(param);
            int newKnotsSize = NumberKnots + numInsertionsMultiplicity;

            using (ObjectPool.CheckoutList(newKnotsSize, out List<double> newKnots)) {
                ArrayListUtils.SetSize(newKnots, newKnotsSize);
                using (ObjectPool.CheckoutList(newKnotsSize - Degree - 1, out List<IwVector4d> newCvs)) {
                    ArrayListUtils.SetSize(newCvs, newKnotsSize - Degree - 1);

                    // Holds the degree+1-s control points affected by the insertion; they are
                    // updated in place on each pass.
                    Span<IwVector4d> cvs = stackalloc IwVector4d[Degree + 1];

                    // Knots up to the span are copied, then param r times, then the rest shifted
                    // by r.
                    for (int i = 0; i <= k; i++)
                    {
                        newKnots[i] = KnotVector[i];
                    }

                    for (int i = 1; i <= numInsertionsMultiplicity; i++)
                    {
                        newKnots[k + i] = param;
                    }

                    for (int i = k + 1; i < NumberKnots; i++)
                    {
                        newKnots[i + numInsertionsMultiplicity] = KnotVector[i];
                    }

                    // Control points below k-degree and from k-s onward are unaffected and are
                    // only shifted.
                    for (int i = 0; i <= k - Degree; i++)
                    {
                        newCvs[i] = hControlPoints[i];
                    }

                    for (int i = k - s; i < NumberKnots - Degree - 1; i++)
                    {
                        newCvs[i + numInsertionsMultiplicity] = hControlPoints[i];
                    }

                    for (int i = 0; i <= Degree - s; i++)
                    {
                        cvs[i] = hControlPoints[k - Degree + i];
                    }

                    int l = 0;
                    // Each pass inserts one more copy of param, blending neighbouring points by
                    // alpha = (u - u_i)/(u_{i+p-j+1} - u_i).
                    for (int j = 1; j <= numInsertionsMultiplicity; j++)
                    {
                        l = k - Degree + j;
                        double temp = 0;
                        for (int i = 0; i <= Degree - j - s; i++)
                        {
                            if (l + i <= k - Degree + j - 1)
                            {
                                temp = 1;
                            }
                            if (k - Degree + j <= l + i && l + i <= k - s)
                            {
                                temp = (param - KnotVector[l + i]) / (KnotVector[l + i + Degree - j + 1] - KnotVector[l + i]);
                            }
                            if (l + i >= k - s + 1)
                            {
                                temp = 0;
                            }

                            cvs[i] = temp * cvs[i + 1] + (1 - temp) * cvs[i];
                        }

                        // Each pass fixes one new point at each end of the affected range.
                        newCvs[l] = cvs[0];
                        newCvs[(k + numInsertionsMultiplicity - j - s)] = cvs[Degree - j - s];
                    }

                    // Writes the points left in the middle of the affected range after the last
                    // pass.
                    for (int i = l + 1; i < (k - s); i++)
                    {
                        newCvs[i] = cvs[i - l];
                    }

                    // The basis and the control points are replaced together so that they stay
                    // consistent.
                    KnotVector.Clear();
                    KnotVector.AddRange(newKnots);
                    hControlPoints.Clear();
                    hControlPoints.AddRange(newCvs);
                }
            }
        }//end InsertKnot

        /// <summary>
        /// Insert a given list of knots into this NurbsBasis
        /// </summary>
        /// <param name="insertKnots">List of knots to insert into NURBS basis</param>
        /// <param name="hControlPoints">Control point list to update based on the newcomputed parameters</param>
        internal void InsertKnots(List<double> insertKnots, List<IwVector4d> hControlPoints)
        {
            // Holds the last index, so an empty list gives -1 and returns. insertKnots must be
            // non-decreasing, because the merge walks it from the back.
            int num_inserts = insertKnots.Count - 1;
            if (num_inserts < 0) {
                return;
            }

            // knot insertion
            int degree = Degree;
            int numKnots = NumberKnots;
            int orgIndex = hControlPoints.Count;
            List<IwVector4d> cps = hControlPoints;

            // The new lists are sized for insertKnots.Count extra knots and extra control points.
            using (ObjectPool.CheckoutList(numKnots - degree + num_inserts, out List<IwVector4d> newCvs)) {
                ArrayListUtils.SetSize(newCvs, numKnots - degree + num_inserts);
                using (ObjectPool.CheckoutList(numKnots + num_inserts + 1, out List<double> newKnots)) {
                    ArrayListUtils.SetSize(newKnots, numKnots + num_inserts + 1);

                    int startKnotSpan = FindSpan(insertKnots[0]);
                    int endKnotSpan = FindSpan(insertKnots[num_inserts]);
                    // One past the span of the largest inserted knot; entries at or beyond it are
                    // copied unchanged.
                    endKnotSpan++;


                    // handle the left end
                    for (int i = 0; i <= startKnotSpan - degree; i++)
                    {
                        newCvs[i] = cps[i];
                    }
                    // and the right end
                    for (int i = endKnotSpan - 1; i < orgIndex; i++)
                    {
                        newCvs[i + num_inserts + 1] = cps[i];
                    }

                    List<double> knots = m_knots;

                    // new knotvector
                    for (int i = 0; i <= startKnotSpan; i++)
                    {
                        newKnots[i] = knots[i];
                    }

                    for (int i = endKnotSpan + degree; i <= numKnots - 1; i++)
                    {
                        newKnots[i + num_inserts + 1] = knots[i];
                    }

                    // Merges from the right end: astar walks the old knots and cstar the new ones.
                    int astar = endKnotSpan + degree - 1;
                    int cstar = endKnotSpan + degree + num_inserts;
                    for (int ii = num_inserts; ii >= 0; ii--)
                    {
                        // Old knots at or above the inserted knot are moved right along with their
                        // control points.
                        while (insertKnots[ii] <= knots[astar] && astar > startKnotSpan)
                        {
                            newCvs[cstar - degree - 1] = cps[astar - degree - 1];
                            newKnots[cstar] = knots[astar];
                            cstar--;
                            astar--;
                        }
                        newCvs[cstar - degree - 1] = newCvs[cstar - degree];

                        for (int ll = 1; ll <= degree; ll++)
                        {
                            int ind = cstar - degree + ll;
                            double denum = newKnots[cstar + ll] - insertKnots[ii];
                            // A zero-length knot interval copies the point instead of dividing by
                            // zero.
                            if (newKnots[cstar + ll] - knots[astar - degree + ll] == 0.0 || denum == 0.0)
                            {
                                newCvs[ind - 1] = newCvs[ind];
                            }
                            else
                            {
                                IwVector4d temp = newCvs[ind - 1];
                                IwVector4d temp1 = newCvs[ind];
                                denum = denum / (newKnots[cstar + ll] - knots[astar - degree + ll]);
                                double oneMinusAlpha = 1.0 - denum;
                                IwVector4d temp2 = denum * temp + oneMinusAlpha * temp1;
                                newCvs[ind - 1] = temp2;
                            }
                        }

                        // The inserted knot is placed after its control points are updated,
                        // because the loop above reads newKnots to its right.
                        newKnots[cstar] = insertKnots[ii];
                        cstar--;
                    }
                    KnotVector.Clear();
                    KnotVector.AddRange(newKnots);
                    hControlPoints.Clear();
                    hControlPoints.AddRange(newCvs);
                }
            }
        }
    }//end NurbsBasis
}//end Teltazo.SolidsSharp.Curve
