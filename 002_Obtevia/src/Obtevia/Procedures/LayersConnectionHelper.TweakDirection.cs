using OblaVio.BrepVariants;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Procedures
{
    public sealed partial class LayersConnectionHelper
    {
        internal sealed partial class ConnectionAnalyzer
        {
            /// <summary>
            /// The tweak direction from the lead face normal at the vertex nearest the target,
            /// taken into the world by the brep's transform: against a vertical target (wall) only
            /// its horizontal part counts, against a horizontal target (slab) only its vertical
            /// part; with an unknown orientation the normal itself. Null when nothing is left.
            /// </summary>
            private static IwVector3d? GetTweakDirection(Face targetFace, IwVector3d leadDirection, Vertex closestVertex,
                TransformSRT brepToWorld, ConnectionOrientation connectionOrientation)
            {
                if (targetFace.IsNull() || closestVertex.IsNull())
                    return null;
                var normal = brepToWorld.TransformVector(leadDirection);
                IwVector3d direction = connectionOrientation switch
                {
                    ConnectionOrientation.VerticalVertical or ConnectionOrientation.HorizontalVertical => new IwVector3d(normal.x, normal.y, 0),
                    ConnectionOrientation.VerticalHorizontal or ConnectionOrientation.HorizontalHorizontal => new IwVector3d(0, 0, normal.z),
                    _ => normal,
                };
                if (direction.Length() < 1e-9)
                    return null;
                return direction.Normalize();
            }
        }
    }
}
