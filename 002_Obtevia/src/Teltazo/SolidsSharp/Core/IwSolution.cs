using System;
using System.Runtime.CompilerServices;

namespace Teltazo.SolidsSharp.Core {
    /// <summary>
    /// One end of a solver solution: the values of the solution's variables (curve or surface
    /// parameters, at most seven) and the value of the solved function there.
    /// </summary>
    public struct IwSolutionEnd {
        public const int MaxVariables = 7;

        [InlineArray(MaxVariables)]
        private struct Variables {
            private double _element;
        }

        private Variables _variables;

        /// <summary>
        /// The function value at this end (a distance, an angle, ... as the operation defines).
        /// </summary>
        public double m_dSolutionValue;

        public double this[int index] {
            readonly get => _variables[index];
            set => _variables[index] = value;
        }

        /// <summary>
        /// The first variable, a curve parameter or a surface's u.
        /// </summary>
        public double x {
            readonly get => _variables[0];
            set => _variables[0] = value;
        }

        /// <summary>
        /// The second variable, a surface's v or a second curve's parameter.
        /// </summary>
        public double y {
            readonly get => _variables[1];
            set => _variables[1] = value;
        }
    }

    /// <summary>
    /// A solver's answer: a single point (m_vStart) or a range of answers from m_vStart to m_vEnd,
    /// with the objects and tree nodes it was found on. A value type: copies are independent.
    /// </summary>
    public partial struct IwSolution {
        [InlineArray(2)]
        public struct SolutionObjects {
            private IwObject _element;
        }

        [InlineArray(3)]
        public struct SolutionNodes {
            private int _element;
        }

        public IwSolutionType m_eSolutionType;
        public int m_lNumVariables;
        public int m_lNumObjects;
        public IwSolutionEnd m_vStart;
        public IwSolutionEnd m_vEnd;
        public SolutionObjects m_apObjects;
        public SolutionNodes m_apNodes;

        public void CopyDataFrom(in IwSolution other) {
            this = other;
        }

        /// <summary>
        /// Places one end of <paramref name="other"/> (its start, or its end when
        /// <paramref name="classifyStart"/> is false) against this solution's range in the first
        /// variable: 0 when it equals the matching end of this range, 1 (start) or -1 (end) when
        /// it lies inside the range, -2 below the range and 2 above it. A solution on other objects
        /// is apart (2): its parameters belong to other curves or surfaces.
        /// </summary>
        public readonly int ClassifySolutionEnd(in IwSolution other, bool classifyStart = true) {
            if (m_apObjects[0] != other.m_apObjects[0] || m_apObjects[1] != other.m_apObjects[1])
                return 2;
            double value = classifyStart ? other.m_vStart[0] : other.m_vEnd[0];
            double min = m_vStart[0];
            double max = m_eSolutionType == IwSolutionType.RangeOfValues ? m_vEnd[0] : m_vStart[0];
            if (max < min)
                (min, max) = (max, min);
            double tol = IwMath.ZERO_TOLERANCE * (1.0 + Math.Max(Math.Abs(min), Math.Abs(max)));
            double matching = classifyStart ? min : max;
            if (Math.Abs(value - matching) <= tol)
                return 0;
            if (value < min - tol)
                return -2;
            if (value > max + tol)
                return 2;
            return classifyStart ? 1 : -1;
        }
    }
}
