/*
 * Surface sweeper that stores a rotation angle in degrees in its own field; its base receives only
 * the tolerance, with zeros elsewhere.
 */
using Teltazo.SolidsSharp.Construction;

namespace Teltazo.SolidsSharp.Construction
{
    public class IwHelixSweeper : IwSurfaceSweeper
    {
        private double m_dRotationAngleDeg;
        public IwHelixSweeper(double d3DTolerance, double dRotationAngleDeg) : base(d3DTolerance, 0.0, 0.0, 0.0)
        {
            m_dRotationAngleDeg = dRotationAngleDeg;
        }
    }
}
