/*
 * Presents a wrapped surface through its STEP parameterization. Domain, point and derivative
 * evaluation are forwarded to the wrapped surface's STEP members, and knot queries describe a
 * single span over that STEP domain. SwapUV and mirroring act on the wrapped surface.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.Utils;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Teltazo.SolidsSharp.Surface;

public partial class IwSTEPSurface(IwSurface crSurface) : IwSurface
{
    private IwSurface m_crSurface = crSurface;

    public override IwExtent2d NaturalUVDomain => m_crSurface.STEPUVDomain;

    public override IwBSplineSurface GetSplineRepresentation()
    {
        return my_step_spline();
    }

    public override void EvaluatePoint(IwVector2d crUV, out IwVector3d rPoint)
    {
        m_crSurface.EvaluateSTEPPoint(crUV, out rPoint);
    }

    public override void Evaluate(IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv, bool bUFromLeft, bool bVFromLeft, bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives)
    {
        m_crSurface.EvaluateSTEP(crUV, lHighestUDeriv, lHighestVDeriv, bUFromLeft, bVFromLeft, bOnlyUpperHalf, aDerivatives);
    }

    /// <summary>
    /// The continuity and point arguments are ignored, so the whole STEP domain is always returned
    /// as the continuous range.
    /// </summary>
    public override IwExtent2d GetDomainWithContinuity(IwContinuityType eMinimumContinuity, IwVector2d crUV, IwVector2d crUVVector)
    {
        return m_crSurface.STEPUVDomain;
    }

    /// <summary>
    /// Reports one span: the two ends of the STEP domain in the requested direction, each with
    /// multiplicity degree + 1. For example, a u range of [0, 2] and degree 3 gives knots [0, 2]
    /// and multiplicities [4, 4].
    /// </summary>
    public override void GetKnots(IwSrfParamType eSurfParam, List<double> rKnots, List<int> pKnotMultiplicities)
    {
        rKnots.Clear();
        // Multiplicities are optional; a null list is skipped here and when filling.
        pKnotMultiplicities?.Clear();

        IwExtent2d stepDomain = m_crSurface.STEPUVDomain;
        if (eSurfParam == IwSrfParamType.UDirection)
        {
            rKnots.Add(stepDomain.Min.x);
            rKnots.Add(stepDomain.Max.x);
        }
        else
        {
            rKnots.Add(stepDomain.Min.y);
            rKnots.Add(stepDomain.Max.y);
        }

        if (pKnotMultiplicities != null)
        {
            int degree = m_crSurface.GetDegree(eSurfParam);
            pKnotMultiplicities.Add(degree + 1);
            pKnotMultiplicities.Add(degree + 1);
        }
    }

    public override void SwapUV()
    {
        m_crSurface.SwapUV();
    }

    public override IwSurface CreateMirrorSurface(in IwAxis2Placement crMirrorPlane)
    {
        // The mirror is built from the wrapped surface and wrapped again, so it keeps reporting
        // the STEP parameterization.
        return new IwSTEPSurface(m_crSurface.CreateMirrorSurface(in crMirrorPlane));
    }
}
