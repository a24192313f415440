namespace Teltazo.SolidsSharp.Surface;

using System;
using Core;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Construction;

/// <summary>
/// Evaluation with derivatives, transforms, mirroring and STEP domain of the deformed surface.
/// The deformer only moves points, so the derivatives are finite differences of the deformed
/// points; a transform or a mirror M is applied to the base surface and conjugates the deformer
/// (M D M^-1), so the new surface is M applied to the old one and the recorded deformations keep
/// their size.
/// </summary>
public partial class IwDeformedSurface
{
    /// <summary>
    /// The point (the base evaluated simply when bNeedSimple) deformed, and the partial
    /// derivatives by finite differences of deformed points inside the domain.
    /// </summary>
    private void EvaluateGeneral(bool bNeedSimple, IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv,
        bool bUFromLeft, bool bVFromLeft, bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives)
    {
        if (bNeedSimple)
        {
            IwVector2d uv = m_crSurface.NaturalUVDomain.ClampPoint2d(crUV);
            Span<IwVector3d> data = stackalloc IwVector3d[1];
            m_crSurface.EvaluateSimple(uv, 0, 0, bUFromLeft, bVFromLeft, false, new Span2d<IwVector3d>(data, 1, 1));
            aDerivatives[0, 0] = m_pSD.DeformPointAndSetMaxDeform(data[0]);
        }
        else
        {
            EvaluatePoint(crUV, out IwVector3d point);
            aDerivatives[0, 0] = point;
        }
        if (lHighestUDeriv + lHighestVDeriv > 0)
            FillDerivativesByDifferences(crUV, lHighestUDeriv, lHighestVDeriv, aDerivatives);
    }

    /// <summary>
    /// A deformer applying an inner deformer in the frame of a transform: T(D(T^-1(p))).
    /// </summary>
    private sealed class IwConjugatedDeformer : IwSpaceDeformer
    {
        private readonly IwSpaceDeformer m_inner;
        private readonly Func<IwVector3d, IwVector3d> m_forward;
        private readonly Func<IwVector3d, IwVector3d> m_inverse;

        public IwConjugatedDeformer(IwSpaceDeformer inner, Func<IwVector3d, IwVector3d> forward, Func<IwVector3d, IwVector3d> inverse)
        {
            m_inner = inner;
            m_forward = forward;
            m_inverse = inverse;
        }

        public override IwVector3d DeformPoint(IwVector3d originalPoint) => m_forward(m_inner.DeformPoint(m_inverse(originalPoint)));
    }

    /// <summary>
    /// The base surface to edit: this one when owned, else a copy that this surface then owns.
    /// </summary>
    private IwSurface my_owned_base()
    {
        if (!m_bOwnsSurface)
        {
            m_crSurface = m_crSurface.Copy();
            m_crSurface.OwningSurface = this;
            m_bOwnsSurface = true;
        }
        return m_crSurface;
    }

    /// <summary>
    /// Moves the surface: the base is transformed (scaled first) and the deformer conjugated
    /// by the transform.
    /// </summary>
    public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
    {
        using var _ = new EditScoper(this);
        my_owned_base().Transform(crRotateNMove, cpOptScale);
        IwAxis2Placement placement = crRotateNMove;
        IwVector3d? scale = cpOptScale;
        IwVector3d Forward(IwVector3d p) => placement.TransformPoint(scale.HasValue ? p.Multiply(scale.Value) : p);
        IwVector3d Inverse(IwVector3d p)
        {
            IwVector3d local = placement.InvertPoint3d(p);
            return scale.HasValue ? local.Divide(scale.Value) : local;
        }
        m_pSD = new IwConjugatedDeformer(m_pSD, Forward, Inverse);
    }

    /// <summary>
    /// The mirror image: a deformed surface on the mirrored base with the deformer conjugated
    /// by the mirror.
    /// </summary>
    public override IwSurface CreateMirrorSurface(in IwAxis2Placement crMirrorPlane)
    {
        IwAxis2Placement plane = crMirrorPlane;
        IwSurface mirroredBase = m_crSurface.CreateMirrorSurface(crMirrorPlane);
        var deformer = new IwConjugatedDeformer(m_pSD, p => plane.MirrorPoint(p), p => plane.MirrorPoint(p));
        var mirrored = new IwDeformedSurface(deformer, mirroredBase, true);
        mirroredBase.OwningSurface = mirrored;
        return mirrored;
    }

    /// <summary>The deformation keeps parameters, so the base surface's STEP domain is adjusted.</summary>
    public override void AdjustSTEPUVDomain(IwExtent2d crNewSTEPUVDomain)
    {
        using var _ = new EditScoper(this);
        my_owned_base().AdjustSTEPUVDomain(crNewSTEPUVDomain);
    }

    /// <summary>
    /// A bicubic interpolating the deformed points of a grid over the domain (four samples per
    /// knot span of the base in each direction, at least eight), given the surface's domain.
    /// The deformation is not polynomial, so this is an approximation.
    /// </summary>
    private IwBSplineSurface my_spline_approximation()
    {
        IwExtent2d domain = NaturalUVDomain;
        int CountAlong(IwSrfParamType direction)
        {
            var knots = new System.Collections.Generic.List<double>();
            m_crSurface.GetKnots(direction, knots, null);
            return Math.Max(8, 4 * Math.Max(1, knots.Count - 1) + 1);
        }
        int numU = CountAlong(IwSrfParamType.UDirection), numV = CountAlong(IwSrfParamType.VDirection);
        var points = new System.Collections.Generic.List<IwVector3d>(numU * numV);
        for (int i = 0; i < numU; i++)
            for (int j = 0; j < numV; j++)
                points.Add(EvaluatePoint(domain.Evaluate((double)i / (numU - 1), (double)j / (numV - 1))));
        IwBSplineSurface.InterpolatePoints(points, numU, numV, 3, 3, null, null, null, IwCurveParameterizationType.Uniform,
            out IwBSplineSurface spline);
        spline?.Reparameterize(domain);
        return spline;
    }
}
