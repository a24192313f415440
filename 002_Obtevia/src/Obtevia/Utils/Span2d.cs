using System;

namespace Obtevia.Utils
{
    /// <summary>
    /// A row-major two-dimensional view over a span: element [row, column] is
    /// span[row * columns + column]. It owns nothing, so writes land in the caller's storage.
    /// </summary>
    public readonly ref struct Span2d<T>
    {
        private readonly Span<T> _span;
        private readonly int _rows;
        private readonly int _columns;

        public static Span2d<T> Empty => default;

        public Span2d(Span<T> span, int rows, int columns)
        {
            if (rows < 0 || columns < 0 || (long)rows * columns > span.Length)
                throw new ArgumentOutOfRangeException(nameof(rows), $"A {rows}x{columns} view does not fit in {span.Length} elements.");
            _span = span.Slice(0, rows * columns);
            _rows = rows;
            _columns = columns;
        }

        public bool IsEmpty => _rows == 0 || _columns == 0;

        public int Rows => _rows;
        public int Columns => _columns;

        /// <summary>
        /// Dimension 0 is the number of rows, dimension 1 the number of columns.
        /// </summary>
        public int GetLength(int dimension) => dimension switch
        {
            0 => _rows,
            1 => _columns,
            _ => throw new ArgumentOutOfRangeException(nameof(dimension))
        };

        public ref T this[int row, int column]
        {
            get
            {
                if ((uint)row >= (uint)_rows || (uint)column >= (uint)_columns)
                    throw new IndexOutOfRangeException($"[{row}, {column}] is outside {_rows}x{_columns}.");
                return ref _span[row * _columns + column];
            }
        }

        public Span<T> GetRow(int row) => _span.Slice(row * _columns, _columns);

        public Span<T> AsSpan() => _span;

        /// <summary>
        /// Copies the overlapping top-left block of other into this view.
        /// </summary>
        public void CopyDataFrom(Span2d<T> other)
        {
            var rows = Math.Min(_rows, other._rows);
            var columns = Math.Min(_columns, other._columns);
            for (int r = 0; r < rows; r++)
                other._span.Slice(r * other._columns, columns).CopyTo(_span.Slice(r * _columns, columns));
        }

        public void Clear() => _span.Clear();
    }
}
