using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;

namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Builds the difference parts of a local operation from their infos.
    /// </summary>
    public interface IDiffpartConstructor
    {
        List<IwBrep> ConstructDiffs(IEnumerable<DiffPartInfo> partInfos, SurfaceRelationsCache surfaceRelations, double tol);
    }
}
