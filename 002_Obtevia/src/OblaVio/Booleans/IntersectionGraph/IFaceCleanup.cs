using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;

namespace OblaVio.Booleans.IntersectionGraph
{
    /// <summary>
    /// Cleans the faces of a brep constructed from an intersection graph. Returns the cleaned
    /// brep and, when the faces were copied, the map from old faces to new ones.
    /// </summary>
    public interface IFaceCleanup
    {
        IwBrep? DoFaceCleanup(IwBrep brep, out Dictionary<IwFace, IwFace>? facesMap);
    }
}
