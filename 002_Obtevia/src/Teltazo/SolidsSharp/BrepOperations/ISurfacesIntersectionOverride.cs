/*
 * A pluggable contract that intersects two surfaces, takes optional tolerances, reports results
 * through caller-supplied lists and returns a bool.
 */
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public interface ISurfacesIntersectionOverride
    {
        bool DoIntersection(IwSurface surface1, IwSurface surface2, double? opt3DApproximationTol, double? optAngleTolRadians, List<IwCurve> curves3D, List<IwTsectCurveType> curveTypes, List<double> deviations);
    }
}
