using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// One step of a one-dimensional root finder: the parameter and the function and its
    /// derivative there.
    /// </summary>
    public struct IwItterationValue
    {
        public double m_dT;
        public double m_dFOfT;
        public double m_dFPrimeOfT;
    }

    /// <summary>
    /// Counters of the global solvers' work.
    /// </summary>
    public class SolverStatistics
    {
        public long m_slNumGlobalSolves;
        public long m_slNumNodesVisited;
        public long m_slNumLocalSolves;
    }

    /// <summary>
    /// A link of the per-voxel object lists of a grid: the object and the index of the next link
    /// (-1 ends the list).
    /// </summary>
    public struct IwObjectInGridLink
    {
        public int value;
        public int next;
    }

    /// <summary>
    /// A link of the per-node edgeuse lists of a trimmed surface cache: the edgeuse and the index
    /// of the next link (-1 ends the list).
    /// </summary>
    public struct IwCurveListRef
    {
        public IwObject m_pEU;
        public int m_lNext;
    }

    /// <summary>
    /// Disposes every item of a list when it is disposed itself, for a using block over a list
    /// of pool checkouts.
    /// </summary>
    public readonly struct ListDisposer<T> : IDisposable where T : IDisposable
    {
        private readonly List<T> _items;

        public ListDisposer(List<T> items)
        {
            _items = items;
        }

        public void Dispose()
        {
            if (_items == null)
                return;
            foreach (var item in _items)
                item.Dispose();
        }
    }
}
