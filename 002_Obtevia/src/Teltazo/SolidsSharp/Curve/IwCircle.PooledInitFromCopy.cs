namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwCircle
    {
        /// <summary>Reinitializes a pooled circle as a copy of another.</summary>
        protected void PooledInit(IwCircle source)
        {
            PooledInit(source.Position.Origin, source.Position.XAxis, source.Position.YAxis,
                source.StartAngleInDegrees, source.EndAngleInDegrees, source.Radius, source.Dimension);
        }
    }
}
