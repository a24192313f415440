namespace Teltazo.SolidsSharp.Brep
{
    /// <summary>
    /// What a face draws besides its edges, and how finely: the curve display, the chord height
    /// and angle of the tessellated curves, and the hatch lines.
    /// </summary>
    public class DisplayParameters
    {
        public CurveDisplayType m_curveDisplay = CurveDisplayType.EdgesOnly;
        public double m_curveChordHeight = 0.01;
        public double m_curveAngleTolDeg = 15.0;

        /// <summary>
        /// Spacing of the distance hatch, in model units.
        /// </summary>
        public double m_hatchDistance = 1.0;

        /// <summary>
        /// Number of cross hatch lines in each parameter direction.
        /// </summary>
        public int m_UHatchLines = 3;
        public int m_VHatchLines = 3;
    }
}
