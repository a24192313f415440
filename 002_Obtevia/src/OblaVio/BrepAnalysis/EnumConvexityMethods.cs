/*
 * Turns the convexity and approximate-hull-vertex enum values into short text tags. Any value
 * outside the listed cases goes through Unknown, which passes false to IwAssert.IsTrue and then
 * returns a fixed error marker instead of a tag.
 */
using OblaVio.Creation;
using OblaVio.MathUtilities;
using OblaVio.PointHits;
using OblaVio.SurfaceAnalysis;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.BrepAnalysis;

internal static class EnumConvexityMethods
{
    private static readonly string _error = "!!! UNKNOWN";
    
    public static string ToShortString(this EConvexity c)
    {
        return c switch
        {
            EConvexity.eConcave => "CNCV",
            EConvexity.eTangent => "T",
            EConvexity.eConvex => "CVX",
            _ => Unknown()
        };
    }

    public static string ToShortString(this EVertexApproxHull h)
    {
        return h switch
        {
            EVertexApproxHull.eNotHullVertex => "NOT",
            EVertexApproxHull.eInHullVertex => "IN",
            EVertexApproxHull.eOutHullVertex => "OUT",
            EVertexApproxHull.eBothHullVertex => "ALL",
            _ => Unknown()
        };
    }

    /// <summary>
    /// Shared fallback for both switches, so an unmapped enum value is flagged at run time and
    /// still yields a string.
    /// </summary>
    private static string Unknown()
    {
        IwAssert.IsTrue(false);
        return _error;
    }
    
}
