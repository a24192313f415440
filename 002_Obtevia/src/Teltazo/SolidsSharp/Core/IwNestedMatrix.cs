/*
 * Stores a rows-by-columns matrix as a grid of fixed-size blocks, each a flat row-major array
 * created on the first nonzero write to it. The indexer finds an element's block by integer
 * division and its slot by remainder. Scale and Add go through the indexer element by element, so
 * a result block is created only where a computed value is nonzero.
 */
using System;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// A dense-looking matrix stored as a grid of blocks that are allocated when first written,
    /// so a large, mostly empty matrix costs only its non-empty blocks. Reading an unwritten
    /// element gives zero.
    /// </summary>
    public class IwNestedMatrix
    {
        private readonly int _rows, _columns, _blockRows, _blockColumns;
        private readonly double[][][] _blocks;

        public IwNestedMatrix(int rows, int columns, int blockRows, int blockColumns)
        {
            if (rows < 0 || columns < 0 || blockRows <= 0 || blockColumns <= 0)
                throw new IwException("Invalid values in IwNestedMatrix ctor");
            _rows = rows;
            _columns = columns;
            _blockRows = blockRows;
            _blockColumns = blockColumns;
            // Ceiling division: 10 rows in blocks of 4 give (10 + 3) / 4 = 3 grid rows, and the
            // last block has two unused rows.
            int gridRows = (rows + blockRows - 1) / blockRows;
            int gridColumns = (columns + blockColumns - 1) / blockColumns;
            _blocks = new double[gridRows][][];
            for (int i = 0; i < gridRows; i++)
                _blocks[i] = new double[gridColumns][];
        }

        public int NumberRows => _rows;

        public int NumberColumns => _columns;

        public double this[int row, int column]
        {
            get
            {
                CheckIndex(row, column);
                var block = _blocks[row / _blockRows][column / _blockColumns];
                // Slot example: with 4 by 3 blocks, element (5, 7) is in block [1][2] at slot (5 %
                // 4) * 3 + 7 % 3 = 4.
                return block == null ? 0.0 : block[(row % _blockRows) * _blockColumns + column % _blockColumns];
            }
            set
            {
                CheckIndex(row, column);
                // Taken by ref so that the new array below is stored in the grid, not in a local
                // copy.
                ref var block = ref _blocks[row / _blockRows][column / _blockColumns];
                if (block == null)
                {
                    // Writing zero to an absent block changes nothing, since it already reads as
                    // zero.
                    if (value == 0.0)
                        return;
                    block = new double[_blockRows * _blockColumns];
                }
                block[(row % _blockRows) * _blockColumns + column % _blockColumns] = value;
            }
        }

        private void CheckIndex(int row, int column)
        {
            if (row < 0 || row >= _rows || column < 0 || column >= _columns)
                throw new IndexOutOfRangeException("IwNestedMatrix index out of range");
        }

        /// <summary>
        /// result = factor * matrix; the matrices must have the same size.
        /// </summary>
        public static void Scale(double factor, IwNestedMatrix matrix, IwNestedMatrix result)
        {
            // Each element is read before it is written, so result may be the same object as
            // matrix.
            CheckSameSize(matrix, result);
            for (int i = 0; i < matrix._rows; i++)
                for (int j = 0; j < matrix._columns; j++)
                    result[i, j] = factor * matrix[i, j];
        }

        /// <summary>
        /// result = first + second; the matrices must have the same size.
        /// </summary>
        public static void Add(IwNestedMatrix first, IwNestedMatrix second, IwNestedMatrix result)
        {
            // Both checks run before any write, so a size mismatch leaves result unchanged.
            CheckSameSize(first, second);
            CheckSameSize(first, result);
            for (int i = 0; i < first._rows; i++)
                for (int j = 0; j < first._columns; j++)
                    result[i, j] = first[i, j] + second[i, j];
        }

        private static void CheckSameSize(IwNestedMatrix a, IwNestedMatrix b)
        {
            if (a._rows != b._rows || a._columns != b._columns)
                throw new IwException("IwNestedMatrix sizes differ");
        }
    }
}
