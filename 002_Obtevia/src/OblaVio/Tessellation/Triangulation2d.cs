using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using Obtevia.CDT;
using Obtevia.Utils;
using static Teltazo.SolidsSharp.Core.IwMath;

namespace OblaVio.Tessellation
{
    public partial class Triangulation2d : IDisposable
    {
        private List<Triangle2d<Vertex2d>> _faces = new List<Triangle2d<Vertex2d>>();
        private HashSet<Vertex2d> _vertices = new HashSet<Vertex2d>();

        /// <summary>
        /// Workspace memory to contain vertex information.
        /// The structs are referencing vertices in this list instead of containing them to make the struct
        /// copy-able, allowing live data structures like HashSets to properly function with IEquatable.
        /// </summary>
        private StructBuffer<Vertex2dData> _verticesWorkspace;
        private StructBufferPool<Vertex2dData>.Checkout? _verticesWorkspaceCheckout;

        private struct Vertex2dData
        {
            public IwVector2d Point;            // (u, v), v possibly scaled

            // (x, y, z)
            // Can be null for vertices that were not taken from an edge.
            public IwVector3d? Point3d;            

            public Vertex2dData(IwVector2d point, IwVector3d? point3d)
            {
                Point = point;
                Point3d = point3d;
            }
        }

        private struct Vertex2d : IEquatable<Vertex2d>
        {
            public int Index;            

            public Vertex2d(int index)
            {
                Index = index;
            }

            public bool IsNull => Index < 0;
            public static Vertex2d Null => new Vertex2d(-1);

            public bool Equals(Vertex2d other)
            {
                return Index == other.Index;
            }

            public override int GetHashCode()
            {
                return Index.GetHashCode();
            }
        }

        private IwFace _face;

        public int VertexCount => _vertices.Count;
        public int TrianglesCount => _faces.Count;

        private static bool IsSeamEdgeuse(IwEdgeuse edgeuse)
        {
            int edgeaseseCount = 0;
            foreach (var otherEdgeAssociatedEdgeuse in edgeuse.Edge.EnumerateEdgeuses())
            {
                if (otherEdgeAssociatedEdgeuse.Faceuse == edgeuse.Faceuse)
                    edgeaseseCount++;
            }

            // An edge is treated as a seam when it is used twice by the same faceuse, as when a
            // closed surface meets itself along one edge.
            return edgeaseseCount == 2;
        }

        /// <summary>
        /// Calculates the signed area of the UV polygon given by a closed loop defined by the provided edges.
        /// </summary>
        private double CalculateUVPolygonSignedArea(List<(Vertex2d a, Vertex2d b, bool isBoundary)> edges)
        {
            double a = 0.0;
            foreach ((Vertex2d vA, Vertex2d vB, _) in edges)
            {
                ref Vertex2dData pA = ref _verticesWorkspace[vA.Index];
                ref Vertex2dData pB = ref _verticesWorkspace[vB.Index];
                // Shoelace sum over directed edges: each edge adds (yA + yB)(xA - xB), twice the
                // trapezoid area under it. For the unit square (0,0)->(1,0)->(1,1)->(0,1)->(0,0)
                // the terms are 0, 0, 2, 0, so the result is 1.
                a += (pA.Point.y + pB.Point.y) * (pA.Point.x - pB.Point.x);
            }

            // The sign depends on the traversal direction, so callers can use it to tell which way
            // a loop turns; the edges must form a closed loop or the value is not an area.
            return 0.5 * a;
        }

        private int EstimateWorkspaceCapacity(IwFace face, Dictionary<IwEdge, List<double>> edgeToSplits, Grid<Vertex2d> grid)
        {
            // A null grid contributes no interior vertices.
            int estimatedVerticesCount = grid?.NumberOfVertices ?? 0;
            var edges = face.EnumerateEdges();
            foreach (var edge in edges)
            {
                // Each edge contributes its split points plus its two end vertices. Shared end
                // vertices are counted once per edge, so this overestimates rather than falls
                // short. The lookup throws if an edge has no entry in edgeToSplits, even an empty
                // one.
                estimatedVerticesCount += edgeToSplits[edge].Count + 2;     // Add number of split points and 2 vertices
            }
            
            // Calculate estimated size of structs after triangulation.
            return estimatedVerticesCount * 3 / 2;
        }

        private void AddTriangle(Vertex2d a, Vertex2d b, Vertex2d c, bool abIsBoundaryEdge, bool bcIsBoundaryEdge, bool caIsBoundaryEdge)
        {
            // The set ignores duplicates, so a vertex shared by several triangles is counted once
            // in VertexCount.
            _vertices.Add(a);
            _vertices.Add(b);
            _vertices.Add(c);
            _faces.Add(new Triangle2d<Vertex2d>(a, b, c, abIsBoundaryEdge, bcIsBoundaryEdge, caIsBoundaryEdge));
        }

        /// <summary>
        /// Only the triangle and vertex lists are cleared; the workspace buffer and its checkout
        /// are kept until Dispose.
        /// </summary>
        public void Clear()
        {
            _faces.Clear();
            _vertices.Clear();
        }

        public void Scale(IwVector2d scale)
        {
            // Each distinct vertex is visited once, so a shared vertex is scaled exactly once.
            foreach (var vert in _vertices)
            {
                ref Vertex2dData vertexData = ref _verticesWorkspace[vert.Index];
                vertexData.Point = new IwVector2d(vertexData.Point.x * scale.x, vertexData.Point.y * scale.y);
            }
        }

        public void Draw()
        {
            Span<(Vertex2d, bool)> vertices = stackalloc (Vertex2d, bool)[3];
            double shrinkFactor = 0.95;

            foreach (var face in _faces)
            {
                IwVector2d center = new IwVector2d(0.0, 0.0);
                
                face.GetVerticesVisibility(vertices, false);
                foreach ((Vertex2d v, _) in vertices)
                    center += _verticesWorkspace[v.Index].Point;

                center /= 3.0;

                foreach ((Vertex2d vA, Vertex2d vB, bool isVisibleEdge) in face.EnumerateEdgesVisibility())
                {
                    // Pulling each edge toward the triangle's centroid by the shrink factor keeps
                    // neighbouring triangles' edges from drawing on top of each other.
                    IwVector2d a = center + ( _verticesWorkspace[vA.Index].Point - center ) * shrinkFactor;
                    IwVector2d b = center + (_verticesWorkspace[vB.Index].Point - center) * shrinkFactor;
                    if (isVisibleEdge)
                        Gfx.Black();
                    else
                        Gfx.Red();
                    Gfx.DrawLine(a, b);
                }
            }
        }

        public void Dispose()
        {
            _verticesWorkspaceCheckout?.Dispose();
        }
    }
}
