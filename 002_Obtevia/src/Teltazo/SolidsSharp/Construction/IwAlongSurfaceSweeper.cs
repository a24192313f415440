/*
 * Surface sweeper that keeps a size scale beside the tolerance passed to its base.
 */
using Teltazo.SolidsSharp.Construction;

namespace Teltazo.SolidsSharp.Construction
{
    internal class IwAlongSurfaceSweeper : IwSurfaceSweeper
    {
        private double m_dSizeScale;
        /// <summary>
        /// Private: only this class can create instances.
        /// </summary>
        private IwAlongSurfaceSweeper(double d3DTolerance, double dSizeScale) : base(d3DTolerance, 0.0, 0.0, 0.0)
        {
            m_dSizeScale = dSizeScale;
        }
    }
}
