/*
 * Wraps a base surface with a space deformer. A point is evaluated on the base surface at the same
 * UV and then moved by the deformer, which records the largest displacement it applies. Domain,
 * knots, reversal, splitting and trimming are forwarded to the base surface, and periodicity in U
 * and V is captured once at construction. Whether the wrapper owns its base decides how cloning
 * copies the base and whether SwapUV and TrimWithDomain may edit it.
 */
namespace Teltazo.SolidsSharp.Surface;

using Core;
using Teltazo.SolidsSharp.Construction;
using Obtevia.Utils;
using System;
using System.Collections.Generic;

public partial class IwDeformedSurface : IwSurface
{
    /// <summary>
    /// Clones and split halves share one deformer, so every construction resets the maximum
    /// deformation it records.
    /// </summary>
    private IwSpaceDeformer m_pSD;
    /// <summary>
    /// When true, the wrapper owns the base: clones copy it, and SwapUV and TrimWithDomain may
    /// change it.
    /// </summary>
    private bool            m_bOwnsSurface;
    private IwSurface        m_crSurface;
    /// <summary>
    /// These flags are fixed at construction and are not refreshed by SetBaseSurface.
    /// </summary>
    private bool            m_bIsPeriodicOnU;
    private bool            m_bIsPeriodicOnV;

    public IwDeformedSurface(IwSpaceDeformer pSD,
                   IwSurface crSurface,
                   bool bOwnsSurface)
    {
        m_bOwnsSurface = bOwnsSurface;
        m_pSD = pSD;
        m_pSD.ResetMaxDeform();
        m_crSurface = crSurface;
        m_bIsPeriodicOnU = false;
        m_bIsPeriodicOnV = false;

        // An inner deformed surface passes on its stored flags instead of being tested again.
        if (crSurface is IwDeformedSurface deformSrf)
        {
            m_bIsPeriodicOnU = deformSrf.m_bIsPeriodicOnU;
            m_bIsPeriodicOnV = deformSrf.m_bIsPeriodicOnV;
        }
        else
        {
            IwExtent2d uvDomain = crSurface.NaturalUVDomain;
            if (crSurface.IsPeriodic(uvDomain, IwSrfParamType.UDirection))
                m_bIsPeriodicOnU = true;

            if (crSurface.IsPeriodic(uvDomain, IwSrfParamType.VDirection))
                m_bIsPeriodicOnV = true;
        }
    }

    public override IwBSplineSurface GetSplineRepresentation()
    {
        return my_spline_approximation();
    }

    /// <summary>
    /// Returns true when the largest displacement recorded since the last reset exceeds dTol;
    /// EvaluatePoint calls add to that record.
    /// </summary>
    public bool CheckDeformationMagnitude(double dTol)
    {
        if (m_pSD.GetMaxDeform().Length() > dTol)
            return true;

        return false;
    }

    protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
    {
        IwDeformedSurface pCopy;

        // An owned base is deep-copied and pointed back at its new wrapper; otherwise both
        // wrappers share the same base.
        if (m_bOwnsSurface)
        {
            var pSurf = (IwSurface)CloneUtils.CloneT(m_crSurface);
            pCopy = new IwDeformedSurface(m_pSD, pSurf, true);
            pSurf.OwningSurface = pCopy;
        }
        else
        {
            pCopy = new IwDeformedSurface(m_pSD, m_crSurface, false);
        }

        return pCopy;
    }

    public IwSurface GetBaseSurface()
    {
        return m_crSurface;
    }

    /// <summary>
    /// The deformation moves points but keeps parameters, so the domain is the base surface's.
    /// </summary>
    public override IwExtent2d NaturalUVDomain => m_crSurface.NaturalUVDomain;

    /// <summary>
    /// Reports degree 3 in both directions, whatever the base surface's degree.
    /// </summary>
    public override int GetDegree(IwSrfParamType eSurfParam)
    {
        return 3;
    }

    public override void GetKnots(IwSrfParamType eSurfParam, List<double> rKnots, List<int> pKnotMultiplicities)
    {
        m_crSurface.GetKnots(eSurfParam, rKnots, pKnotMultiplicities);
    }

    public void SetBaseSurface(IwSurface pSurface)
    {
        m_crSurface = pSurface;
    }

