/*
 * Plain mutable record pairing a sliding vector with a point on the original, the distance to it
 * and two flags; NeedsUpdating starts true and PointOnOriginal starts at zero.
 */
using System.Security.Cryptography.X509Certificates;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
    public class IwOffsetDistanceSlider
    {
        public bool NeedsUpdating {get;set;} = true;
        public bool OnWrongSideOfMesh { get;set;}
        public IwVector3d SlidingVector { get;set;}
        public IwVector3d PointOnOriginal { get; set; } = IwVector3d.Zero;
        public double DistanceToOriginal{ get;set;}    

        public IwOffsetDistanceSlider(IwVector3d slidingVector)
        {
            NeedsUpdating = true;
            SlidingVector = slidingVector;
        }
    }
}
