/*
 * Describes one side of a surface's UV domain: which parameter is constant along it (m_eParam),
 * whether it sits at that parameter's minimum or maximum (m_bMinParam), and how it runs relative
 * to another side (m_orientation). Those fields are set by the constructor's boundary number or by
 * locating a point with IsPointOnSurfaceSide or ArePointsOnSurfaceSide. They must be set before
 * Evaluate, CreateIsoCurve or MergeSurfaces read them. Two boundaries are compared by sampling
 * points and derivatives or by curve coincidence, and MergeSurfaces joins their B-spline forms
 * along the shared side.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Surface;

[Serializable]
public class IwSurfaceIsoBoundary
{
    public IwSurface m_surface;

    public double m_tolerance;

    /// <summary>
    /// UDirection means the side has constant u, so it runs along v; VDirection means constant v.
    /// </summary>
    public IwSrfParamType m_eParam;

    /// <summary>
    /// Set by ArePointsOnSurfaceSide; Evaluate reverses the traversal when it is
    /// OppositeOrientation.
    /// </summary>
    public IwOrientationType m_orientation;

    public bool m_bMinParam = true;

    public IwSurfaceIsoBoundary(IwSurface surface, double tolerance)
    {
        m_surface = surface;
        m_tolerance = tolerance;
    }

    /// <summary>
    /// Boundary numbers map to sides in the order u-min, u-max, v-min, v-max. Any other number
    /// leaves the field defaults untouched.
    /// </summary>
    public IwSurfaceIsoBoundary(IwSurface surface, double tolerance, int lBoundaryNumber)
    {
        m_surface = surface;
        m_tolerance = tolerance;
        switch (lBoundaryNumber)
        {
            case 0:
                m_eParam = IwSrfParamType.UDirection;
                m_bMinParam = true;
                break;
            case 1:
                m_eParam = IwSrfParamType.UDirection;
                m_bMinParam = false;
                break;
            case 2:
                m_eParam = IwSrfParamType.VDirection;
                m_bMinParam = true;
                break;
            case 3:
                m_eParam = IwSrfParamType.VDirection;
                m_bMinParam = false;
                break;
        }
    }

    /// <summary>
    /// First finds the side through the mid point, then compares the ends of that side's iso curve
    /// with the given start and end points. This sets m_orientation to same or opposite, depending
    /// on which end pairing matches within m_tolerance.
    /// </summary>
    public bool ArePointsOnSurfaceSide(IwVector3d startPoint, IwVector3d midPoint, IwVector3d endPoint)
    {
        if (!IsPointOnSurfaceSide(midPoint, useMidPointTest: true))
        {
            return false;
        }

        IwCurve iwCurve = CreateIsoCurve();
        if (iwCurve == null)
        {
            return false;
        }

        iwCurve.EvaluatePointNormalized(0.0, out var rPosition);
        iwCurve.EvaluatePointNormalized(1.0, out var rPosition2);
        if (startPoint.DistanceBetween(in rPosition) < m_tolerance && endPoint.DistanceBetween(in rPosition2) < m_tolerance)
        {
            m_orientation = IwOrientationType.SameOrientation;
            return true;
        }

        if (startPoint.DistanceBetween(in rPosition2) < m_tolerance && endPoint.DistanceBetween(in rPosition) < m_tolerance)
        {
            m_orientation = IwOrientationType.OppositeOrientation;
            return true;
        }

        // No end pairing matched, so the created iso curve is unlinked before failing.
        iwCurve.Unlink();
        return false;
    }

    /// <summary>
    /// Picks the side the point lies on and records it in m_eParam and m_bMinParam. The mid-point
    /// test only compares the midpoints of the four sides. Otherwise a global point solve projects
    /// the point into UV and classifies the result.
    /// </summary>
    public bool IsPointOnSurfaceSide(IwVector3d crPoint, bool useMidPointTest)
    {
        using CollectionPool<IwSolution, List<IwSolution>>.Checkout checkout = ObjectPool.CheckoutList<IwSolution>(4, out var checkedOut);
        IwExtent2d naturalUVDomain = m_surface.NaturalUVDomain;
        IwVector2d vUV = default;
        if (useMidPointTest)
        {
            // Normalized (0.5, 0) is the middle of the v-min side, so a match there means constant
            // v at its minimum.
            IwVector2d iwVector2d = naturalUVDomain.Evaluate(0.5, 0.0);
            m_surface.EvaluatePoint(iwVector2d, out var rPosition);
            if (rPosition.DistanceBetween(in crPoint) < m_tolerance)
            {
                m_bMinParam = true;
                m_eParam = IwSrfParamType.VDirection;
                return true;
            }

            iwVector2d = naturalUVDomain.Evaluate(0.0, 0.5);
            m_surface.EvaluatePoint(iwVector2d, out rPosition);
            if (rPosition.DistanceBetween(in crPoint) < m_tolerance)
            {
                m_bMinParam = true;
                m_eParam = IwSrfParamType.UDirection;
                return true;
            }

            iwVector2d = naturalUVDomain.Evaluate(0.5, 1.0);
            m_surface.EvaluatePoint(iwVector2d, out rPosition);
            if (rPosition.DistanceBetween(in crPoint) < m_tolerance)
            {
                m_bMinParam = false;
                m_eParam = IwSrfParamType.VDirection;
                return true;
            }

            iwVector2d = naturalUVDomain.Evaluate(1.0, 0.5);
            m_surface.EvaluatePoint(iwVector2d, out rPosition);
            if (rPosition.DistanceBetween(in crPoint) < m_tolerance)
            {
                m_bMinParam = false;
                m_eParam = IwSrfParamType.UDirection;
                return true;
            }

            return false;
        }

        try
        {
            // A solver exception is reported and treated as the point not being on any side.
            m_surface.GlobalPointSolve(naturalUVDomain, IwSolverOperationType.Intersect, crPoint, m_tolerance, null, IwSolutionRequestedType.Single, checkedOut);
        }
        catch
        {
            IwAssert.Message("Error");
            return false;
        }

        if (checkedOut.Count == 0)
        {
            return false;
        }

        // The first solution's start vector holds the solved u and v.
        vUV.Set(checkedOut[0].m_vStart[0], checkedOut[0].m_vStart[1]);
        // An interior UV is rejected; only points within 1e-5 of the domain edge count.
        if (!naturalUVDomain.IsPoint2dOnBoundary(in vUV, 0.00001))
        {
            return false;
        }

        double num = 0.00001;
        // Sides are tried in the order u-min, u-max, v-min, v-max, so a corner point is classified
        // as a u side.
        if (Math.Abs(vUV.x - naturalUVDomain.Min.x) < num)
        {
            m_bMinParam = true;
            m_eParam = IwSrfParamType.UDirection;
        }
        else if (Math.Abs(vUV.x - naturalUVDomain.Max.x) < num)
        {
            m_bMinParam = false;
            m_eParam = IwSrfParamType.UDirection;
        }
        else if (Math.Abs(vUV.y - naturalUVDomain.Min.y) < num)
        {
            m_bMinParam = true;
            m_eParam = IwSrfParamType.VDirection;
        }
        else
        {
            if (!(Math.Abs(vUV.y - naturalUVDomain.Max.y) < num))
            {
                IwAssert.Message("Error");
                return false;
            }

            m_bMinParam = false;
            m_eParam = IwSrfParamType.VDirection;
        }

        return true;
    }

    public IwCurve CreateIsoCurve()
    {
        IwExtent2d naturalUVDomain = m_surface.NaturalUVDomain;
        // Chooses the constant parameter for the side. For example, a u range of [0, 4] on the
        // u-max side gives dParam 4.
        double dParam = ((m_eParam != IwSrfParamType.UDirection) ? ((!m_bMinParam) ? naturalUVDomain.Max.y : naturalUVDomain.Min.y) : (m_bMinParam ? naturalUVDomain.Min.x : naturalUVDomain.Max.x));
        try
        {
            // Any failure while building the iso curve returns null instead of throwing.
            m_surface.CreateIsoParametricCurve(m_eParam, dParam, m_tolerance, out var rpCreatedCurve);
            return rpCreatedCurve;
        }
        catch
        {
            return null;
        }
    }

    public bool AreMergableBoundaries(IwSurfaceIsoBoundary other)
    {
        // Both boundaries must come from B-spline surfaces.
        if (!(m_surface is IwBSplineSurface) || !(other.m_surface is IwBSplineSurface))
        {
            return false;
        }

        // Samples 21 evenly spaced parameters, 0, 0.05, … 1. Evaluate applies each boundary's
        // orientation, so both sides are walked in the same spatial direction.
        for (int i = 0; i <= 20; i++)
        {
            double dNormalizedParameter = i * 1.0 / 20.0;
            Evaluate(dNormalizedParameter, out var rPointOnBoundary, out var derivativeAlongBoundary, out var derivativeInsideSurface);
            other.Evaluate(dNormalizedParameter, out var rPointOnBoundary2, out var derivativeAlongBoundary2, out var derivativeInsideSurface2);
            derivativeAlongBoundary.Unitize();
            derivativeAlongBoundary2.Unitize();
            derivativeInsideSurface.Unitize();
            derivativeInsideSurface2.Unitize();
            // Points must coincide within this boundary's tolerance, and the tangents along the
            // sides must agree within 0.01 degrees.
            if (rPointOnBoundary.DistanceBetween(in rPointOnBoundary2) > m_tolerance)
            {
                return false;
            }

            if (derivativeAlongBoundary.AngleBetweenInDegrees(in derivativeAlongBoundary2) > 0.01)
            {
                return false;
            }

            // The inward derivatives must point roughly opposite, within 1 degree, so the two
            // surfaces lie on either side of the shared edge.
            IwVector3d v = -derivativeInsideSurface2;
            if (derivativeInsideSurface.AngleBetweenInDegrees(in v) > 1.0)
            {
                return false;
            }
        }

        return true;
    }

    public IwSurface MergeSurfaces(IwSurfaceIsoBoundary other)
    {
        // Works on B-spline surfaces built from both spline representations; the joined result is
        // the first of them.
        IwBSplineSurface splineRepresentation = m_surface.GetSplineRepresentation();
        IwBSplineSurface splineRepresentation2 = other.m_surface.GetSplineRepresentation();
        IwBSplineSurface iwBSplineSurface = new IwBSplineSurface(splineRepresentation);
        IwBSplineSurface iwBSplineSurface2 = new IwBSplineSurface(splineRepresentation2);
        // When the sides use different parameters, the second surface's u and v are swapped and
        // then reversed. The side is then found again by locating this boundary's start, middle
        // and end points on it, and the merge is retried with that new boundary.
        if (other.m_eParam != m_eParam)
        {
            iwBSplineSurface2.SwapUV();
            iwBSplineSurface2.Reverse(other.m_eParam);
            Evaluate(0.0, out var rPointOnBoundary, out var _, out var _);
            Evaluate(0.5, out var rPointOnBoundary2, out var _, out var _);
            Evaluate(1.0, out var rPointOnBoundary3, out var _, out var _);
            IwSurfaceIsoBoundary iwSurfaceIsoBoundary = new IwSurfaceIsoBoundary(iwBSplineSurface2, other.m_tolerance);
            if (!iwSurfaceIsoBoundary.ArePointsOnSurfaceSide(rPointOnBoundary, rPointOnBoundary2, rPointOnBoundary3))
            {
                return null;
            }

            return MergeSurfaces(iwSurfaceIsoBoundary);
        }

        // The knots come from the direction running along this side: v knots for a constant-u
        // side, u knots for a constant-v side.
        List<double> list = [];
        if (m_eParam == IwSrfParamType.UDirection)
        {
            iwBSplineSurface.GetKnots(IwSrfParamType.VDirection, list);
        }
        else
        {
            iwBSplineSurface.GetKnots(IwSrfParamType.UDirection, list);
        }

        IwExtent1d iwExtent1d = new IwExtent1d(list[0], list[list.Count - 1]);
        // Index 1 selects the v interval, so the along-side interval of the other surface is
        // replaced. For example, if this side spans knots 0 to 1 and the other side's v range is
        // [2, 5], the other's v range becomes [0, 1].
        int lDesiredParamType = ((other.m_eParam == IwSrfParamType.UDirection) ? 1 : 0);
        IwExtent2d newDomain = iwBSplineSurface2.NaturalUVDomain.GetWithNewInterval(lDesiredParamType, in iwExtent1d);
        iwBSplineSurface2.Reparameterize(newDomain);
        // Differing orientations mean the sides run opposite ways, so the other surface is
        // reversed along its side before joining.
        if (m_orientation != other.m_orientation)
        {
            if (other.m_eParam == IwSrfParamType.UDirection)
            {
                iwBSplineSurface2.Reverse(IwSrfParamType.VDirection);
            }
            else
            {
                iwBSplineSurface2.Reverse(IwSrfParamType.UDirection);
            }
        }

        iwBSplineSurface.JoinWith(m_eParam, m_bMinParam, iwBSplineSurface2, other.m_eParam, other.m_bMinParam, m_tolerance);
        return iwBSplineSurface;
    }

    public bool AreMatchingBoundaries(IwSurfaceIsoBoundary crOtherBoundary)
    {
        // Both sides are turned into iso curves; if either cannot be built, the sides are treated
        // as not matching.
        IwCurve iwCurve = CreateIsoCurve();
        if (iwCurve == null)
        {
            IwAssert.Message("Error");
            return false;
        }

        IwCurve iwCurve2 = crOtherBoundary.CreateIsoCurve();
        if (iwCurve2 == null)
        {
            IwAssert.Message("Error");
            return false;
        }

        using CollectionPool<IwSolution, List<IwSolution>>.Checkout checkout = ObjectPool.CheckoutList<IwSolution>(4, out var checkedOut);
        IwExtent1d naturalInterval = iwCurve.NaturalInterval;
        IwExtent1d naturalInterval2 = iwCurve2.NaturalInterval;
        iwCurve.GlobalCoincidenceChecker(naturalInterval, iwCurve2, naturalInterval2, m_tolerance, out var _, checkedOut);
        if (checkedOut.Count == 0)
        {
            return false;
        }

        // One to three coincidence solutions are accepted. With three, a trailing non-range
        // solution is dropped, and then the middle one too if it is not a range.
        if (checkedOut.Count > 3)
        {
            return false;
        }

        if (checkedOut.Count == 3 && checkedOut[2].m_eSolutionType != IwSolutionType.RangeOfValues)
        {
            checkedOut.RemoveAt(2);
            if (checkedOut[1].m_eSolutionType != IwSolutionType.RangeOfValues)
            {
                checkedOut.RemoveAt(1);
            }
        }

        // The first and last remaining solutions must be coincident ranges.
        IwSolution rSol = checkedOut[0];
        IwSolution rSol2 = checkedOut[checkedOut.Count - 1];
        if (rSol.m_eSolutionType != IwSolutionType.RangeOfValues)
        {
            return false;
        }

        if (rSol2.m_eSolutionType != IwSolutionType.RangeOfValues)
        {
            return false;
        }

        // The first range must start, and the last range must end, on an end of both curves'
        // intervals within 1e-10. This means the overlap covers the curves end to end.
        if (!naturalInterval.IsValueOnBoundary(rSol.m_vStart[0], 1E-10))
        {
            return false;
        }

        if (!naturalInterval2.IsValueOnBoundary(rSol.m_vStart[1], 1E-10))
        {
            return false;
        }

        if (!naturalInterval.IsValueOnBoundary(rSol2.m_vEnd[0], 1E-10))
        {
            return false;
        }

        if (!naturalInterval2.IsValueOnBoundary(rSol2.m_vEnd[1], 1E-10))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the unit UV direction pointing from the side into the domain. For example, the u-max
    /// side gives (-1, 0).
    /// </summary>
    public IwVector2d GetUVBinormal()
    {
        if (m_eParam == IwSrfParamType.UDirection)
        {
            if (m_bMinParam)
            {
                return new IwVector2d(1.0, 0.0);
            }

            return new IwVector2d(-1.0, 0.0);
        }

        if (m_bMinParam)
        {
            return new IwVector2d(0.0, 1.0);
        }

        return new IwVector2d(0.0, -1.0);
    }

    public void Evaluate(double dNormalizedParameter, out IwVector3d rPointOnBoundary, out IwVector3d derivativeAlongBoundary, out IwVector3d derivativeInsideSurface)
    {
        // Opposite orientation walks the side from its other end: parameter 0.2 is evaluated at
        // 0.8.
        if (m_orientation == IwOrientationType.OppositeOrientation)
        {
            dNormalizedParameter = 1.0 - dNormalizedParameter;
        }

        rPointOnBoundary = IwVector3d.Zero;
        derivativeAlongBoundary = IwVector3d.Zero;
        derivativeInsideSurface = IwVector3d.Zero;
        IwExtent2d naturalUVDomain = m_surface.NaturalUVDomain;
        if (m_eParam == IwSrfParamType.UDirection)
        {
            if (m_bMinParam)
            {
                IwVector2d iwVector2d2 = naturalUVDomain.Evaluate(0.0, dNormalizedParameter);
                // On a constant-u side the first derivative output crosses the side and the second
                // runs along it, so the outputs are assigned in that order.
                m_surface.Evaluate1stDerivatives(iwVector2d2, true, true, out rPointOnBoundary, out derivativeInsideSurface, out derivativeAlongBoundary);
                if (m_orientation == IwOrientationType.OppositeOrientation)
                {
                    // Negating the along-side derivative keeps it pointing in the reversed walking
                    // direction.
                    derivativeAlongBoundary = -derivativeAlongBoundary;
                }

                return;
            }

            IwVector2d iwVector2d3 = naturalUVDomain.Evaluate(1.0, dNormalizedParameter);
            m_surface.Evaluate1stDerivatives(iwVector2d3, true, true, out rPointOnBoundary, out derivativeInsideSurface, out derivativeAlongBoundary);
            if (m_orientation == IwOrientationType.OppositeOrientation)
            {
                derivativeAlongBoundary = -derivativeAlongBoundary;
            }

            // On a max side the cross derivative points out of the domain, so it is negated to
            // point inward.
            derivativeInsideSurface = -derivativeInsideSurface;
        }
        else if (m_bMinParam)
        {
            IwVector2d iwVector2d4 = naturalUVDomain.Evaluate(dNormalizedParameter, 0.0);
            // On a constant-v side the roles swap: the first derivative runs along the side and
            // the second crosses it.
            m_surface.Evaluate1stDerivatives(iwVector2d4, true, true, out rPointOnBoundary, out derivativeAlongBoundary, out derivativeInsideSurface);
            if (m_orientation == IwOrientationType.OppositeOrientation)
            {
                derivativeAlongBoundary = -derivativeAlongBoundary;
            }
        }
        else
        {
            IwVector2d iwVector2d5 = naturalUVDomain.Evaluate(dNormalizedParameter, 1.0);
            m_surface.Evaluate1stDerivatives(iwVector2d5, true, true, out rPointOnBoundary, out derivativeAlongBoundary, out derivativeInsideSurface);
            if (m_orientation == IwOrientationType.OppositeOrientation)
            {
                derivativeAlongBoundary = -derivativeAlongBoundary;
            }

            derivativeInsideSurface = -derivativeInsideSurface;
        }
    }

    /// <summary>
    /// Returns the boundary point at the normalized parameter, the derivative across the boundary
    /// pointing into the surface, and the UV of the point.
    /// </summary>
    public void NormalizedEvaluate(double dNormalizedParameter, out IwVector3d rPointOnBoundary, out IwVector3d rInteriorBinormalDerivative, out IwVector2d rUVPointOnBoundary)
    {
        IwVector3d rDerivVector = default;
        IwVector3d rDerivVector2 = default;
        // Unlike Evaluate, m_orientation is ignored here, so the parameter follows the surface's
        // own direction along the side.
        if (m_eParam == IwSrfParamType.UDirection)
        {
            if (m_bMinParam)
            {
                IwVector2d iwVector2d2 = m_surface.NaturalUVDomain.Evaluate(0.0, dNormalizedParameter);
                m_surface.Evaluate1stDerivatives(iwVector2d2, true, true, out rPointOnBoundary, out rInteriorBinormalDerivative, out rDerivVector2);
                rUVPointOnBoundary = iwVector2d2;
                return;
            }

            IwVector2d iwVector2d3 = m_surface.NaturalUVDomain.Evaluate(1.0, dNormalizedParameter);
            m_surface.Evaluate1stDerivatives(iwVector2d3, true, true, out rPointOnBoundary, out rInteriorBinormalDerivative, out rDerivVector2);
            // Negated so the cross derivative points into the surface from the max side.
            rInteriorBinormalDerivative = -rInteriorBinormalDerivative;
            rUVPointOnBoundary = iwVector2d3;
        }
        else if (m_bMinParam)
        {
            IwVector2d iwVector2d4 = m_surface.NaturalUVDomain.Evaluate(dNormalizedParameter, 0.0);
            m_surface.Evaluate1stDerivatives(iwVector2d4, true, true, out rPointOnBoundary, out rDerivVector, out rInteriorBinormalDerivative);
            rUVPointOnBoundary = iwVector2d4;
        }
        else
        {
            IwVector2d iwVector2d5 = m_surface.NaturalUVDomain.Evaluate(dNormalizedParameter, 1.0);
            m_surface.Evaluate1stDerivatives(iwVector2d5, true, true, out rPointOnBoundary, out rDerivVector2, out rInteriorBinormalDerivative);
            rInteriorBinormalDerivative = -rInteriorBinormalDerivative;
            rUVPointOnBoundary = iwVector2d5;
        }
    }

    public void ComputePercentOffsetIsoParameter(double dStepPercent, out double rdIsoParameter)
    {
        // The offset is capped at 45 percent, which keeps the iso parameter on this side's half of
        // the range.
        if (dStepPercent > 45.0)
        {
            dStepPercent = 45.0;
        }

        IwExtent2d naturalUVDomain = m_surface.NaturalUVDomain;
        if (m_eParam == IwSrfParamType.UDirection)
        {
            IwExtent1d iwExtent1d = new IwExtent1d(naturalUVDomain.Min.x, naturalUVDomain.Max.x);
            if (m_bMinParam)
            {
                // Offsets inward from the side. For example, a u range of [0, 10] with 20 percent
                // gives 2 on the min side and 8 on the max side.
                rdIsoParameter = iwExtent1d.Evaluate(dStepPercent / 100.0);
            }
            else
            {
                rdIsoParameter = iwExtent1d.Evaluate(1.0 - dStepPercent / 100.0);
            }
        }
        else
        {
            IwExtent1d iwExtent1d2 = new IwExtent1d(naturalUVDomain.Min.y, naturalUVDomain.Max.y);
            if (m_bMinParam)
            {
                rdIsoParameter = iwExtent1d2.Evaluate(dStepPercent / 100.0);
            }
            else
            {
                rdIsoParameter = iwExtent1d2.Evaluate(1.0 - dStepPercent / 100.0);
            }
        }
    }
}
