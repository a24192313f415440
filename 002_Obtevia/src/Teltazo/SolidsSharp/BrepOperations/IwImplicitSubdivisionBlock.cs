using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.BrepOperations
{
    /// <summary>
    /// Holds the U and V split lists by reference and the smallest gap between neighbouring splits
    /// in each direction.
    /// </summary>
    public class IwImplicitSubdivisionBlock
    {
        public List<double> m_pUSplits;
        public List<double> m_pVSplits;
        public IwVector2d m_vMinNodeSize;
        public IwImplicitSubdivisionBlock(List<double> USplits, List<double> VSplits)
        {
            m_pUSplits = USplits;
            m_pVSplits = VSplits;

            // BT 6371: Adding the minimum node size to handle a pathological case where the foundation tolerance is insanely small.
            // This was causing the solver to take forever to evaluate nodes that were infinitesimal in size. By specifying the minimum
            // node size to be something reasonable we should be able to add some robustness in these cases.
            m_vMinNodeSize.x = 1.7976931348623158e+307;
            // Starting near double.MaxValue means a list with fewer than two splits leaves that
            // axis at this huge size.
            m_vMinNodeSize.y = 1.7976931348623158e+307;
            for(int i = 1; i < USplits.Count; ++ i)
            {
                // Assumes ascending splits; an unsorted list gives a negative gap, which then
                // becomes the minimum. For example, splits 0, 0.25, 1 give 0.25.
                var dSize = USplits[i] - USplits[i - 1];
                m_vMinNodeSize.x = Math.Min(m_vMinNodeSize.x, dSize);
            }
            for(int i = 1; i < VSplits.Count; ++ i)
            {
                var dSize = VSplits[i] - VSplits[i - 1];
                m_vMinNodeSize.y = Math.Min(m_vMinNodeSize.y, dSize);
            }
        }
    };
}
