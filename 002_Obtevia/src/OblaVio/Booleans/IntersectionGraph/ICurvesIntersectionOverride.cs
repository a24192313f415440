using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.Booleans.IntersectionGraph
{
    /// <summary>
    /// Lets a caller take over the intersection of two curves when the wire bodies of an
    /// intersection graph are merged. Returns false when the pair is not to be intersected.
    /// </summary>
    public interface ICurvesIntersectionOverride
    {
        bool DoIntersection(IwCurve curve1, IEnumerable<IwSurface> helperSurfaces1, IwCurve curve2,
            IEnumerable<IwSurface> helperSurfaces2, double tolerance, List<IwSolution> solutions);
    }
}
