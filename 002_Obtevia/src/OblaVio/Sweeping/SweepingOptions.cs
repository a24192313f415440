using System.Diagnostics.CodeAnalysis;
using Teltazo.SolidsSharp;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using OblaVio.Profiles;

// ReSharper disable once CheckNamespace
namespace OblaVio.Sweeping
{
    public struct SweepingOptions
    {
        public SweepingOptions(bool combineCurves, bool multiShells, bool splitByPlane, bool close,
            IwAxis2Placement? startMiterPlane = null, IwAxis2Placement? endMiterPlane = null, bool linearMiters = false)
        {
            CombineCurves = combineCurves;
            MultiShells = multiShells;
            SplitByPlane = splitByPlane;
            Close = close;
            StartMiterPlane = startMiterPlane;
            EndMiterPlane = endMiterPlane;
            LinearMiters = linearMiters;
        }
        
        public static SweepingOptions Default()
        {
            // The default combines curve parts into one brep, with no multiple shells, no plane
            // split, no capping and no miters.
            return new SweepingOptions(true, false, false, false);
        }

        /// <summary>
        /// Whether to combine the sweep parts for every curve into a cohesive brep
        /// </summary>
        public bool CombineCurves { get; set; }

        /// <summary>
        /// Whether to make a separate shell for every closed part of the profile. Without multi shell the same BrepConstructionData can be used to collect parts of multiple profiles.
        /// </summary>
        public bool MultiShells { get; set; }
        
        /// <summary>
        /// Whether to split the profile by a plane for overlap and added to a sweep. May only be used for sweep in cross section plane. Has no effect in other sweeps.
        /// </summary>
        public bool SplitByPlane { get; set; }
        
        /// <summary>
        /// Whether to cap off the sweep when the start and end profile are not the same. Only has an effect on non-closed 3d curves, which don't have any other way to constain the ends.
        /// </summary>
        public bool Close { get; set; }
        
        /// <summary>
        /// Plane to add miter at the start of the sweep.
        /// </summary>
        public IwAxis2Placement? StartMiterPlane { get; set; }
        
        /// <summary>
        /// Plane to add miter at the end of the sweep.
        /// </summary>
        public IwAxis2Placement? EndMiterPlane { get; set; }
        
        /// <summary>
        /// Whether to insert a linear interpolation point between profile positions. May be useful to enforce tighter accuracy or more definition in the sweep.
        /// </summary>
        public bool LinearMiters { get; set; }
    }
}
