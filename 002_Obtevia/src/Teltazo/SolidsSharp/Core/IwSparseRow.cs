using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// A non-zero entry of a sparse matrix row: its column and value.
    /// </summary>
    public struct IwSparseElement
    {
        public int Col;
        public double Entry;

        public IwSparseElement(int col, double entry)
        {
            Col = col;
            Entry = entry;
        }
    }

    /// <summary>
    /// The non-zero entries of one sparse matrix row, in the order they were added.
    /// </summary>
    public class IwSparseRow
    {
        public List<IwSparseElement> Data = new List<IwSparseElement>();

        /// <summary>
        /// Finds the entry of column <paramref name="col"/>: true with the entry and its position
        /// in Data, false (position -1) when the row has none.
        /// </summary>
        public bool FindElement(int col, out IwSparseElement element, out int index)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                if (Data[i].Col == col)
                {
                    element = Data[i];
                    index = i;
                    return true;
                }
            }
            element = default;
            index = -1;
            return false;
        }
    }
}
