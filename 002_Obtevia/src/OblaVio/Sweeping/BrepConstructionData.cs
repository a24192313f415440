/*
 * Collects a shell description and its tolerance, then translates that single shell into a brep
 * when MakeBrep is called.
 */
using System.Linq;

namespace OblaVio.Sweeping
{
    /// <summary>
    /// Wraps an IwBrep and what's required to build it from scratch.
    /// </summary>
    public struct BrepConstructionData
    {
        public BrepTranslation.ShellInfo Shell;
        public BrepTranslation.EdgeInfoCache<Teltazo.SolidsSharp.Curve.IwCurve, Teltazo.SolidsSharp.Brep.IwVertex> EdgeCache;
        public Transformations.TransformSRT Transform;
        public double Tol;

        /// <summary>
        /// Starts with a fresh shell, an empty edge cache and an identity transform; the
        /// parameterless struct constructor skips this and leaves these fields at their default
        /// values.
        /// </summary>
        public BrepConstructionData(double tol)
        {
            this.Shell = new BrepTranslation.ShellInfo(true);
            this.EdgeCache = new BrepTranslation.EdgeInfoCache<Teltazo.SolidsSharp.Curve.IwCurve, Teltazo.SolidsSharp.Brep.IwVertex>();
            this.Transform = Transformations.TransformSRT.Identity();
            this.Tol = tol;
        }

        public Teltazo.SolidsSharp.Brep.IwBrep MakeBrep()
        {
            // Each call wraps the one Shell in a new single-element list; only Shell and Tol are
            // passed to the translation.
            return BrepTranslation.ExternalToBrepTranslation.TranslateGivenTolNoCleanup(new System.Collections.Generic.List<BrepTranslation.ShellInfo>() { Shell }, Tol);
        }
    }
}
