/*
 * Abstract base for local topology solvers that keeps one surface and its UV domain, assigned
 * together by SetSurface.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.Solvers {
  public abstract class TLSSurface : IwTopoLocalSolver {
    internal TLSSurface(IwTopologySolver rTopologySolver) : base(rTopologySolver, false) { }

    // Internal surface and UV domain to use
    internal IwSurface Surface;
    internal IwExtent2d UVDomain;

    /// <summary>
    /// Stores both values unchecked; each call replaces the previous pair.
    /// </summary>
    public void SetSurface(IwSurface surface, IwExtent2d uvDomain) {
      Surface = surface;
      UVDomain = uvDomain;
    }
  }
}
