/*
 * Carries the options for a mass property computation: density, face thickness, edge and vertex
 * radii, and face area and volume modes. Each option is copied into a public field that callers
 * may change.
 */
namespace Teltazo.SolidsSharp.Core;

public class IwMassPropertyBehavior(
    double dDensity,
    double dFaceThickness,
    double dEdgeCrossSectionRadius,
    double dVertexSphereRadius,
    IwMassPropertyBehavior.EFaceAreaBehaviour lFaceAreaBehavior,
    int lFaceVolumeBehavior = 0)
{
    public enum EFaceAreaBehaviour
    {
        eSolidRegion,
        eUpwardFaceUse,
        eAllFaceUses
    }
    public double m_dDensity = dDensity;
    public double m_dFaceThickness = dFaceThickness;
    public double m_dEdgeCrossSectionRadius = dEdgeCrossSectionRadius;
    public double m_dVertexSphereRadius = dVertexSphereRadius;
    public EFaceAreaBehaviour m_lFaceAreaBehavior = lFaceAreaBehavior;
    /// <summary>
    /// Defaults to 0 when omitted.
    /// </summary>
    public int m_lFaceVolumeBehavior = lFaceVolumeBehavior;
}
