/*
 * Converts a B-rep whose faces all lie on planes into a polygon B-rep. Topology is walked from
 * region to shell, faceuse, loopuse and edgeuse, and each loop becomes a list of entry vertices
 * paired with their edges. The collected shells go to ExternalToPolyBrepTranslation together with
 * the B-rep tolerance, and the result then receives CopyNotification from the source.
 */
namespace OblaVio.BrepTranslation
{
    using System.Collections.Generic;
    using System.Linq;
    using Teltazo.SolidsSharp.Brep;
    using Teltazo.SolidsSharp.Core;
    using Teltazo.SolidsSharp.Polygon;
    using Teltazo.SolidsSharp.Surface;

    public static class BrepToPolyTranslation
    {
        public static IwPolyBrep TranslateToPolyBrep(this IwBrep brep)
        {
            // Only planar faces are accepted, so a single face on any other surface type rejects
            // the whole B-rep with null instead of giving a partial result.
            if (brep.EnumerateFaces().Any((f) => !(f.Surface is IwPlane)))
            {
                return null;
            }

            var shells = GetShells(brep);
            if (shells == null || !shells.Any())
            {
                return null;
            }

            var tmp = ExternalToPolyBrepTranslation.TranslateGivenTolNoCleanup(shells, brep.Tolerance);
            brep.CopyNotification(tmp);

            return tmp;
        }

        private static List<List<PolyFaceInfo>> GetShells(this IwBrep brep)
        {
            var shells = new List<List<PolyFaceInfo>>();
            // Shells are taken only from regions whose IsVoidRegion flag is set. Shells that yield
            // no faces are dropped, and if none remain the caller returns null.
            foreach (var shell in brep.EnumerateRegions().Where(r => r.IsVoidRegion).SelectMany(r => r.EnumerateShells()))
            {
                var faces = GetShell(shell);
                if (faces != null && faces.Any())
                {
                    shells.Add(faces);
                }
            }

            return shells;
        }

        private static List<PolyFaceInfo> GetShell(IwShell brepShell)
        {
            // Each faceuse is replaced by its face's outward faceuse and deduplicated, so a face
            // reached through both of its uses appears once. Faces without loops come back null
            // and are filtered out.
            return brepShell.EnumerateFaceuses().Select((fu) => fu.Face.OutwardFaceuse).ToHashSet().Select(f => GetFace(f))
                .Where(fi => fi.HasValue).Select(fi => fi.Value).ToList();
        }

        private static PolyFaceInfo? GetFace(IwFaceuse faceUse)
        {
            if (faceUse.LoopuseList.Count == 0)
            {
                return null;
            }

            var outerLoop = GetLoop(faceUse.OuterLoopuse);
            var innerLoops = new List<PolyLoopInfo>(faceUse.InnerLoopsCount);
            foreach (var innerLoop in faceUse.InnerLoopuses)
            {
                innerLoops.Add(GetLoop(innerLoop));
            }

            return new PolyFaceInfo(outerLoop, innerLoops, faceUse.Face);
        }

        private static PolyLoopInfo GetLoop(IwLoopuse loopUse)
        {
            var polyLoopInfo = new List<PolyEdgeInfo>();
            foreach (var edgeUse in loopUse.EnumerateEdgeuses())
            {
                // This takes the vertex where the loop enters the edge. For an edge from A to B
                // that is used in the opposite orientation, the recorded vertex is B.
                var vertex = edgeUse.Orientation == IwOrientationType.SameOrientation ? edgeUse.Edge.StartVertex : edgeUse.Edge.EndVertex;
                var polyVertexInfo = new PolyVertexInfo(vertex.Point, vertex);
                var polyEdgeInfo = new PolyEdgeInfo(polyVertexInfo, edgeUse.Edge);
                polyLoopInfo.Add(polyEdgeInfo);
            }

            return new PolyLoopInfo(polyLoopInfo);
        }
    }
}
