using Teltazo.SolidsSharp.Brep;

namespace OblaVio.Booleans.IntersectionGraph
{
    /// <summary>
    /// Sets up the regions and shells of a brep constructed from an intersection graph.
    /// </summary>
    public interface IRegionsFixup
    {
        void DoRegionsFixup(IwBrep brep);
    }
}
