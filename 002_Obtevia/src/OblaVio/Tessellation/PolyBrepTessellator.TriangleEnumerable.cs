using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Obtevia.CDT;

namespace OblaVio.Tessellation
{
	public partial class PolyBrepTessellator
	{
		private partial class TriangleEnumerable
		{
			/// <summary>
			/// Triangulates the polygon face in its plane with the constrained Delaunay
			/// triangulation, its loops being the constraints, and appends its triangles with
			/// the face normal. The corners are indices into points, where the face's vertices
			/// are added; edges on the face's loops are marked visible.
			/// </summary>
			private static void AppendTriangles(IwPolyFace face, List<IwVector3d> points,
				ConstrainedDelaunayTriangulation<int, byte> cdt, List<(Triangle2d<int>, IwVector3d)> triangles)
			{
				var normal = face.GetNormal();
				normal.MakeUnitOrthoVectors(null, out _, out var xAxis, out var yAxis);
				var origin = face.GetPoint();

				var vertices = new List<(IwVector2d point, int data)>();
				var edges = new List<(int startVertex, int endVertex, byte data)>();
				var indexOfVertex = new Dictionary<IwPolyVertex, int>();

				int IndexOf(IwPolyVertex vertex)
				{
					if (!indexOfVertex.TryGetValue(vertex, out var index))
					{
						index = points.Count;
						points.Add(vertex.Point);
						indexOfVertex.Add(vertex, index);
						var relative = vertex.Point - origin;
						vertices.Add((new IwVector2d(relative.Dot(xAxis), relative.Dot(yAxis)), index));
					}
					return index;
				}

				foreach (var loop in face.EnumerateLoops())
				{
					foreach (var edge in loop.EnumerateEdges())
						edges.Add((IndexOf(edge.StartVertex), IndexOf(edge.EndVertex), 0));
				}
				if (vertices.Count < 3)
					return;

				cdt.Reset();
				cdt.InsertVertices(vertices, edges);
				foreach (var triangle in cdt.GetInnerDataTriangles())
				{
					triangles.Add((new Triangle2d<int>(triangle.A, triangle.B, triangle.C,
						triangle.Ab.Constrained, triangle.Bc.Constrained, triangle.Ca.Constrained), normal));
				}
			}

			/// <summary>
			/// Fills the mesh with the triangles: their corners become the mesh's points, one per
			/// point and normal; the normals (those of the triangles) and the visible-edge flags run
			/// per corner, after those of faces already in the output. The flag list is a scratch buffer.
			/// </summary>
			private static void AddMeshOutput(TriangleMeshOutput output, List<IwVector3d> points,
				List<(Triangle2d<int>, IwVector3d)> triangles, List<bool> actualEdges)
			{
				actualEdges.Clear();
				var localIndex = new Dictionary<(int, IwVector3d), int>();
				System.Span<(int vertex, bool isVisible)> corners = stackalloc (int, bool)[3];
				foreach (var (triangle, normal) in triangles)
				{
					triangle.GetVerticesVisibility(corners, false);
					foreach (var (vertex, isVisible) in corners)
					{
						if (!localIndex.TryGetValue((vertex, normal), out var index))
						{
							index = output.Points.Count;
							output.Points.Add(points[vertex]);
							localIndex.Add((vertex, normal), index);
						}
						// Normals and actual edges run per corner, beside VertexIndices.
						output.VertexIndices.Add(index);
						output.Normals.Add(normal);
						actualEdges.Add(isVisible);
					}
				}

				// A material's faces share one output, so this face's edges follow the earlier ones.
				int offset = output.ActualEdges.Length;
				output.ActualEdges.Length = offset + actualEdges.Count;
				for (int i = 0; i < actualEdges.Count; i++)
					output.ActualEdges[offset + i] = actualEdges[i];
				output.TwoSidedTriangle.Length = output.TriangleCount;
				output.TwoSidedTriangle.SetAll(false);
			}
		}
	}
}
