using System.Collections.Concurrent;
using OblaVio;

namespace OblaVio.Booleans.IntersectionGraph
{
    /// <summary>This struct is used to control if extending surfaces is allowed for intersections and how</summary>
    public struct SurfaceExtensionOptions
    {
        /// <summary>Set to true to allow pure or trimmed surfaces to be extended, if necessary</summary>
        public bool AllowSurfaceExtension { get; set; }

        /// <summary>Set to true to allow pure surfaces to be extended if needed, even without AllowSurfaceExtension set to true</summary>
        public bool AllowPureSplineSurfaceExtension { get; set; }
        /// <summary>Determine how far to go out when extending a surface</summary>
        public double SurfaceUVExtension { get; set; }
        /// <summary>Create Surface Extension Options</summary>
        /// <param name="allowSurfaceExtension">Set to true to allow pure or trimmed surfaces to be extended, if necessary</param>
        /// <param name="allowPureSplineExtension">Set to true to allow pure surfaces to be extended if needed, even without AllowSurfaceExtension set to true</param>
        /// <param name="surfaceUVExtension">determine how far to go out when extending a surface</param>
        public SurfaceExtensionOptions(bool allowSurfaceExtension, bool allowPureSplineExtension = false, double surfaceUVExtension = .01)
        {
            AllowSurfaceExtension = allowSurfaceExtension;
            // Stored independently of the first flag, so both may be true at once.
            AllowPureSplineSurfaceExtension = allowPureSplineExtension;
            // The .01 default applies only through this constructor;
            // default(SurfaceExtensionOptions) or a parameterless new gives 0 here and false for
            // both flags. No range check is made, so zero or negative values are stored as given.
            SurfaceUVExtension = surfaceUVExtension;
        }
    }
}
