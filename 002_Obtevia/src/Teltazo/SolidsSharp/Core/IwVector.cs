/*
 * Represents a vector of doubles of any length, backed by a private array. It provides
 * element-wise addition and subtraction, scaling by a number on the left, Euclidean length,
 * normalization, dot product, absolute values and sub-range copies. Every operator and helper that
 * returns a vector builds a new instance; only the indexer setter and Unitize change an existing
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Teltazo.SolidsSharp.Core
{
    public class IwVector : IEnumerable<double>
    {
        private double[] _data;

        private IwVector()
        {
        }

        public IwVector(int size)
        {
            _data = new double[size];
        }

        /// <summary>
        /// Copies the values, so later changes to the source array do not show up in the vector.
        /// </summary>
        public IwVector(in double[] data)
        {
            this._data = new double[data.Length];
            for (int i = 0; i < data.Length; i++)
                this._data[i] = data[i];
        }

        /// <summary>
        /// Copies other's values element by element, so the two vectors share no storage.
        /// </summary>
        public IwVector(in IwVector other)
        {
            this._data = new double[other._data.Length];
            for (int i = 0; i < other._data.Length; i++)
                this._data[i] = other._data[i];
        }

        /// <summary>
        /// Only number-times-vector is defined; there is no vector-times-number operator here.
        /// </summary>
        public static IwVector operator *(in double a, in IwVector v)
        {
            var new2 = new IwVector(v.Size);
            for (int i = 0; i < v.Size; i++)
                new2[i] = a * v[i];

            return new2;
        }

        /// <summary>
        /// Both operands must have the same Size, otherwise ArgumentException is thrown; the result
        /// is a new vector.
        /// </summary>
        public static IwVector operator +(in IwVector v1, in IwVector v2)
        {
            if (v1.Size != v2.Size)
                throw new System.ArgumentException("Input vectors have different size");

            var sum = new IwVector(v1.Size);
            for (int i = 0; i < v1.Size; i++)
                sum[i] = v1[i] + v2[i];

            return sum;
        }

        public static IwVector operator -(in IwVector v1, in IwVector v2)
        {
            if (v1.Size != v2.Size)
                throw new System.ArgumentException("Input vectors have different size");

            var sum = new IwVector(v1.Size);
            for (int i = 0; i < v1.Size; i++)
                sum[i] = v1[i] - v2[i];

            return sum;
        }

        public IEnumerator<double> GetEnumerator()
        {
            foreach (double d in _data)
                yield return d;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public int Size => _data.Length;
        public double this[int index]
        {
            get => _data[index];
            set => _data[index] = value;
        }

        /// <summary>
        /// Euclidean norm, the square root of the sum of squares: (3, 4) gives 5, and an empty
        /// vector gives 0.
        /// </summary>
        public double Length()
        {
            return System.Math.Sqrt(_data.Aggregate(0.0, (total, next) => total + next * next));
        }

        /// <summary>
        /// Scales the vector to length 1 in place, e.g. (3, 4) becomes (0.6, 0.8); when the length
        /// is 1e-20 or less, every element is set to 0 instead of dividing by a near-zero length.
        /// </summary>
        public void Unitize()
        {
            var len = Length();
            if (len > 1.0E-20)
            {
                for (int i = 0; i < Size; ++i)
                    _data[i] /= len;
            }
            else
            {
                for (int i = 0; i < Size; ++i)
                    _data[i] = 0;
            }
        }

        /// <summary>
        /// Returns null unless the vector has exactly three elements.
        /// </summary>
        public IwVector3d? Get3dVector()
            => Size == 3 ? new IwVector3d(_data[0], _data[1], _data[2]) : null;

        /// <summary>
        /// Sizes must match, otherwise ArgumentException is thrown; the result is the sum of the
        /// element-wise products.
        /// </summary>
        public double Dot(IwVector other)
        {
            if (Size != other.Size)
            {
                throw new System.ArgumentException();
            }

            return Enumerable.Range(0, Size).Sum(i => _data[i] * other._data[i]);
        }

        public double Sum() => _data.Sum();

        public IwVector Abs()
        {
            double[] absData = _data.Select(d => System.Math.Abs(d)).ToArray();
            return new IwVector(in absData);
        }

        /// <summary>
        /// Copies elements firstIndex through lastIndex, both inclusive: Segment(1, 3) on a
        /// five-element vector returns the three elements at indices 1, 2 and 3, and lastIndex
        /// equal to firstIndex - 1 gives an empty vector.
        /// </summary>
        public IwVector Segment(int firstIndex, int lastIndex)
        {
            int damp_size = lastIndex - firstIndex + 1;
            IwVector retvec = new IwVector(damp_size);
            for (int i = 0, j = firstIndex; i < damp_size; ++i, ++j)
            {
                retvec[i] = _data[j];
            }
            return retvec;
        }

        /// <summary>
        /// Copies every element from firstIndex to the end; Tail(Size) is empty.
        /// </summary>
        public IwVector Tail(int firstIndex)
        {
            return Segment(firstIndex, Size - 1);
        }

        /// <summary>
        /// Formats the vector as a parenthesised, comma-separated list such as (1,2.5,3); numbers
        /// are written by StringBuilder.Append and so follow the current culture.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("(");

            for (int i = 0; i < Size; ++i)
            {
                sb.Append(this[i]);
                if (i != Size - 1)
                    sb.Append(",");
            }

            sb.Append(")");

            return sb.ToString();
        }
    }
}
