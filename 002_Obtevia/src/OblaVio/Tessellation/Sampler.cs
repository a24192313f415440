/*
 * Extension methods that collect sample points from a Brep's tessellation, covering the whole Brep
 * or a single face. They yield the vertices of every per-material triangle mesh first, then the
 * points of the edge mesh. Because they are iterators, the Tessellator is only built once
 * enumeration starts.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepVariants;

namespace OblaVio.Tessellation
{
    public static class Sampler
    {
        public static IEnumerable<IwVector3d> GenerateSamplePoints(this Brep brepVar, double? tessellationDetail = null,
            double? maximum3DDistanceBetweenPoints = null)
        {
            // A null face samples the whole Brep.
            return brepVar.GenerateSamplePoints(null, tessellationDetail, maximum3DDistanceBetweenPoints);
        }

        public static IEnumerable<IwVector3d> GenerateSamplePoints(this Brep brepVar, Face? faceVar,
            double? tessellationDetail = null, double? maximum3DDistanceBetweenPoints = null)
        {
            // No angle tolerance is given and meshes are not split per face; without a detail
            // value, the default tessellation tolerance applies.
            Tessellator tess = new Tessellator(brepVar,
                tessellationDetail ?? Constants.DefaultTessellationTolerance, null, maximum3DDistanceBetweenPoints,
                false, faceVar);

            foreach ((TriangleMeshOutput mesh, int? _, int _) in tess.TrianglesPerMaterial())
            {
                foreach (IwVector3d point in mesh.Points)
                {
                    yield return point;
                }
            }

            EdgeMeshOutput edges = tess.Edges();
            foreach (IwVector3d point in edges.Points)
            {
                yield return point;
            }
        }
    }
}
