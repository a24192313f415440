using static Obtevia.GeometryTable;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.Graph;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.Procedures.Resize
{
    /// <summary>
    /// Rigid parts, thickness and closest-parallel relations of the analyser. A rigid part is a
    /// body that is neither frame, glass nor linear profile (a handle, a hinge, a grip strip): it
    /// is not resized but moves with the bodies it is attached to (its hosts).
    /// </summary>
    public partial class RelationsAnalyser
    {
        /// <summary>
        /// Share of the opening's smaller side up to which two opposite faces of one body count as
        /// the body's thickness (a frame profile or bar), which a resize keeps.
        /// </summary>
        private const double ThicknessShareOfExtents = 0.2;

        /// <summary>
        /// Distance up to which bodies count as touching when rigid parts look for their hosts.
        /// </summary>
        private const double ContactTolerance = 1e-3;

        /// <summary>
        /// The faces adjacent to the face, one set per boundary loop of the face (outer boundary,
        /// holes); the face itself is left out. With filterNonPlanar only planar faces are kept.
        /// </summary>
        private static List<HashSet<Face>> GetAdjacentFaceLoops(Face face, bool filterNonPlanar)
        {
            var result = new List<HashSet<Face>>();
            foreach (var loop in face.EnumerateLoops())
            {
                var adjacent = new HashSet<Face>();
                foreach (var coEdge in loop.EnumerateCoEdges())
                {
                    var radial = coEdge.Radial();
                    if (radial == null || radial.Value.IsNull())
                        continue;
                    var other = radial.Value.Face;
                    if (other.Equals(face))
                        continue;
                    if (filterNonPlanar && !other.IsPlanar())
                        continue;
                    adjacent.Add(other);
                }
                if (adjacent.Count > 0)
                    result.Add(adjacent);
            }
            return result;
        }

        private static IwExtent3d? CalculateLoopExtents(IEnumerable<Face> loop)
        {
            var builder = new IwExtent3dBuilder();
            foreach (var face in loop)
                builder.AddExtent(face.CalculateBoundingBox());
            return builder.ToExtent();
        }

        /// <summary>
        /// The summed length of the twelve edges of the box.
        /// </summary>
        private static double BoxPerimeter(in IwExtent3d box)
        {
            var d = box.DiagonalVector;
            return 4 * (Math.Abs(d.x) + Math.Abs(d.y) + Math.Abs(d.z));
        }

        private IwVector3d AxisZ => IwVector3d.Cross(Extents.AxisX, Extents.AxisY);

        /// <summary>
        /// A face that can belong to a frame-like profile: planar and facing one of the main axes
        /// (either way).
        /// </summary>
        private bool IsFrameCandidate(Face face)
        {
            if (!face.IsPlanar())
                return false;
            var normal = face.GetFaceNormal();
            return normal.IsBiparallel(Extents.AxisX) || normal.IsBiparallel(Extents.AxisY) || normal.IsBiparallel(AxisZ);
        }

        /// <summary>
        /// Every body that is not a frame, glass panel, linear profile, opening host or related
        /// void becomes rigid when it touches other bodies: its hosts are the touching classified
        /// bodies, or, touching none of those, the touching unclassified bodies with a larger box
        /// (so host chains end and never loop).
        /// </summary>
        private Task DetectRigidParts(List<(FullSubentPath, Face, IwSurface)> faces, HashSet<FullSubentPath> openingFaces,
            HashSet<QGuid> relatedVoids, IwTree<(FullSubentPath, Face, IwSurface)> spatialTree)
        {
            var classified = new HashSet<InstancePath>(Frames.Keys);
            classified.UnionWith(GlassProducts);
            classified.UnionWith(LinearElements.Select(le => le.Path));

            var excluded = new HashSet<InstancePath>();
            if (openingFaces != null)
                excluded.UnionWith(openingFaces.Select(fsp => fsp.InstancePath));

            bool IsExcluded(FullSubentPath fsp) =>
                excluded.Contains(fsp.InstancePath) || (relatedVoids != null && relatedVoids.Contains(fsp.ProductGuid));

            var boxes = new Dictionary<InstancePath, IwExtent3d>();
            foreach (var (fsp, face, _) in faces)
            {
                if (IsExcluded(fsp))
                    continue;
                var box = face.CalculateBoundingBox();
                if (box == null)
                    continue;
                boxes[fsp.InstancePath] = boxes.TryGetValue(fsp.InstancePath, out var known) ? known.Union(box.Value) : box.Value;
            }

            foreach (var (part, box) in boxes)
            {
                if (classified.Contains(part))
                    continue;

                var touching = spatialTree.EnumerateObjectsInBox(box.GetAbsoluteExpanded(ContactTolerance))
                    .Where(item => !IsExcluded(item.Item1))
                    .Select(item => item.Item1.InstancePath)
                    .Where(path => !path.Equals(part) && boxes.ContainsKey(path))
                    .ToHashSet();
                if (touching.Count == 0)
                    continue;

                var hosts = touching.Where(classified.Contains).ToHashSet();
                if (hosts.Count == 0)
                {
                    double volume = box.Volume();
                    hosts = touching.Where(path => IsLarger(boxes[path], path, volume, part)).ToHashSet();
                }
                if (hosts.Count > 0)
                    RigidParts[part] = hosts;
            }

            return Task.CompletedTask;

            static bool IsLarger(in IwExtent3d other, InstancePath otherPath, double volume, InstancePath part)
            {
                double otherVolume = other.Volume();
                if (otherVolume != volume)
                    return otherVolume > volume;
                return string.CompareOrdinal(otherPath.ToString(), part.ToString()) > 0;
            }
        }

        /// <summary>
        /// Links each face facing a main axis with the nearest opposite face of the same body
        /// behind it, when that body is thin there (closer than a share of the opening's smaller
        /// side): both faces then stay together, so the profile keeps its thickness.
        /// </summary>
        private void AddThicknessRelations(Graph<(FullSubentPath, Face?), ERelationType> relationsGraph, List<(FullSubentPath, Face, IwSurface)> faces,
            IwExtent3d modelExtents, IwTree<(FullSubentPath, Face, IwSurface)> spatialTree, HashSet<(FullSubentPath, FullSubentPath)> addedEdges)
        {
            var diagonal = modelExtents.DiagonalVector;
            double limit = ThicknessShareOfExtents * Math.Min(Math.Abs(diagonal.Dot(Extents.AxisX)), Math.Abs(diagonal.Dot(Extents.AxisY)));
            if (limit <= 0)
                return;

            var known = faces.Select(item => item.Item1).ToHashSet();

            foreach (var (path, face, surface) in faces)
            {
                if (surface is not IwPlane plane || RigidParts.ContainsKey(path.InstancePath))
                    continue;
                var direction = GetCorrespondingDirection(face, Extents.AxisX, Extents.AxisY);
                if (direction == null)
                    continue;
                var box = face.CalculateBoundingBox();
                if (box == null)
                    continue;

                FullSubentPath? closestPath = null;
                Face? closestFace = null;
                double closestDistance = double.MaxValue;

                foreach (var (pairPath, pairFace, pairSurface) in spatialTree.EnumerateObjectsInBox(box.Value.GetAbsoluteExpanded(limit)))
                {
                    if (pairPath.Equals(path) || !pairPath.InstancePath.Equals(path.InstancePath) || !known.Contains(pairPath))
                        continue;
                    if (pairSurface is not IwPlane)
                        continue;
                    var pairDirection = GetCorrespondingDirection(pairFace, Extents.AxisX, Extents.AxisY);
                    if (pairDirection == null || !pairDirection.Value.IsAntiparallel(direction.Value))
                        continue;

                    // The opposite face must lie behind this one (against its normal).
                    var pairPoint = pairFace.GetPointInFace();
                    if (pairPoint == null)
                        continue;
                    double behind = (plane.Point - pairPoint.Value).Dot(direction.Value);
                    if (behind <= 0 || behind > limit)
                        continue;
                    if (behind < closestDistance)
                    {
                        closestDistance = behind;
                        closestPath = pairPath;
                        closestFace = pairFace;
                    }
                }

                if (closestPath != null && closestFace.HasValue)
                    AddGraphEdge(relationsGraph, path, face, closestPath.Value, closestFace.Value, ERelationType.eThickness, addedEdges);
            }
        }

        /// <summary>
        /// Mirror of the antiparallel relations: a face facing a main axis is linked with the
        /// nearest face of another body facing along or against the same axis, when that nearest
        /// face faces the same way (on equal distances the parallel one is preferred). Opening
        /// faces, rigid parts and related voids take no part.
        /// </summary>
        private void AddClosestParallelFaceRelations(Graph<(FullSubentPath, Face?), ERelationType> relationsGraph, List<(FullSubentPath, Face, IwSurface)> faces,
            HashSet<FullSubentPath> openingFaces, HashSet<QGuid> relatedVoids, HashSet<(FullSubentPath, FullSubentPath)> addedEdges)
        {
            bool Skip(FullSubentPath fsp) =>
                RigidParts.ContainsKey(fsp.InstancePath)
                || (!openingFaces.IsNullOrEmpty() && openingFaces.Contains(fsp))
                || (!relatedVoids.IsNullOrEmpty() && relatedVoids.Contains(fsp.ProductGuid));

            foreach (var (originalPath, originalFace, originalSurface) in faces)
            {
                if (originalSurface is not IwPlane originalPlane || Skip(originalPath))
                    continue;
                var originalDirection = GetCorrespondingDirection(originalFace, Extents.AxisX, Extents.AxisY);
                if (originalDirection == null)
                    continue;

                FullSubentPath? closestPath = null;
                Face? closestFace = null;
                bool closestIsParallel = false;
                double closestDistance = double.MaxValue;

                foreach (var (pairPath, pairFace, pairSurface) in faces)
                {
                    if (pairPath.InstancePath.Equals(originalPath.InstancePath) || Skip(pairPath) || pairSurface is not IwPlane pairPlane)
                        continue;
                    var pairDirection = GetCorrespondingDirection(pairFace, Extents.AxisX, Extents.AxisY);
                    if (pairDirection == null)
                        continue;
                    bool isParallel = originalDirection.Value.IsParallel(pairDirection.Value);
                    if (!isParallel && !originalDirection.Value.IsAntiparallel(pairDirection.Value))
                        continue;

                    var distance = pairPlane.DistanceToPoint(originalPlane.Point, true, true);
                    if (distance < closestDistance || (distance.Equal(closestDistance) && isParallel))
                    {
                        closestDistance = distance;
                        closestPath = pairPath;
                        closestFace = pairFace;
                        closestIsParallel = isParallel;
                    }
                }

                if (closestPath != null && closestFace.HasValue && closestIsParallel)
                    AddGraphEdge(relationsGraph, originalPath, originalFace, closestPath.Value, closestFace.Value, ERelationType.eClosestParallel, addedEdges);
            }
        }

        /// <summary>
        /// Ties every face of a rigid part to the nearest face of its hosts (following host chains
        /// to bodies that are not rigid themselves), so the part moves with that face's component
        /// instead of being resized. Rigid parts outside the examined bodies are dropped.
        /// </summary>
        private Task AddRigidParts(HashSet<InstancePath> allProducts, HashSet<FullSubentPath> openingFaces,
            List<(FullSubentPath, Face, IwSurface)> faces, HashSet<(FullSubentPath, FullSubentPath)> addedEdges)
        {
            foreach (var part in RigidParts.Keys.Where(p => !allProducts.Contains(p)).ToList())
                RigidParts.Remove(part);

            var facesByPath = faces
                .Where(item => openingFaces == null || !openingFaces.Contains(item.Item1))
                .GroupBy(item => item.Item1.InstancePath)
                .ToDictionary(g => g.Key, g => g.ToList());

            foreach (var part in RigidParts.Keys.ToList())
            {
                if (!facesByPath.TryGetValue(part, out var partFaces))
                    continue;

                var hosts = new HashSet<InstancePath>();
                FindAllowedHosts(part, hosts);
                var hostFaces = hosts.Where(facesByPath.ContainsKey).SelectMany(h => facesByPath[h]).ToList();
                if (hostFaces.Count == 0)
                    continue;

                foreach (var (partPath, partFace, _) in partFaces)
                {
                    var partBox = partFace.CalculateBoundingBox();
                    if (partBox == null)
                        continue;
                    var partMid = partBox.Value.Mid;

                    FullSubentPath? nearestPath = null;
                    Face? nearestFace = null;
                    double nearestDistance = double.MaxValue;
                    foreach (var (hostPath, hostFace, _) in hostFaces)
                    {
                        var hostBox = hostFace.CalculateBoundingBox();
                        if (hostBox == null)
                            continue;
                        double distance = hostBox.Value.MinimumDistanceSquared(partMid);
                        if (distance < nearestDistance)
                        {
                            nearestDistance = distance;
                            nearestPath = hostPath;
                            nearestFace = hostFace;
                        }
                    }

                    if (nearestPath != null && nearestFace.HasValue)
                        AddGraphEdge(RelationsGraph, partPath, partFace, nearestPath.Value, nearestFace.Value, ERelationType.eRigidConnection, addedEdges);
                }
            }

            return Task.CompletedTask;
        }
    }
}
