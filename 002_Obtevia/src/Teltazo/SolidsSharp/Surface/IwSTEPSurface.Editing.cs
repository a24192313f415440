using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Surface;

/// <summary>
/// The editing operations of the STEP view of a surface: they act on the wrapped surface (the
/// view keeps showing it in its STEP parameterization); splitting wraps the two halves.
/// </summary>
public partial class IwSTEPSurface
{
    /// <summary>The wrapped surface.</summary>
    public IwSurface WrappedSurface => m_crSurface;

    public override int GetDegree(IwSrfParamType eSurfParam) => m_crSurface.GetDegree(eSurfParam);

    public override void Reverse(IwSrfParamType eSurfParam) => m_crSurface.Reverse(eSurfParam);

    public override void TrimWithDomain(IwExtent2d crTrimInterval) => m_crSurface.AdjustSTEPUVDomain(crTrimInterval);

    public override void AdjustSTEPUVDomain(IwExtent2d crNewSTEPUVDomain) => m_crSurface.AdjustSTEPUVDomain(crNewSTEPUVDomain);

    public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale) => m_crSurface.Transform(crRotateNMove, cpOptScale);

    public override void SplitAt(double dParam, IwSrfParamType eSurfParam, out IwSurface rpLeftSurface, out IwSurface rpRightSurface)
    {
        m_crSurface.SplitAt(dParam, eSurfParam, out IwSurface left, out IwSurface right);
        rpLeftSurface = new IwSTEPSurface(left);
        rpRightSurface = new IwSTEPSurface(right);
    }

    /// <summary>
    /// The wrapped surface's spline form over its STEP domain: the spline reparameterized from
    /// the natural domain onto the STEP one when they differ.
    /// </summary>
    private IwBSplineSurface my_step_spline()
    {
        IwBSplineSurface spline = m_crSurface.GetSplineRepresentation();
        if (spline == null)
            return null;
        IwExtent2d step = m_crSurface.STEPUVDomain;
        IwExtent2d natural = spline.NaturalUVDomain;
        if (!natural.IsContainedBy(step, 1e-12) || !step.IsContainedBy(natural, 1e-12))
        {
            spline = (IwBSplineSurface)spline.Copy();
            spline.Reparameterize(step);
        }
        return spline;
    }
}
