/*
 * Answers spatial queries against a GeometryTable: the nearest ray hit on one product or on all
 * products, the boundary point closest to a reference point, and which brep data to fetch ahead of
 * time. Each query wraps a product's root geometry in a one-element InstancePath and walks the
 * geometry tree with a visitor. Composite nodes visit every child and keep the result nearest the
 * ray start or reference point. Transformed nodes move the query into the child's local frame and
 * map the result back, so a hit carries the full instance path down to the leaf. Prefetching
 * collects leaf paths per product, drops those the cache reports as tessellated, and requests each
 * referenced brep file once.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using OblaVio;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.PointHits;

namespace Obtevia {
    public static class GeometryTableQuery {
        /// <summary>
        /// Returns null when the GUID has no geometry or the ray hits nothing. The direction is
        /// normalized before the walk, so any non-zero length may be passed. Because each
        /// transformed level maps its hit back up, the hit point comes out in the same coordinates
        /// as rayStart.
        /// </summary>
        public static async Task<HitWithPath?>
            PathByRayCast(this GeometryTable geomTable, QGuid geometryReferenceGuid, IwVector3d rayStart,
                IwVector3d rayDir, double rayRadius) {
            var geometry = geomTable.GetGeometry(geometryReferenceGuid);
            if (geometry == null) {
                return null;
            }

            // The starting path holds only the product's root geometry; the visitors append each
            // child they descend into.
            var path = new GeometryTable.InstancePath(geomTable, geometryReferenceGuid, new List<GeometryTable.Geometry>()
            {
                geometry
            });
            var visitor = new GeometryRayCast();

            var closestHitPt = await geometry.Accept(visitor, new RayWithPath(rayStart, rayDir.Normalize(), rayRadius, path));
            if (closestHitPt != null) {
                return closestHitPt;
            }

            return null;
        }

        /// <summary>
        /// Same tree walk as the ray cast, but each brep leaf reports its closest boundary point to
        /// refPoint, and the nearest of those across all leaves wins. Returns null when the GUID
        /// has no geometry or no leaf yields a point.
        /// </summary>
        public static async Task<HitWithPath?> PathByClosestPoint(this GeometryTable geomTable,
            QGuid geometryReferenceGuid, IwVector3d refPoint) {
            var geometry = geomTable.GetGeometry(geometryReferenceGuid);
            if (geometry == null) {
                return null;
            }

            var path = new GeometryTable.InstancePath(geomTable, geometryReferenceGuid, new List<GeometryTable.Geometry>()
            {
                geometry
            });
            var visitor = new GeometryClosestPoint();

            var closestHitPt = await geometry.Accept(visitor, new PointWithPath(refPoint, path));
            if (closestHitPt != null) {
                return closestHitPt;
            }
            return null;
        }

        /// <summary>
        /// Casts the ray separately against every external reference GUID and keeps the hit nearest
        /// rayStart; a null skipProducts skips nothing, and null is returned when no product is
        /// hit. The comparison is strict, so among equally distant hits the first product
        /// enumerated wins.
        /// </summary>
        public static async Task<HitWithPath?>
            PathByRayCast(this GeometryTable geomTable, IwVector3d rayStart, IwVector3d rayDir, double rayRadius, HashSet<QGuid> skipProducts) {
            var closestHit = double.MaxValue;
            HitWithPath? closestHitPt = null;
            foreach (var reference in geomTable.GetExternalReferenceGuids()) {
                if (skipProducts != null && skipProducts.Contains(reference)) {
                    continue; //skip these products in this search
                }

                var hitInfo = await geomTable.PathByRayCast(reference, rayStart, rayDir, rayRadius);
                if (hitInfo != null) {
                    // Squared distances keep the ordering without a square root: hits 3 and 4
                    // units away compare as 9 and 16.
                    var dist = rayStart.DistanceBetweenSquared(hitInfo.Value.HitPoint);
                    if (dist < closestHit) {
                        closestHit = dist;
                        closestHitPt = hitInfo.Value;
                    }
                }
            }

            return closestHitPt;
        }

        /// <summary>
        /// A hit point together with the full subentity path, i.e. the instance path down to the
        /// leaf plus the vertex, edge or face hit, or no subentity at all.
        /// </summary>
        public struct HitWithPath {
            public readonly IwVector3d HitPoint;
            public readonly GeometryTable.FullSubentPath Path;

            public HitWithPath(IwVector3d hitPoint, GeometryTable.FullSubentPath path) {
                HitPoint = hitPoint;
                Path = path;
            }
            
            /// <summary>
            /// Only face hits that carry an instance path give a normal; every other case returns
            /// null. The face is looked up by SubentId.Id in the brep's face list, the world hit
            /// point is moved into leaf coordinates with the inverse of LeafToWorld, the normal is
            /// evaluated there within the face tolerance, and it is then mapped back to world
            /// space.
            /// </summary>
            public async Task<IwVector3d?> CalculateNormal() {
                if (Path.SubentId.Type != GeometryTable.SubentId.EType.Face || Path.InstancePath == null) {
                    return null;
                }

                var faces = (await Path.GetBrep()).Brep.GetFaces();
                // An Id equal to or beyond the face count, e.g. Id 5 on a brep with 5 faces,
                // returns null instead of indexing out of range.
                if (faces.Count <= Path.SubentId.Id) {
                    return null;
                }

                var face = faces[Path.SubentId.Id];
                
                var transformation = Path.InstancePath.LeafToWorld();
                var invTransformation = transformation.Invert();

                var point = invTransformation.TransformPoint(HitPoint);

                var res = TopologyAnalysis.GetFaceNormalInPoint(face, point, face.GetTolerance());

                if (!res.HasValue) {
                    return null;
                }
                
                // A transform with a scale changes the vector's length, so the mapped normal is
                // normalized again.
                return transformation.TransformVector(res.Value).Normalize();
            }

            /// <summary>
            /// A hit on the most specific subentity of the point hit (see SubentPathOf), with the
            /// point brought to world coordinates.
            /// </summary>
            public static HitWithPath FromPointHit(GeometryTable.InstancePath path, PointHit pointHit) {
                return new HitWithPath(path.LeafToWorld().TransformPoint(pointHit.HitPoint), SubentPathOf(path, pointHit));
            }

            /// <summary>
            /// Picks the first non-null subentity in the order vertex, edge, face, so a hit
            /// reporting both a vertex and its edge is recorded against the vertex. With none set,
            /// the path names the instance itself.
            /// </summary>
            private static GeometryTable.FullSubentPath SubentPathOf(GeometryTable.InstancePath path, PointHit pointHit) {
                if (pointHit.HitVertex is { } hitVertex && !hitVertex.IsNull())
                    return GeometryTable.FullSubentPath.Create(path, hitVertex);
                if (pointHit.HitEdge is { } hitEdge && !hitEdge.IsNull())
                    return GeometryTable.FullSubentPath.Create(path, hitEdge);
                if (pointHit.HitFace is { } hitFace && !hitFace.IsNull())
                    return GeometryTable.FullSubentPath.Create(path, hitFace);
                return GeometryTable.FullSubentPath.Create(path);
            }

            /// <summary>
            /// Takes the hit point as given, without LeafToWorld; the visitors use this overload
            /// because each TransformedGeometry level maps the point back to its parent frame
            /// itself.
            /// </summary>
            internal static HitWithPath FromPointHit(GeometryTable.InstancePath path, PointHit pointHit, IwVector3d hitPoint) {
                return new HitWithPath(hitPoint, SubentPathOf(path, pointHit));
            }
            }

        /// <summary>
        /// A ray expressed in the frame of the node currently visited, with the instance path
        /// leading to that node.
        /// </summary>
        private struct RayWithPath {
            public readonly IwVector3d RayStart;
            public readonly IwVector3d RayDir;
            public readonly double RayRadius;
            public readonly GeometryTable.InstancePath Path;

            public RayWithPath(IwVector3d rayStart, IwVector3d rayDir, double rayRadius, GeometryTable.InstancePath path)
            {
                RayStart = rayStart;
                RayDir = rayDir;
                RayRadius = rayRadius;
                Path = path;
            }
        }

        /// <summary>
        /// Ray-cast visitor: brep leaves test the ray directly, composites keep the nearest child
        /// hit, and transformed nodes recast in the child's frame.
        /// </summary>
        private class GeometryRayCast : GeometryTable.IGeometryVisitor<HitWithPath?, RayWithPath>
        {
            public async Task<HitWithPath?> Visit(GeometryTable.BrepGeometry g, RayWithPath ray)
            {
                            
                var brep = await g.GetBrep();
                var isHitByRay = brep.IsHitByRay(ray.RayStart, ray.RayDir, ray.RayRadius);
                // A null result from IsHitByRay means a miss; the leaf hit point stays in the leaf
                // frame, and the enclosing transformed nodes convert it.
                return isHitByRay.HasValue ? 
                    HitWithPath.FromPointHit(ray.Path, isHitByRay.Value, isHitByRay.Value.HitPoint) 
                    : null;
            }

            public async Task<HitWithPath?> Visit(GeometryTable.CompositeGeometry g, RayWithPath ray)
            {
                var closestHit = double.MaxValue;
                HitWithPath? closestHitPt = null;
                foreach (var geometry in g.Composition) {
                    // Each child gets its own extended path. Child results come back in this
                    // node's frame, the same frame as ray.RayStart, so their distances are
                    // directly comparable.
                    var hitInfo = await geometry.Accept(this, new RayWithPath(ray.RayStart, ray.RayDir, ray.RayRadius, ray.Path.AddToPath(geometry)));
                    if (hitInfo != null) {
                        var dist = ray.RayStart.DistanceBetweenSquared(hitInfo.Value.HitPoint);
                        if (dist < closestHit) {
                            closestHit = dist;
                            closestHitPt = hitInfo.Value;
                        }
                    }
                }
                
                return closestHitPt;
            }

            public async Task<HitWithPath?> Visit(GeometryTable.TransformedGeometry g, RayWithPath ray)
            {
                // The inverse maps the ray into the child's frame. A non-unit scale changes the
                // direction's length, so it is unitized again, and the radius is scaled by the
                // same factor: with a transform scaling by 2, the inverse scale is 0.5, a radius
                // of 1 becomes 0.5 local units, and a direction of length 0.5 is restored to
                // length 1.
                var inverse = g.Transformation.Invert();
                var rayStartRef = inverse.TransformPoint(ray.RayStart);
                var rayDirRef = inverse.TransformVector(ray.RayDir);
                if (!DoubleCompare.Equal(inverse.Scale, 1)) {
                    rayDirRef.Unitize();
                }

                var rayRadiusRef = ray.RayRadius * inverse.Scale;
                var pathHit = await g.Geometry.Accept(this, new RayWithPath(rayStartRef, rayDirRef, rayRadiusRef, ray.Path.AddToPath(g.Geometry)));
                // The child's hit point is mapped back with the forward transformation into this
                // node's frame; the path built below is kept unchanged.
                var pathHitPtRef = (pathHit?.HitPoint == null)
                    ? (IwVector3d?) null
                    : g.Transformation.TransformPoint(pathHit.Value.HitPoint);

                return pathHitPtRef is null ? null : new HitWithPath(pathHitPtRef.Value, pathHit.Value.Path);
            }
        }
        
        /// <summary>
        /// A reference point expressed in the frame of the node currently visited, with the
        /// instance path leading to that node.
        /// </summary>
        private struct PointWithPath {
            public readonly IwVector3d Point;
            public readonly GeometryTable.InstancePath Path;

            public PointWithPath(IwVector3d hitPoint, GeometryTable.InstancePath path)
            {
                Point = hitPoint;
                Path = path;
            }
        }

        /// <summary>
        /// Closest-point visitor with the same structure as the ray cast: brep leaves give their
        /// closest boundary point, composites keep the nearest one, and transformed nodes query in
        /// the child frame.
        /// </summary>
        private class GeometryClosestPoint : GeometryTable.IGeometryVisitor<HitWithPath?, PointWithPath>
        {
            public async Task<HitWithPath?> Visit(GeometryTable.BrepGeometry g, PointWithPath refPointPath)
            {
                var brep = await g.GetBrep();
                var closestBoundaryPoint = brep.GetClosestPointOnBoundary(refPointPath.Point);
                return closestBoundaryPoint.HasValue ? 
                    HitWithPath.FromPointHit(refPointPath.Path, closestBoundaryPoint.Value, closestBoundaryPoint.Value.HitPoint) 
                    : null;
            }

            public async Task<HitWithPath?> Visit(GeometryTable.CompositeGeometry g, PointWithPath refPointPath)
            {
                var closestHit = double.MaxValue;
                HitWithPath? closestHitPt = null;
                foreach (var geometry in g.Composition) {
                    var hitInfo = await geometry.Accept(this, new PointWithPath(refPointPath.Point, refPointPath.Path.AddToPath(geometry)));
                    if (hitInfo != null) {
                        // Child results are already mapped into this node's frame, so distances to
                        // refPointPath.Point compare like for like.
                        var dist = refPointPath.Point.DistanceBetweenSquared(hitInfo.Value.HitPoint);
                        if (dist < closestHit) {
                            closestHit = dist;
                            closestHitPt = hitInfo.Value;
                        }
                    }
                }
                
                return closestHitPt;
            }

            public async Task<HitWithPath?> Visit(GeometryTable.TransformedGeometry g, PointWithPath refPointPath)
            {
                var inverse = g.Transformation.Invert();
                // Only the point is carried into the child frame; unlike the ray cast, there is no
                // direction or radius to rescale.
                var refPointRef = inverse.TransformPoint(refPointPath.Point);
                
                var pathHit = await g.Geometry.Accept(this, new PointWithPath(refPointRef, refPointPath.Path.AddToPath(g.Geometry)));
                var pathHitPtRef = (pathHit?.HitPoint == null)
                    ? (IwVector3d?) null
                    : g.Transformation.TransformPoint(pathHit.Value.HitPoint);

                return pathHitPtRef is null ? null : new HitWithPath(pathHitPtRef.Value, pathHit.Value.Path);
            }
        }

        /// <summary>
        /// For every path, the leaf is looked up by its Id, and only BrepReferenceGeometry and
        /// BrepSharedReferenceGeometry supply a reference GUID. HashSet.Add returns false for a
        /// GUID already seen, so three paths through two instances of one referenced brep trigger a
        /// single PreFetch call for its file.
        /// </summary>
        public static void Prefetch(this GeometryTable geometryTable, IEnumerable<GeometryTable.InstancePath> instancePaths) {
            var prefetched = new HashSet<QGuid>();
            
            foreach(var path in instancePaths) {
                var leaf = geometryTable.GetGeometry(path.Leaf().Id);
                QGuid? shapData = null;
                if(leaf is GeometryTable.BrepReferenceGeometry brepReference) {
                    shapData = brepReference.Reference;
                } else if (leaf is GeometryTable.BrepSharedReferenceGeometry sharedBrepRef) {
                    shapData = sharedBrepRef.Reference;
                }
                
                if( shapData.HasValue && prefetched.Add(shapData.Value)) {
                    geometryTable.BrepDataProvider.PreFetch(GeometryTable.GetBrepFileName(shapData.Value));
                }
            }
        }

        /// <summary>
        /// Collects the leaf paths of every GUID. Without a cache, tessellated is false and every
        /// path is kept; with one, paths it reports as probably tessellated are left out. The
        /// remaining paths go to the synchronous overload for deduplicated fetching.
        /// </summary>
        public static async Task Prefetch(this GeometryTable geometryTable, IEnumerable<QGuid> guids, GeometryCache geometryCache = null) {
            var instancePaths = new List<GeometryTable.InstancePath>();
            foreach(var guid in guids) {
                var paths = await CollectInstancePaths(geometryTable, guid);
                foreach(var path in paths) {
                    var tessellated = geometryCache != null && await geometryCache.IsProbablyTessellated(path);
                    if (tessellated == false) {
                        instancePaths.Add(path);
                    }
                }
            }
            
            geometryTable.Prefetch(instancePaths);
        }

        /// <summary>
        /// Returns an empty list when the GUID has no geometry. Otherwise it walks from a path that
        /// holds only the root geometry, and a null walk result is also turned into an empty list.
        /// </summary>
        public static async Task<List<GeometryTable.InstancePath>> CollectInstancePaths(this GeometryTable geomTable, QGuid productGuid){
            var geometry = geomTable.GetGeometry(productGuid);
            if(geometry == null) {
                return new List<GeometryTable.InstancePath>();
            }
            return await new GeometryTable.InstancePath(geomTable, productGuid, new List<GeometryTable.Geometry>()
            {
                geometry
            }).CollectInstancePathsFromLeaf() ?? new List<GeometryTable.InstancePath>();
        }
        
        /// <summary>
        /// Visits the path's leaf and returns one extended path for each brep reached below it, in
        /// visiting order; a path without a leaf yields an empty list.
        /// </summary>
        public static async Task<List<GeometryTable.InstancePath>> CollectInstancePathsFromLeaf(this GeometryTable.InstancePath startPath){
            if(startPath.Leaf() == null) {
                return new List<GeometryTable.InstancePath>();
            }
            return await startPath.Leaf().Accept(new InstancePathsCollector(), startPath);
        }

        /// <summary>
        /// Brep nodes end a path, composite nodes concatenate their children's paths in composition
        /// order, and transformed nodes pass through after appending their child.
        /// </summary>
        private class InstancePathsCollector : GeometryTable.IGeometryVisitor<List<GeometryTable.InstancePath>, GeometryTable.InstancePath>{
            public async Task<List<GeometryTable.InstancePath>> Visit(GeometryTable.BrepGeometry g, GeometryTable.InstancePath path)
            {
                return [path];
            }
        
            public async Task<List<GeometryTable.InstancePath>> Visit(GeometryTable.CompositeGeometry g, GeometryTable.InstancePath path){
                var paths = new List<GeometryTable.InstancePath>();
                foreach (var geometry in g.Composition)
                {
                    var childPaths = await geometry.Accept(this, path.AddToPath(geometry));
                    paths.AddRange(childPaths);
                }

                return paths;
            }

            public async Task<List<GeometryTable.InstancePath>> Visit(GeometryTable.TransformedGeometry g, GeometryTable.InstancePath path){
                return await g.Geometry.Accept(this, path.AddToPath(g.Geometry));
            }
        }
    }

}
