using System.Collections.Generic;
using OblaVio.Profiles;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.Sweeping
{
    /// <summary>
    /// One kind of sweep (along a line, a revolution, along a 3D curve or a curve on a surface):
    /// how a profile curve is swept into a surface and where the profile ends up at the ends of
    /// the sweep.
    /// </summary>
    public interface ISweepAlgorithm
    {
        double GetTol();

        bool IsClosedSweep();

        /// <summary>
        /// The profile placed at the start or at the end of the sweep.
        /// </summary>
        Profile3D? PositionProfileAtEnd(Profile2D profile, SweepEnd end);

        /// <summary>
        /// True when the curve sweeps into an analytic surface.
        /// </summary>
        bool HasAnalyticSweep(IwCurve curve);

        /// <summary>
        /// The analytic surface the curve sweeps into, with the parameter direction of the sweep;
        /// a null surface when there is none.
        /// </summary>
        (IwSurface? surface, IwSrfParamType direction) SweepAnalytic(IwCurve curve);

        /// <summary>
        /// The surface the spline sweeps into without lofting, if the sweep allows it.
        /// </summary>
        (IwSurface? surface, IwSrfParamType direction) SweepWithoutLofting(IwBSplineCurve curve);

        /// <summary>
        /// The sections of the profile curve along the sweep, to be lofted.
        /// </summary>
        List<IwBSplineCurve> GetCurvesForLofting(IwBSplineCurve profileCurve);

        /// <summary>
        /// Checks the lofted surface against the sweep and refines the sections if it deviates;
        /// true when it is accurate enough.
        /// </summary>
        bool CheckAccuracyAndUpdate(IwSurface loftedSurface, IwCurve profileCurve);

        /// <summary>
        /// The plane the curve sweeps into, when the swept surface is planar; null otherwise.
        /// </summary>
        IwPlane? SweepToPlane(IwCurve curve);
    }
}
