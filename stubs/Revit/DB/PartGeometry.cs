// Stand-in for the Revit API (Autodesk.Revit.DB): the geometry of parts. A host made of one convex solid with
// planar faces and straight edges is cut into slabs, one per layer, across its thinnest direction; any other host
// gives each part a copy of its shape.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    internal static class PartGeometry
    {
        /// <summary>The geometry of each layer's part, in layer order, the faces in the layer's material.</summary>
        internal static List<List<GeometryObject>> Divide(GeometryElement host, IList<CompoundStructureLayer> layers)
        {
            var objects = host?.ToList() ?? new List<GeometryObject>();
            var polygons = objects.Count == 1 && objects[0] is Solid solid ? Polygons(solid) : null;
            if (polygons != null && layers.Count > 1)
            {
                var slabs = Slabs(polygons, layers);
                if (slabs != null)
                {
                    return slabs.Select(s => new List<GeometryObject> { s }).ToList();
                }
            }
            return layers.Select(layer => objects.Select(o => o is Solid s ? InMaterial(s, layer.MaterialId) : o).ToList()).ToList();
        }

        private static Solid InMaterial(Solid solid, ElementId materialId)
        {
            Solid copy = SolidUtils.CreateTransformed(solid, Transform.Identity);
            foreach (Face face in copy.Faces)
            {
                face.MaterialElementId = materialId;
            }
            return copy;
        }

        /// <summary>The faces of a convex solid as polygons (counter-clockwise about their normals), or null.</summary>
        private static List<List<XYZ>> Polygons(Solid solid)
        {
            var polygons = new List<List<XYZ>>();
            foreach (Face face in solid.Faces)
            {
                if (!(face is PlanarFace) || face.EdgeLoops.Size != 1 || face.EdgeLoops[0].Cast<Edge>().Any(e => !(e.AsCurve() is Line)))
                {
                    return null;
                }
                polygons.Add(face.EdgeLoops[0].Cast<Edge>().Select(e => e.AsCurve().GetEndPoint(e.IsFlippedOnFace(face) ? 1 : 0)).ToList());
            }
            var points = polygons.SelectMany(p => p).ToList();
            bool convex = polygons.All(p => points.All(q => Normal(p).DotProduct(q - p[0]) <= 1e-9 * (1 + q.Length)));
            return convex ? polygons : null;
        }

        private static XYZ Normal(List<XYZ> polygon)
        {
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < polygon.Count; i++)
            {
                sum += polygon[i].Cross(polygon[(i + 1) % polygon.Count]);
            }
            return sum.Normalize();
        }

        /// <summary>
        /// Cuts the solid across its thinnest face normal into slabs as thick as the layers (scaled to the solid's
        /// thickness), from the lowest side up; null when a slab can't be built.
        /// </summary>
        private static List<Solid> Slabs(List<List<XYZ>> polygons, IList<CompoundStructureLayer> layers)
        {
            var points = polygons.SelectMany(p => p).ToList();
            XYZ direction = polygons.Select(Normal)
                .OrderBy(n => points.Max(q => q.DotProduct(n)) - points.Min(q => q.DotProduct(n))).First();
            double low = points.Min(q => q.DotProduct(direction)), high = points.Max(q => q.DotProduct(direction));
            double total = layers.Sum(l => l.Width);
            var slabs = new List<Solid>();
            double start = low;
            for (int i = 0; i < layers.Count; i++)
            {
                double width = total > 0 ? layers[i].Width / total : 1.0 / layers.Count;
                double end = i == layers.Count - 1 ? high : start + width * (high - low);
                try
                {
                    slabs.Add(Slab(polygons, direction, start, end, layers[i].MaterialId));
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
                start = end;
            }
            return slabs;
        }

        /// <summary>The part of the convex solid with start &lt;= direction . p &lt;= end, capped on both cut planes.</summary>
        private static Solid Slab(List<List<XYZ>> polygons, XYZ direction, double start, double end, ElementId materialId)
        {
            double tol = 1e-9 * (1 + polygons.SelectMany(p => p).Max(q => q.Length));
            var faces = polygons.Select(p => Clip(Clip(p, direction, start, tol), -direction, -end, tol))
                .Where(p => p.Count >= 3).ToList();
            foreach (var (normal, offset) in new[] { (-direction, start), (direction, end) })
            {
                bool OnPlane(XYZ q) => Math.Abs(q.DotProduct(direction) - offset) <= tol;
                // A side of the solid that lies in the cut plane already closes the slab there.
                if (faces.Any(p => p.All(OnPlane)))
                {
                    continue;
                }
                var cap = ConvexPolygon(faces.SelectMany(p => p).Where(OnPlane).ToList(), normal, tol);
                if (cap.Count >= 3)
                {
                    faces.Add(cap);
                }
            }
            return Build(faces, materialId, tol);
        }

        /// <summary>Sutherland-Hodgman: the polygon's part where direction . p &gt;= offset.</summary>
        private static List<XYZ> Clip(List<XYZ> polygon, XYZ direction, double offset, double tol)
        {
            var result = new List<XYZ>();
            for (int i = 0; i < polygon.Count; i++)
            {
                XYZ a = polygon[i], b = polygon[(i + 1) % polygon.Count];
                double da = a.DotProduct(direction) - offset, db = b.DotProduct(direction) - offset;
                if (da >= -tol)
                {
                    result.Add(a);
                }
                if ((da < -tol && db > tol) || (da > tol && db < -tol))
                {
                    result.Add(a + (b - a) * (da / (da - db)));
                }
            }
            return result;
        }

        /// <summary>The distinct points, which lie on a plane, in counter-clockwise order about its normal.</summary>
        private static List<XYZ> ConvexPolygon(List<XYZ> points, XYZ normal, double tol)
        {
            var distinct = new List<XYZ>();
            foreach (XYZ p in points.Where(p => distinct.All(q => q.DistanceTo(p) > tol)))
            {
                distinct.Add(p);
            }
            if (distinct.Count < 3)
            {
                return distinct;
            }
            XYZ center = distinct.Aggregate(XYZ.Zero, (s, p) => s + p) / distinct.Count;
            XYZ u = normal.AnyPerpendicular(), v = normal.Cross(u);
            return distinct.OrderBy(p => Math.Atan2((p - center).DotProduct(v), (p - center).DotProduct(u))).ToList();
        }

        /// <summary>A closed solid from polygons whose shared sides meet end to end; throws when they don't close up.</summary>
        private static Solid Build(List<List<XYZ>> polygons, ElementId materialId, double tol)
        {
            var vertices = new List<XYZ>();
            int Index(XYZ p)
            {
                int i = vertices.FindIndex(q => q.DistanceTo(p) <= tol);
                if (i < 0)
                {
                    vertices.Add(p);
                    i = vertices.Count - 1;
                }
                return i;
            }
            var builder = new BRepBuilder(BRepType.Solid);
            builder.SetAllowShortEdges();
            var edges = new Dictionary<(int, int), BRepBuilderGeometryId>();
            foreach (var polygon in polygons)
            {
                var ring = polygon.Select(Index).ToList();
                ring = ring.Where((index, k) => index != ring[(k + 1) % ring.Count]).ToList();
                if (ring.Count < 3)
                {
                    continue;
                }
                var face = builder.AddFace(BRepBuilderSurfaceGeometry.Create(
                    Plane.CreateByNormalAndOrigin(Normal(ring.Select(k => vertices[k]).ToList()), vertices[ring[0]]), null), false);
                builder.SetFaceMaterialId(face, materialId);
                var loop = builder.AddLoop(face);
                for (int k = 0; k < ring.Count; k++)
                {
                    int a = ring[k], b = ring[(k + 1) % ring.Count];
                    if (edges.TryGetValue((b, a), out var shared))
                    {
                        builder.AddCoEdge(loop, shared, true);
                    }
                    else
                    {
                        var edge = builder.AddEdge(BRepBuilderEdgeGeometry.Create(vertices[a], vertices[b]));
                        edges[(a, b)] = edge;
                        builder.AddCoEdge(loop, edge, false);
                    }
                }
                builder.FinishLoop(loop);
                builder.FinishFace(face);
            }
            builder.Finish();
            return builder.GetResult();
        }
    }
}
