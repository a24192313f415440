// Stand-in for the Revit API (Autodesk.Revit.DB): geometry objects that hold real data. A Solid holds faces
// bounded by loops of edges; faces evaluate points, normals, derivatives, parameters and areas; edges evaluate
// their curve and its parameters on a face. Only the members that the add-in and the geometry translation call,
// plus the constructors that let a test or an example make geometry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
        private static int s_nextId;

        private protected GeometryObject()
        {
            Id = System.Threading.Interlocked.Increment(ref s_nextId);
        }

        public int Id { get; }

        /// <summary>The graphics style (and through it the category) the object is drawn with.</summary>
        public ElementId GraphicsStyleId { get; set; } = ElementId.InvalidElementId;
    }

    /// <summary>A list of geometry objects, such as an element's geometry.</summary>
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> m_objects;

        public GeometryElement(IEnumerable<GeometryObject> objects)
        {
            m_objects = objects.ToList();
        }

        public IEnumerator<GeometryObject> GetEnumerator() => m_objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>A copy with every object moved by the transform.</summary>
        internal GeometryElement Transformed(Transform transform) => new GeometryElement(m_objects.Select(o => o switch
        {
            Solid solid => SolidUtils.CreateTransformed(solid, transform),
            Mesh mesh => mesh.Transformed(transform),
            Curve curve => curve.Transformed(transform),
            GeometryInstance instance => instance.Transformed(transform),
            GeometryElement element => element.Transformed(transform),
            _ => o,
        }));
    }

    /// <summary>A family type's geometry placed by a transform.</summary>
    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement m_symbolGeometry;
        private readonly Transform m_transform;

        public GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            m_symbolGeometry = symbolGeometry;
            m_transform = new Transform(transform);
        }

        /// <summary>The type's geometry moved into place (model coordinates).</summary>
        public GeometryElement GetInstanceGeometry() => m_symbolGeometry.Transformed(m_transform);

        internal GeometryInstance Transformed(Transform transform)
        {
            var t = new Transform(transform)
            {
                Origin = transform.OfPoint(m_transform.Origin),
                BasisX = transform.OfVector(m_transform.BasisX),
                BasisY = transform.OfVector(m_transform.BasisY),
                BasisZ = transform.OfVector(m_transform.BasisZ),
            };
            return new GeometryInstance(m_symbolGeometry, t);
        }
    }

    /// <summary>A boundary representation: faces bounded by loops of edges, each edge shared by the faces it bounds.</summary>
    public class Solid : GeometryObject
    {
        internal Solid(IEnumerable<Face> faces, IEnumerable<Edge> edges)
        {
            Faces = new FaceArray(faces);
            Edges = new EdgeArray(edges);
        }

        public FaceArray Faces { get; }
        public EdgeArray Edges { get; }
    }

    /// <summary>A bounded piece of a surface. Its normal points out of the solid; outer loops run counter-clockwise about it.</summary>
    public abstract class Face : GeometryObject
    {
        private readonly Surface m_surface;
        private readonly bool m_flipped;
        private double? m_uCenter;
        private double? m_vCenter;
        private BoundingBoxUV m_box;
        private double? m_area;

        private protected Face(Surface surface, bool flipped)
        {
            m_surface = surface;
            m_flipped = flipped;
        }

        internal static Face Create(Surface surface, bool flipped) => surface switch
        {
            Plane plane => new PlanarFace(plane, flipped),
            CylindricalSurface => new CylindricalFace(surface, flipped),
            ConicalSurface => new ConicalFace(surface, flipped),
            RevolvedSurface => new RevolvedFace(surface, flipped),
            RuledSurface => new RuledFace(surface, flipped),
            NurbsSurface => new HermiteFace(surface, flipped),
            _ => throw new ArgumentException("Unknown surface type " + surface.GetType().Name),
        };

        /// <summary>Centres the period of u on the given parameter box (BRepBuilder's surface envelope).</summary>
        internal void SetParameterBox(BoundingBoxUV box) => m_uCenter = 0.5 * (box.Min.U + box.Max.U);

        public EdgeArrayArray EdgeLoops { get; internal set; } = new EdgeArrayArray(new List<EdgeArray>());

        public ElementId MaterialElementId { get; internal set; } = ElementId.InvalidElementId;

        public Surface GetSurface() => m_surface;

        public XYZ Evaluate(UV point) => m_surface.PointAt(point.U, point.V);

        /// <summary>The face's normal, pointing out of the solid.</summary>
        public XYZ ComputeNormal(UV point) => m_surface.NormalAt(point.U, point.V) * (m_flipped ? -1 : 1);

        /// <summary>Origin: the point; BasisX and BasisY: the first derivatives in u and v; BasisZ: the surface's unit normal.</summary>
        public Transform ComputeDerivatives(UV point)
        {
            var (du, dv) = m_surface.DerivativesAt(point.U, point.V);
            var t = Transform.Identity;
            t.Origin = Evaluate(point);
            t.BasisX = du;
            t.BasisY = dv;
            t.BasisZ = du.Cross(dv).Normalize();
            return t;
        }

        /// <summary>The range of the face's parameters, from points sampled along its loops.</summary>
        public BoundingBoxUV GetBoundingBox()
        {
            if (m_box == null)
            {
                var uvs = EdgeLoops.Cast<EdgeArray>().SelectMany(loop => loop.Cast<Edge>())
                    .SelectMany(e => SampleParameters(e).Select(t => Project(e.Evaluate(t)))).ToList();
                m_box = uvs.Count == 0 ? new BoundingBoxUV(0, 0, 0, 0)
                    : new BoundingBoxUV(uvs.Min(p => p.U), uvs.Min(p => p.V), uvs.Max(p => p.U), uvs.Max(p => p.V));
            }
            return m_box;
        }

        /// <summary>
        /// The area: by Green's theorem, the sum over the loops of the integral of F dv, where F(u, v) integrates
        /// |dS/du x dS/dv| in u; each edge is integrated with Gauss points along its own curve.
        /// </summary>
        public double Area => m_area ??= ComputeArea();

        private double ComputeArea()
        {
            double uRef = GetBoundingBox().Min.U;
            double F(double u, double v) => Curve.Integrate(s =>
            {
                var (su, sv) = m_surface.DerivativesAt(s, v);
                return su.Cross(sv).Length;
            }, uRef, u, 4);

            double total = 0;
            foreach (EdgeArray loop in EdgeLoops)
            {
                foreach (Edge edge in loop)
                {
                    Curve curve = edge.AsCurve();
                    double t0 = curve.GetEndParameter(0), t1 = curve.GetEndParameter(1);
                    double integral = Curve.Integrate(t =>
                    {
                        UV uv = Project(curve.PointAt(t));
                        var (su, sv) = m_surface.DerivativesAt(uv.U, uv.V);
                        XYZ c = curve.DerivativeAt(t);
                        // (du/dt, dv/dt) from c = su du/dt + sv dv/dt, by least squares.
                        double a = su.DotProduct(su), b = su.DotProduct(sv), d = sv.DotProduct(sv);
                        double det = a * d - b * b;
                        double dvdt = det == 0 ? 0 : (a * sv.DotProduct(c) - b * su.DotProduct(c)) / det;
                        return F(uv.U, uv.V) * dvdt;
                    }, t0, t1, curve is Line ? 1 : 16);
                    total += edge.IsFlippedOnFace(this) ? -integral : integral;
                }
            }
            return Math.Abs(total);
        }

        /// <summary>
        /// The parameters of a point of the face. On a periodic surface u (and v where v is periodic too) is taken in
        /// the period centred on the face, so that it runs continuously over the face.
        /// </summary>
        internal UV Project(XYZ p)
        {
            UV uv = m_surface.Project(p);
            if (!m_surface.IsPeriodicU)
            {
                return uv;
            }
            m_uCenter ??= AngleCenter();
            double u = uv.U;
            while (u < m_uCenter - Math.PI)
            {
                u += 2 * Math.PI;
            }
            while (u >= m_uCenter + Math.PI)
            {
                u -= 2 * Math.PI;
            }
            return new UV(u, V(uv.V));
        }

        /// <summary>v in the period centred on the mean direction of the v of the points along the face's loops.</summary>
        private double V(double v)
        {
            double period = m_surface.PeriodV;
            if (period == 0)
            {
                return v;
            }
            m_vCenter ??= MeanAngle(uv => 2 * Math.PI * uv.V / period) * period / (2 * Math.PI);
            return v - period * Math.Floor((v - m_vCenter.Value) / period + 0.5);
        }

        /// <summary>
        /// The mean direction of the angles of the points along the face's loops, or the opposite one where the loops
        /// run counter-clockwise about the face's normal only in the period centred there (for two opposite meridians
        /// of a sphere both halves have the same mean).
        /// </summary>
        private double AngleCenter()
        {
            double c = MeanAngle(uv => uv.U), sign = m_flipped ? -1 : 1;
            return sign * LoopArea(c) >= sign * LoopArea(c + Math.PI) ? c : c + Math.PI;
        }

        /// <summary>The mean direction of an angle taken at the points along the face's loops.</summary>
        private double MeanAngle(Func<UV, double> angle)
        {
            double sx = 0, sy = 0;
            foreach (Edge e in EdgeLoops.Cast<EdgeArray>().SelectMany(loop => loop.Cast<Edge>()))
            {
                foreach (double t in SampleParameters(e))
                {
                    double a = angle(m_surface.Project(e.Evaluate(t)));
                    sx += Math.Cos(a);
                    sy += Math.Sin(a);
                }
            }
            return Math.Atan2(sy, sx);
        }

        /// <summary>The signed area the loops enclose in (u, v), u taken in the period centred on c.</summary>
        private double LoopArea(double c)
        {
            double area = 0;
            foreach (EdgeArray loop in EdgeLoops)
            {
                var uvs = loop.Cast<Edge>().SelectMany(e => (e.IsFlippedOnFace(this) ? SampleParameters(e).Reverse() : SampleParameters(e))
                    .Select(t => m_surface.Project(e.Evaluate(t))).Select(uv => new UV(uv.U, V(uv.V)))).ToList();
                double U(UV uv) => uv.U - 2 * Math.PI * Math.Floor((uv.U - c + Math.PI) / (2 * Math.PI));
                for (int i = 0; i < uvs.Count; i++)
                {
                    UV a = uvs[i], b = uvs[(i + 1) % uvs.Count];
                    area += 0.5 * (U(a) * b.V - U(b) * a.V);
                }
            }
            return area;
        }

        private static IEnumerable<double> SampleParameters(Edge e)
        {
            int n = e.AsCurve() is Line ? 1 : 32;
            return Enumerable.Range(0, n + 1).Select(i => (double)i / n);
        }
    }

    public class PlanarFace : Face
    {
        internal PlanarFace(Plane plane, bool flipped) : base(plane, flipped)
        {
        }

        private Plane Plane => (Plane)GetSurface();

        public XYZ Origin => Plane.Origin;
        public XYZ XVector => Plane.XVec;
        public XYZ YVector => Plane.YVec;
    }

    public class CylindricalFace : Face
    {
        internal CylindricalFace(Surface surface, bool flipped) : base(surface, flipped)
        {
        }
    }

    public class ConicalFace : Face
    {
        internal ConicalFace(Surface surface, bool flipped) : base(surface, flipped)
        {
        }
    }

    public class RevolvedFace : Face
    {
        internal RevolvedFace(Surface surface, bool flipped) : base(surface, flipped)
        {
        }
    }

    public class RuledFace : Face
    {
        internal RuledFace(Surface surface, bool flipped) : base(surface, flipped)
        {
        }
    }

    /// <summary>A face on a spline (NURBS) surface.</summary>
    public class HermiteFace : Face
    {
        internal HermiteFace(Surface surface, bool flipped) : base(surface, flipped)
        {
        }
    }

    /// <summary>A curve bounding one or two faces. Its use in each face's loop may run against the curve (flipped).</summary>
    public class Edge : GeometryObject
    {
        private readonly Curve m_curve;
        private readonly List<(Face face, bool flipped)> m_uses = new List<(Face, bool)>();

        internal Edge(Curve curve)
        {
            m_curve = curve;
        }

        internal void AddUse(Face face, bool flipped) => m_uses.Add((face, flipped));

        internal IReadOnlyList<(Face face, bool flipped)> Uses => m_uses;

        public Curve AsCurve() => m_curve;

        /// <summary>The point at a parameter normalized to [0, 1] along the curve.</summary>
        public XYZ Evaluate(double param) => m_curve.Evaluate(param, true);

        /// <summary>The face parameters of the point at a normalized edge parameter.</summary>
        public UV EvaluateOnFace(double param, Face face)
        {
            CheckFace(face);
            return face.Project(Evaluate(param));
        }

        public bool IsFlippedOnFace(Face face) => m_uses[CheckFace(face)].flipped;

        private int CheckFace(Face face)
        {
            int index = m_uses.FindIndex(use => use.face == face);
            return index >= 0 ? index : throw new ArgumentException("The edge does not bound this face.");
        }
    }

    /// <summary>A reference to geometry of an element.</summary>
    public class Reference
    {
    }

    public class FaceArray : IEnumerable
    {
        private readonly List<Face> m_faces;

        internal FaceArray(IEnumerable<Face> faces)
        {
            m_faces = faces.ToList();
        }

        public int Size => m_faces.Count;

        public Face this[int index] => m_faces[index];

        public IEnumerator GetEnumerator() => m_faces.GetEnumerator();
    }

    public class EdgeArray : IEnumerable
    {
        private readonly List<Edge> m_edges;

        internal EdgeArray(IEnumerable<Edge> edges)
        {
            m_edges = edges.ToList();
        }

        public int Size => m_edges.Count;

        public Edge this[int index] => m_edges[index];

        public IEnumerator GetEnumerator() => m_edges.GetEnumerator();
    }

    public class EdgeArrayArray : IEnumerable
    {
        private readonly List<EdgeArray> m_loops;

        internal EdgeArrayArray(IEnumerable<EdgeArray> loops)
        {
            m_loops = loops.ToList();
        }

        public int Size => m_loops.Count;

        public EdgeArray this[int index] => m_loops[index];

        public IEnumerator GetEnumerator() => m_loops.GetEnumerator();
    }

    /// <summary>A triangle mesh.</summary>
    public class Mesh : GeometryObject
    {
        private readonly List<int> m_indices;

        /// <param name="vertices">The vertices.</param>
        /// <param name="triangleIndices">Three vertex indices per triangle, counter-clockwise about its outer side.</param>
        /// <param name="materialId">The material of the mesh.</param>
        public Mesh(IList<XYZ> vertices, IList<int> triangleIndices, ElementId materialId)
        {
            if (triangleIndices.Count % 3 != 0 || triangleIndices.Any(i => i < 0 || i >= vertices.Count))
            {
                throw new ArgumentException("A mesh needs three valid vertex indices per triangle.");
            }
            Vertices = vertices.ToList().AsReadOnly();
            m_indices = triangleIndices.ToList();
            MaterialElementId = materialId;
        }

        public int NumTriangles => m_indices.Count / 3;
        public IList<XYZ> Vertices { get; }
        public ElementId MaterialElementId { get; }

        public MeshTriangle get_Triangle(int index) =>
            index >= 0 && index < NumTriangles ? new MeshTriangle(this, index) : throw new ArgumentOutOfRangeException(nameof(index));

        internal int VertexIndex(int triangle, int corner) => m_indices[3 * triangle + corner];

        internal Mesh Transformed(Transform transform)
        {
            // A mirroring transform reverses each triangle's turn, so two corners are exchanged to keep the outer side.
            var indices = transform.Determinant >= 0 ? m_indices
                : Enumerable.Range(0, NumTriangles).SelectMany(t => new[] { m_indices[3 * t], m_indices[3 * t + 2], m_indices[3 * t + 1] }).ToList();
            return new Mesh(Vertices.Select(transform.OfPoint).ToList(), indices, MaterialElementId);
        }
    }

    public class MeshTriangle
    {
        private readonly Mesh m_mesh;
        private readonly int m_index;

        internal MeshTriangle(Mesh mesh, int index)
        {
            m_mesh = mesh;
            m_index = index;
        }

        public uint get_Index(int idx) => (uint)m_mesh.VertexIndex(m_index, CheckCorner(idx));

        public XYZ get_Vertex(int idx) => m_mesh.Vertices[m_mesh.VertexIndex(m_index, CheckCorner(idx))];

        private static int CheckCorner(int idx) => idx >= 0 && idx < 3 ? idx : throw new ArgumentOutOfRangeException(nameof(idx));
    }

    public static class SolidUtils
    {
        /// <summary>
        /// A copy of the solid moved by a conformal transform. Each face keeps pointing out of the solid; a mirroring
        /// transform also reverses the loops so that outer loops still run counter-clockwise about the normals.
        /// </summary>
        public static Solid CreateTransformed(Solid solid, Transform transform)
        {
            bool mirror = transform.Determinant < 0;
            var edges = solid.Edges.Cast<Edge>().ToDictionary(e => e, e => new Edge(e.AsCurve().Transformed(transform)));
            var faces = new List<Face>();
            foreach (Face face in solid.Faces)
            {
                Surface surface = face.GetSurface().Transformed(transform);
                // The new face's side is found by comparing its surface's normal with the moved face normal at a point.
                UV uv = SamplePoint(face);
                XYZ point = transform.OfPoint(face.Evaluate(uv));
                XYZ normal = transform.OfVector(face.ComputeNormal(uv));
                UV uvNew = surface.Project(point);
                var copy = Face.Create(surface, surface.NormalAt(uvNew.U, uvNew.V).DotProduct(normal) < 0);
                copy.MaterialElementId = face.MaterialElementId;
                var loops = new List<EdgeArray>();
                foreach (EdgeArray loop in face.EdgeLoops)
                {
                    var loopEdges = loop.Cast<Edge>().ToList();
                    if (mirror)
                    {
                        loopEdges.Reverse();
                    }
                    foreach (Edge e in loopEdges)
                    {
                        edges[e].AddUse(copy, e.IsFlippedOnFace(face) != mirror);
                    }
                    loops.Add(new EdgeArray(loopEdges.Select(e => edges[e])));
                }
                copy.EdgeLoops = new EdgeArrayArray(loops);
                faces.Add(copy);
            }
            return new Solid(faces, edges.Values);
        }

        /// <summary>The solid's pieces that share no edge, each as a solid (the solid itself when it is one piece).</summary>
        public static IList<Solid> SplitVolumes(Solid solid)
        {
            var faces = solid.Faces.Cast<Face>().ToList();
            var piece = new Dictionary<Face, int>();
            var pieces = new List<List<Face>>();
            foreach (Face start in faces)
            {
                if (piece.ContainsKey(start))
                {
                    continue;
                }
                var members = new List<Face>();
                var stack = new Stack<Face>();
                stack.Push(start);
                piece[start] = pieces.Count;
                while (stack.Count > 0)
                {
                    Face f = stack.Pop();
                    members.Add(f);
                    foreach (Edge e in f.EdgeLoops.Cast<EdgeArray>().SelectMany(l => l.Cast<Edge>()))
                    {
                        foreach (var (other, _) in e.Uses)
                        {
                            if (!piece.ContainsKey(other))
                            {
                                piece[other] = pieces.Count;
                                stack.Push(other);
                            }
                        }
                    }
                }
                pieces.Add(members);
            }
            if (pieces.Count <= 1)
            {
                return new List<Solid> { solid };
            }
            return pieces.Select(members => new Solid(members,
                solid.Edges.Cast<Edge>().Where(e => e.Uses.Any(u => members.Contains(u.face))))).ToList();
        }

        /// <summary>A parameter point on the face: the middle of its first edge.</summary>
        private static UV SamplePoint(Face face)
        {
            Edge first = face.EdgeLoops.Size > 0 && face.EdgeLoops[0].Size > 0 ? face.EdgeLoops[0][0] : null;
            return first != null ? first.EvaluateOnFace(0.5, face) : new UV(0, 0);
        }
    }
}
