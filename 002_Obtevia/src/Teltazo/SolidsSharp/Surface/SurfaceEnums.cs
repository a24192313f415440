namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// How two surfaces meet along an intersection curve.
    /// </summary>
    public enum IwTsectCurveType
    {
        Crossing,
        Tangent,
        NearTangent,
        Coincident
    }
}
