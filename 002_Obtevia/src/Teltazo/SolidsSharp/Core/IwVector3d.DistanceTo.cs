namespace Teltazo.SolidsSharp.Core
{
    public partial struct IwVector3d
    {
        /// <summary>The distance between the two points (as DistanceBetween).</summary>
        public readonly double DistanceTo(in IwVector3d other) => DistanceBetween(other);
    }
}
