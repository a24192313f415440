using static Obtevia.GeometryTable;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.PointHits;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.CalculationBasis
{
    /// <summary>
    /// Opening geometry: the frame of an opening from its reveal faces (the faces around the hole,
    /// whose normals are all perpendicular to the direction through the opening), centres, and
    /// the validator's test whether a product sits in the opening.
    /// </summary>
    public partial class OpeningExtractor
    {
        /// <summary>
        /// Largest angle (in radians) between a reveal normal and the plane perpendicular to the
        /// opening axis for the axis to be accepted.
        /// </summary>
        private const double RevealAngleTolerance = 0.05;

        /// <summary>
        /// The middle of the box around the breps (the origin for none).
        /// </summary>
        static IwVector3d ComputeCenterPoint(IEnumerable<Brep> breps)
        {
            var builder = new IwExtent3dBuilder();
            foreach (var brep in breps)
                builder.AddExtent(brep.CalculateBoundingBox());
            return builder.ToExtent()?.Mid ?? IwVector3d.Zero;
        }

        /// <summary>
        /// Loads the opening faces placed in the world, grouped by body.
        /// </summary>
        static async Task<List<(FullSubentPath path, Face face)>> LoadOpeningFaces(IEnumerable<FullSubentPath> opening)
        {
            var result = new List<(FullSubentPath, Face)>();
            foreach (var group in opening.GroupBy(fsp => fsp.InstancePath))
            {
                var labeledBrep = await group.Key.GetBrep();
                if (labeledBrep.IsEmpty())
                    continue;
                var placed = labeledBrep.Brep.GetTransformedClone(labeledBrep.Transformation);
                var ids = group.Select(fsp => fsp.SubentId.Id).ToList();
                int i = 0;
                foreach (var face in placed.GetFaces(ids))
                    result.Add((new FullSubentPath(group.Key, new SubentId(ids[i++], SubentId.EType.Face)), face));
            }
            return result;
        }

        /// <summary>
        /// A normal of the face: the plane normal of a planar face, else the normal at a point
        /// inside it; null when none can be evaluated.
        /// </summary>
        static IwVector3d? RepresentativeNormal(Face face)
        {
            if (face.IsPlanar())
                return face.GetFaceNormal();
            var point = face.GetPointInFace();
            return point.HasValue ? face.GetFaceNormalInPoint(point.Value, face.GetTolerance()) : null;
        }

        /// <summary>
        /// Frame, centre, box and hosts of an opening given by its faces. The opening axis is the
        /// direction perpendicular to the reveal normals (the cross product of the two most
        /// different normals, checked against all others; zero when the faces do not agree on
        /// one), pointing along the world axis it is closest to. AxisY is the world up direction
        /// in the opening plane (or, for a horizontal opening, the normal of the first face), and
        /// AxisX completes the right-handed frame (X = Y × Z). The face normals and faces with
        /// their surfaces are written to the optional lists.
        /// </summary>
        async Task<OpeningInfo> ComputeOpeningProperties(HashSet<FullSubentPath> opening, ScopeFilter scopeFilter,
            List<IwVector3d>? normals = null, List<(Face, IwSurface)>? patches = null)
        {
            var faces = await LoadOpeningFaces(opening);
            var faceNormals = new List<IwVector3d>();
            var extents = new IwExtent3dBuilder();
            foreach (var (_, face) in faces)
            {
                extents.AddExtent(face.CalculateBoundingBox());
                patches?.Add((face, face.GetSurface(true)));
                var normal = RepresentativeNormal(face);
                if (normal.HasValue && normal.Value.LengthSquared() > 0)
                {
                    var unit = normal.Value.Normalize();
                    faceNormals.Add(unit);
                    normals?.Add(unit);
                }
            }

            var info = new OpeningInfo
            {
                HostProducts = faces.Select(f => f.path.InstancePath).ToHashSet(),
                OpeningAxis = IwVector3d.Zero,
                AxisX = IwVector3d.Zero,
                AxisY = IwVector3d.Zero,
            };
            var box = extents.ToExtent();
            if (box.HasValue)
            {
                info.Extents = box.Value;
                info.Barycenter = box.Value.Mid;
            }

            var axis = FindOpeningAxis(faceNormals);
            if (axis.HasValue)
            {
                var z = axis.Value;
                var up = IwVector3d.UnitZ - z * IwVector3d.UnitZ.Dot(z);
                if (up.Length() < 1e-6)
                    up = faceNormals[0] - z * faceNormals[0].Dot(z);
                var y = up.Normalize();
                var x = y.CrossProduct(z).Normalize();
                info.OpeningAxis = z;
                info.AxisX = x;
                info.AxisY = y;
            }
            return info;
        }

        static IwVector3d? FindOpeningAxis(List<IwVector3d> normals)
        {
            if (normals.Count < 2)
                return null;

            IwVector3d best = IwVector3d.Zero;
            double bestLength = 0;
            for (int i = 0; i < normals.Count; i++)
            {
                for (int j = i + 1; j < normals.Count; j++)
                {
                    var cross = normals[i].CrossProduct(normals[j]);
                    double length = cross.Length();
                    if (length > bestLength)
                    {
                        bestLength = length;
                        best = cross;
                    }
                }
            }
            if (bestLength < 1e-6)
                return null;

            var axis = best.Normalize();
            if (normals.Any(n => Math.Abs(n.Dot(axis)) > Math.Sin(RevealAngleTolerance)))
                return null;

            // The sign follows the world axis the direction is closest to.
            int k = Math.Abs(axis.x) >= Math.Abs(axis.y) ? (Math.Abs(axis.x) >= Math.Abs(axis.z) ? 0 : 2) : (Math.Abs(axis.y) >= Math.Abs(axis.z) ? 1 : 2);
            return axis[k] < 0 ? -axis : axis;
        }

        /// <summary>
        /// How far the opening reaches from the centre point along the direction: the largest
        /// projection of its faces' vertices; null when it does not reach beyond the point.
        /// </summary>
        public static async Task<double?> GetDistanceToOpening(HashSet<FullSubentPath> opening, IwVector3d direction, IwVector3d centerPoint)
        {
            if (opening.IsNullOrEmpty() || direction.LengthSquared() == 0)
                return null;
            var unit = direction.Normalize();
            double? farthest = null;
            foreach (var (_, face) in await LoadOpeningFaces(opening))
            {
                foreach (var vertex in face.EnumerateVertices())
                {
                    double t = (vertex.GetPoint() - centerPoint).Dot(unit);
                    farthest = farthest.HasValue ? Math.Max(farthest.Value, t) : t;
                }
            }
            return farthest.HasValue && farthest.Value > 0 ? farthest : null;
        }

        /// <summary>
        /// True when another candidate face facing the same way lies behind the face (against
        /// its normal) and overlaps it seen along the normal: of stacked recess faces only the
        /// rearmost are kept.
        /// </summary>
        static bool HasFacesBehind(Face face, IwTree<(FullSubentPath, Face)> spatialTree)
        {
            if (!face.IsPlanar())
                return false;
            var box = face.CalculateBoundingBox();
            var point = face.GetPointInFace();
            if (box == null || point == null)
                return false;

            var normal = face.GetFaceNormal().Normalize();
            var tol = face.GetTolerance();
            var u = normal.CrossProduct(Math.Abs(normal.x) < 0.9 ? IwVector3d.UnitX : IwVector3d.UnitY).Normalize();
            var v = normal.CrossProduct(u);
            var (uRange, vRange) = Projections(box.Value, u, v);
            var reach = box.Value.DiagonalVector.Length();

            foreach (var (_, other) in spatialTree.EnumerateObjectsInBox(box.Value.GetAbsoluteExpanded(reach)))
            {
                if (other.Equals(face) || !other.IsPlanar())
                    continue;
                var otherNormal = other.GetFaceNormal().Normalize();
                if (!otherNormal.IsParallel(normal, RevealAngleTolerance))
                    continue;
                var otherPoint = other.GetPointInFace();
                var otherBox = other.CalculateBoundingBox();
                if (otherPoint == null || otherBox == null)
                    continue;
                if ((otherPoint.Value - point.Value).Dot(normal) >= -tol)
                    continue;
                var (otherU, otherV) = Projections(otherBox.Value, u, v);
                if (!uRange.AreDisjoint(otherU, tol) && !vRange.AreDisjoint(otherV, tol))
                    return true;
            }
            return false;

            static (IwExtent1d, IwExtent1d) Projections(in IwExtent3d box, IwVector3d u, IwVector3d v)
            {
                Span<IwVector3d> corners = stackalloc IwVector3d[8];
                box.ComputeEightCorners(corners);
                double uMin = double.MaxValue, uMax = double.MinValue, vMin = double.MaxValue, vMax = double.MinValue;
                foreach (var c in corners)
                {
                    uMin = Math.Min(uMin, c.Dot(u)); uMax = Math.Max(uMax, c.Dot(u));
                    vMin = Math.Min(vMin, c.Dot(v)); vMax = Math.Max(vMax, c.Dot(v));
                }
                return (new IwExtent1d(uMin, uMax), new IwExtent1d(vMin, vMax));
            }
        }

        private partial class OpeningValidator
        {
            /// <summary>
            /// Whether the product sits in the opening: its depth must fit the opening's (see
            /// CheckProductAndOpeningRatios) and, seen along the opening axis, it must overlap
            /// the opening; then it is in when its centre lies in the opening's box or a ray from
            /// the opening centre along the axis (either way) hits it. Otherwise, with
            /// AllowPreciseCheck, the clash with the opening solid decides.
            /// </summary>
            public async Task<bool> DoesOpeningContainProducts(QGuid product, IwVector3d productCenter, IEnumerable<Brep> productBreps)
            {
                var breps = productBreps.ToList();
                if (breps.Count == 0)
                    return false;

                if (_isOpeningCSKnown && _openingBox.HasValue)
                {
                    var productBox = GetPseudoBox(breps, _openingCS);
                    if (productBox.HasValue)
                    {
                        if (!CheckProductAndOpeningRatios(product, _openingBox.Value, productBox.Value, AllowBoundaryHits))
                            return false;
                        if (!OverlapInPlane(_openingBox.Value, productBox.Value))
                            return false;
                    }

                    var tol = breps.Max(b => b.GetTolerance());
                    if (_openingBox.Value.ContainsPoint3d(productCenter, tol))
                        return true;

                    var axis = _openingCS.ZAxis.Normalize();
                    if (IsElementHit(_openingCenter, axis, breps) || IsElementHit(_openingCenter, -axis, breps))
                        return true;
                }

                return AllowPreciseCheck && await DoesOpeningContainProductsPrecise(breps);
            }

            /// <summary>
            /// Whether the two boxes overlap along the opening's X and Y axes (touching counts
            /// only when boundary hits are allowed).
            /// </summary>
            private bool OverlapInPlane(in IwPseudoBox opening, in IwPseudoBox product)
            {
                double tol = AllowBoundaryHits ? 1e-6 : -1e-6;
                foreach (var axis in new[] { _openingCS.XAxis.Normalize(), _openingCS.YAxis.Normalize() })
                {
                    var (oMin, oMax) = Range(opening, axis);
                    var (pMin, pMax) = Range(product, axis);
                    if (pMax < oMin - tol || pMin > oMax + tol)
                        return false;
                }
                return true;

                static (double, double) Range(in IwPseudoBox box, IwVector3d axis)
                {
                    Span<IwVector3d> corners = stackalloc IwVector3d[8];
                    box.CalcCorners(corners);
                    double min = double.MaxValue, max = double.MinValue;
                    foreach (var c in corners)
                    {
                        min = Math.Min(min, c.Dot(axis));
                        max = Math.Max(max, c.Dot(axis));
                    }
                    return (min, max);
                }
            }
        }
    }
}
