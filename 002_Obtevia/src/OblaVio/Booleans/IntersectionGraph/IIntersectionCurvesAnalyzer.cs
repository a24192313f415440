using System.Collections.Generic;
using OblaVio.BrepVariants;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.Booleans.IntersectionGraph
{
    /// <summary>
    /// Filters or trims the curves where two surfaces intersect before they enter the graph.
    /// </summary>
    public interface IIntersectionCurvesAnalyzer
    {
        List<IwCurve> AnalyzeCurves(List<IwCurve> curves, IwSurface surface, Face? optFace, IwSurface otherSurface,
            Face? optOtherFace, double tol3d);
    }
}
