using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;

namespace OblaVio.BrepTranslation
{
    /// <summary>
    /// Edge-loop helpers of the projections.
    /// </summary>
    public static class EdgeUtils
    {
        /// <summary>
        /// Projects the boundary of a connected group of poly faces onto the plane: each boundary
        /// loop of the group (followed over the faces' outer edges) becomes a polygon of its
        /// vertices in the plane's uv coordinates (x = u, y = v, z = 0). The loop reaching
        /// farthest along x is the outline, the others are holes (dropped with
        /// <paramref name="onlyOuter"/>); the result is a flat poly brep with the outline
        /// counterclockwise and the holes clockwise. Empty when nothing is left.
        /// </summary>
        public static Brep ProjectPolyComponent(List<Face> faces, IwPlane plane, bool onlyOuter)
        {
            if (plane is null || faces.Count == 0)
                return Brep.Empty();

            var iterator = new EdgeIterator();
            if (!iterator.Start(faces))
                return Brep.Empty();

            List<IwVector3d>? outer = null;
            double outerMaxX = double.MinValue;
            var inner = new List<List<IwVector3d>>();
            for (int i = 0; i < iterator.NbLoops; i++)
            {
                iterator.SwitchToLoop(i);
                var loop = new List<IwVector3d>();
                foreach (var coEdge in iterator.EnumerateLoopCoEdges())
                {
                    var start = coEdge.StartVertex();
                    if (start is null)
                        continue;
                    if (!plane.DropPoint(start.Value.GetPoint(), out IwVector2d uv))
                        continue;
                    var point = new IwVector3d(uv.x, uv.y, 0.0);
                    if (loop.Count == 0 || !VectorCompare.Equal(loop[loop.Count - 1], point, 1e-10))
                        loop.Add(point);
                }
                if (loop.Count > 1 && VectorCompare.Equal(loop[0], loop[loop.Count - 1], 1e-10))
                    loop.RemoveAt(loop.Count - 1);
                if (loop.Count < 3)
                    continue;

                double maxX = loop.Max(p => p.x);
                if (maxX > outerMaxX)
                {
                    if (outer is not null)
                        inner.Add(outer);
                    outer = loop;
                    outerMaxX = maxX;
                }
                else
                {
                    inner.Add(loop);
                }
            }

            if (outer is null)
                return Brep.Empty();
            if (onlyOuter)
                inner.Clear();

            Orient(outer, counterclockwise: true);
            foreach (var hole in inner)
                Orient(hole, counterclockwise: false);

            var face = new PolyFaceInfo(outer, inner, null);
            var polyBrep = new List<List<PolyFaceInfo>> { new List<PolyFaceInfo> { face } }.Translate(false);
            polyBrep.Is2DPolyBrep = true;
            return polyBrep;
        }

        private static void Orient(List<IwVector3d> loop, bool counterclockwise)
        {
            double area = Misc.GetSignedPolygonArea(loop.Select(p => new IwVector2d(p.x, p.y)).ToList());
            if ((area > 0.0) != counterclockwise)
                loop.Reverse();
        }
    }
}
