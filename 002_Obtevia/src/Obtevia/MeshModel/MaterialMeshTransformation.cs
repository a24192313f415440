/*
 * Presents another mesh under a Transformation without copying its data. Counts and materials pass
 * through unchanged, while triangles and edges are transformed lazily as they are enumerated. Ray
 * and selection tests run in the wrapped mesh's own space by inverse-transforming the ray or
 * query. Only a MaterialMeshSectioning or a MaterialMeshValue can be wrapped, so one
 * transformation never wraps another.
 */
using Obtevia.SystemNumericsExtensions;
using System.Collections.Generic;
using System.Linq;

namespace Obtevia.MeshModel
{
    public class MaterialMeshTransformation : MaterialMesh
    {
        public readonly MaterialMesh Mesh;
        public readonly Transformation Transformation;

        /// <summary>
        /// The combined scale is the product of the two, so Transformation.Scale 2 over a mesh of
        /// Scale 0.5 gives 1.
        /// </summary>
        public override float Scale => (float)(Transformation.Scale * Mesh.Scale);
        public override int TriangleCount => Mesh.TriangleCount;
        public override int TriangleCountForMaterial(Material material)
            => Mesh.TriangleCountForMaterial(material);
        public override int VertexCount => Mesh.VertexCount;
        public override IEnumerable<Material> Materials => Mesh.Materials;
        /// <summary>
        /// Transforms each corner of the source bounds and takes the bounds around the results, so
        /// the box still encloses the mesh after rotation.
        /// </summary>
        public override Vector3Bounds FastRoughBounds => Vector3Bounds.For(Mesh.FastRoughBounds.Corners.Select(corner => Transformation.TransformPosition(in corner)));

        public MaterialMeshTransformation(MaterialMesh mesh, Transformation tranformation)
        {
            if (!(mesh is MaterialMeshSectioning) && !(mesh is MaterialMeshValue))
                throw new System.Exception("Mesh should be MaterialMeshValue or MaterialMeshSectioningReference.");
            Mesh = mesh;
            Transformation = tranformation;
        }

        public override IEnumerable<RealNumVertexMaterialTriangle> RealNumVertexMaterialTriangles(Material material, bool inverseWindingOrder, bool includeEdges, bool includeOccludedTriangles)
        {
            return Mesh.RealNumVertexMaterialTriangles(material, inverseWindingOrder, includeEdges, includeOccludedTriangles)
                .Select(t => RealNumVertexMaterialTriangle.Transform(t, Transformation));
        }
        public override IEnumerable<RealNumVertexEdge> RealNumVertexEdges(bool includeOccludedTriangleEdges)
        {
            return Mesh.RealNumVertexEdges(includeOccludedTriangleEdges)
                .Select(t => RealNumVertexEdge.Transform(t, Transformation));
        }
        public override IEnumerable<RealNumVertexEdge> RealNumVertexEdges(Material material, bool includeOccludedTriangleEdges)
        {
            return Mesh.RealNumVertexEdges(material, includeOccludedTriangleEdges)
                .Select(t => RealNumVertexEdge.Transform(t, Transformation));
        }
        public override Vector3Ray.TriangleHit ClosestHit(in Vector3Ray worldRay, Vector3Ray.TriangleHit currentBest, double clipDistance, bool includeBackFaces)
        {
            // The world ray is moved into local space. The clip distance and the caller's best
            // distance are scaled by the inverse's scale, and no earlier hit becomes
            // double.MaxValue. The local best carries only a distance, with a zero normal.
            var inverse = Transformation.Inverse();
            var localPos = inverse.TransformPosition(in worldRay.Origin);
            var localDir = inverse.TransformUnit(in worldRay.Direction);
            var localClipDistance = inverse.Scale * clipDistance;
            var localRay = new Vector3Ray(localPos, localDir);

            var localCurrentBest = new Vector3Ray.TriangleHit(Vector3Double.Zero, currentBest.HasHit ? currentBest.Distance * System.Math.Abs(inverse.Scale) : double.MaxValue, currentBest.IsBackFace, currentBest.Material);
            var newHit = Mesh.ClosestHit(in localRay, localCurrentBest, localClipDistance, includeBackFaces);
            // If the wrapped mesh found nothing closer, the caller's hit is returned unchanged,
            // keeping its world-space normal. For example, with Scale 2 and an inverse of Scale
            // 0.5, a world best of 10 becomes 5 locally, and a local hit at 3 is returned as 6.
            if (newHit.Distance >= localCurrentBest.Distance)
                return currentBest;

            return new Vector3Ray.TriangleHit(Transformation.TransformUnit(in newHit.NotNormalizedNormal),
                newHit.Distance * System.Math.Abs(Transformation.Scale),
                newHit.IsBackFace, newHit.Material);
        }

        /// <summary>
        /// The query is moved instead of the mesh, by inverse-transforming it into the wrapped
        /// mesh's space.
        /// </summary>
        public override bool IsInsideSelectionQuery(SelectionQuery query)
            => Mesh.IsInsideSelectionQuery(query.InverseTransformed(in Transformation));

        public override bool IsOutsideSelectionQuery(SelectionQuery query)
            => Mesh.IsOutsideSelectionQuery(query.InverseTransformed(in Transformation));

        public override CoordinateType GetCoordinateType() => Mesh.GetCoordinateType();
    }
}
