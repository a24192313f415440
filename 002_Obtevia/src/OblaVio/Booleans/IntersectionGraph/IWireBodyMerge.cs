using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;

namespace OblaVio.Booleans.IntersectionGraph
{
    /// <summary>
    /// Merges wire bodies into one, splitting their edges where they intersect.
    /// </summary>
    public interface IWireBodyMerge
    {
        IwBrep Merge(List<IwBrep> wireBodies, ICurvesIntersectionOverride intersectionOverride = default, double? tol3d = default);
    }
}