    public override void EvaluatePoint(IwVector2d crUV, out IwVector3d rPoint)
    {
        var uv = crUV;
        IwExtent2d uvDomain = m_crSurface.NaturalUVDomain;
        var uvDiag = uvDomain.DiagonalVector;

        const double tol = 1e-10;
        // A point just outside the domain is clamped onto it. The tolerance grows with the
        // coordinates, so uv = (100, 0) allows about 1e-10 × 101 ≈ 1e-8; points farther out reach
        // IwAssert.Fails.
        if (!uvDomain.ContainsPoint2d(uv, tol)) // check if UV is outside of surface domain
        {
            var absoluteTol = tol * (1.0 + Math.Abs(uv.x) + Math.Abs(uv.y));
            if (uvDomain.ContainsPoint2d(uv, absoluteTol))
                uv = uvDomain.ClampPoint2d(uv);
            else
                IwAssert.Fails();
        }

        m_crSurface.EvaluatePoint(uv, out IwVector3d pt);
        // The deformer moves the base point and also updates its maximum-deformation record.
        rPoint = m_pSD.DeformPointAndSetMaxDeform(pt);
    }

    public override void Evaluate(IwVector2d crUV,
                  int lHighestUDeriv, int lHighestVDeriv,
                  bool bUFromLeft, bool bVFromLeft, bool bOnlyUpperHalf,
                  Span2d<IwVector3d> aDerivatives)
    {
        // Both evaluators share EvaluateGeneral and differ only in this flag.
        bool bNeedSimple = false;
        EvaluateGeneral(bNeedSimple, crUV, lHighestUDeriv, lHighestVDeriv,
                        bUFromLeft, bVFromLeft, bOnlyUpperHalf, aDerivatives);
    }

    public override void EvaluateSimple(IwVector2d crUV,
                          int lHighestUDeriv, int lHighestVDeriv,
                          bool bUFromLeft, bool bVFromLeft, bool bOnlyUpperHalf,
                          Span2d<IwVector3d> aDerivatives)
    {
        bool bNeedSimple = true;
        EvaluateGeneral(bNeedSimple, crUV, lHighestUDeriv, lHighestVDeriv,
                        bUFromLeft, bVFromLeft, bOnlyUpperHalf, aDerivatives);
    }

    public override void Reverse(IwSrfParamType eSurfParam)
    {
        m_crSurface.Reverse(eSurfParam);
    }

    public override void SplitAt(double dParam,
                   IwSrfParamType eSurfParam,
                   out IwSurface rpLeftSurface,
                   out IwSurface rpRightSurface)
    {
        // Each half is wrapped in a new deformed surface that owns it and shares this deformer.
        m_crSurface.SplitAt(dParam, eSurfParam, out var pLeftChild, out var pRightChild);

        IwDeformedSurface pDefSrf;
        rpLeftSurface = pDefSrf = new IwDeformedSurface(m_pSD, pLeftChild, true);
        pLeftChild.OwningSurface = pDefSrf;

        rpRightSurface = pDefSrf = new IwDeformedSurface(m_pSD, pRightChild, true);
        pRightChild.OwningSurface = pDefSrf;
    }

    public override void SwapUV()
    {
        if (m_bOwnsSurface)
        {
            m_crSurface.SwapUV();
        }
        else
        {
            IwAssert.Fails();
        }
    }

    public override void TrimWithDomain(IwExtent2d crTrimInterval)
    {
        using var pObjLock = new EditScoper(this);
        IwExtent2d uvDomain = m_crSurface.NaturalUVDomain;

        bool bEvaluate = false;

        // A corner outside the domain (tolerance 1e-10) is sent through EvaluatePoint, which
        // clamps or asserts, and the base trim is then skipped.
        if (!uvDomain.ContainsPoint2d(crTrimInterval.Min, 1e-10))
        {
            this.EvaluatePoint(crTrimInterval.Min, out var _);
            bEvaluate = true;
        }

        if (!uvDomain.ContainsPoint2d(crTrimInterval.Max, 1e-10))
        {
            this.EvaluatePoint(crTrimInterval.Max, out var _);
            bEvaluate = true;
        }

        if (m_bOwnsSurface)
        {
            if (!bEvaluate)
                m_crSurface.TrimWithDomain(crTrimInterval);
        }
        else
        {
            IwAssert.Fails();
        }
    }

    public override void Dump()
    {
        Console.WriteLine("\nIwDeformedSurface = , Space Deformer - %x\n", m_pSD);

        m_crSurface.Dump();
    }
}
