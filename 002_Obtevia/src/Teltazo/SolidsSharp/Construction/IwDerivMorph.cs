namespace Teltazo.SolidsSharp.Construction
{
    /// <summary>
    /// One morph of a derivative surface definition at a parameter of its base curve: the cross
    /// tangent's length, its rotations about the curve and along it (degrees), and the radius
    /// of curvature and acceleration of the second derivative (zero keeps the surface's).
    /// Between morphs the definition interpolates them (IwDerivSurfDefinition.EvaluateMorphs).
    /// </summary>
    public struct IwDerivMorph
    {
        public double m_dParameter;
        public double m_dTanLength;
        public double m_dRotationAroundCurveDeg;
        public double m_dRotationAlongCurveDeg;
        public double m_dRadiusOfCurvature;
        public double m_dAccelaration;
    }
}
