using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// The 2D point evaluation of curves. It is an extension rather than an overload of
    /// IwCurve.EvaluatePoint so that EvaluatePoint(t, out var p) binds to the 3D point (instance
    /// methods come first) while EvaluatePoint(t, out IwVector2d p) still finds this one.
    /// </summary>
    public static class IwCurveExtensions
    {
        /// <summary>Evaluates the curve at the parameter, returning the X and Y of the point.</summary>
        public static void EvaluatePoint(this IwCurve curve, double dParameter, out IwVector2d rPoint)
        {
            curve.EvaluatePoint(dParameter, out IwVector3d point);
            // The z coordinate is dropped, which suits 2D curves.
            rPoint = new IwVector2d(point.x, point.y);
        }
    }
}
