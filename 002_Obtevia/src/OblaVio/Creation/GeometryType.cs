namespace OblaVio.Creation
{
    /// <summary>
    /// Geometry a primitive is built with: analytic surfaces, splines, or a mix.
    /// </summary>
    public enum GeometryType
    {
        PureAnalytic,
        PureSpline,
        SplineAnalytic,
        ApproxWithPureSpline
    }
}
