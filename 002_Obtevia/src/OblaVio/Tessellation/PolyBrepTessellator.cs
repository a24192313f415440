/*
 * Turns a polygonal brep into render-ready output: Edges flattens all edges into a line list over
 * the brep's vertices, and TrianglesPerMaterial triangulates faces and groups the triangles by
 * material id. Triangulation is deferred because TriangleEnumerable does its work inside an
 * iterator, so it reruns on each enumeration and nothing happens until the first item is
 * requested. SetFaceIndex limits triangulation to one face, but only for enumerables obtained
 * after the call, because the face index is copied into TriangleEnumerable when that object is
 * created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Obtevia;
using Obtevia.Utils;
using Obtevia.CDT;
using OblaVio.BrepVariants;
using OblaVio.QColor;

namespace OblaVio.Tessellation
{
	public partial class PolyBrepTessellator
	{
		private readonly IwPolyBrep _polyBrep;
		private int? _faceIndex;

		public PolyBrepTessellator(IwPolyBrep polyBrep)
		{
			_polyBrep = polyBrep;
		}

		public void SetFaceIndex(int faceIndex)
		{
			_faceIndex = faceIndex;
		}

		public IEnumerable<(TriangleMeshOutput Mesh, int? Id, int FaceIndex)> TrianglesPerMaterial(bool bPerFace)
		{
			return new TriangleEnumerable(_polyBrep, bPerFace, _faceIndex);
		}

		public EdgeMeshOutput Edges()
		{
			// Vertices get indices in enumeration order, and each edge then adds its start and end
			// index. For example, an edge from the third to the fifth vertex adds 2 and 4.
			var points = new List<IwVector3d>(_polyBrep.VerticesCount());
			var vertexToIndexMap = new Dictionary<IwPolyVertex, int>();
			var vertexIndex = 0;

			foreach (var vertex in _polyBrep.EnumerateVertices())
			{
				points.Add(vertex.Point);
				vertexToIndexMap[vertex] = vertexIndex++;
			}

			var vertexIndices = new List<int>(_polyBrep.EdgesCount() * 2);
			foreach (var edge in _polyBrep.EnumerateEdges())
			{
				vertexIndices.Add(vertexToIndexMap[edge.StartVertex]);
				vertexIndices.Add(vertexToIndexMap[edge.EndVertex]);
			}

			return new EdgeMeshOutput(vertexIndices, points);
		}

		private partial class TriangleEnumerable : IEnumerable<(TriangleMeshOutput Mesh, int? Id, int FaceIndex)>
		{
			private readonly bool _bPerFace;
			private readonly IwPolyBrep _polyBrep;
			private readonly int? _faceIndex;

			public TriangleEnumerable(IwPolyBrep polyBrep, bool bPerFace, int? faceIndex)
			{
				_polyBrep = polyBrep;
				_bPerFace = bPerFace;
				_faceIndex = faceIndex;
			}

			public IEnumerator<(TriangleMeshOutput Mesh, int? Id, int FaceIndex)> GetEnumerator()
			{
				// Triangles are grouped per (material, face) key and kept sorted by material, then
				// by face index. All groups share one points list and one triangulator, which are
				// passed to AppendTriangles.
				var trianglesPerMaterial = new SortedDictionary<Key, List<(Triangle2d<int>, IwVector3d)>>(new SortByKeyComparer());
				var points = new List<IwVector3d>();

				using var cdt = new ConstrainedDelaunayTriangulation<int, byte>();

				void TriangulateFace(IwPolyFace face, int faceIndex)
				{
					var materialId = ColorExtensions.GetColorIndexWithParent(face);
					var key = new Key(materialId, faceIndex);
					if (!trianglesPerMaterial.TryGetValue(key, out var trianglesDict))
					{
						trianglesDict = new List<(Triangle2d<int>, IwVector3d)>();
						trianglesPerMaterial[key] = trianglesDict;
					}

					AppendTriangles(face, points, cdt, trianglesDict);
				}

				// With a face index set, only that face is triangulated, and an out-of-range index
				// yields no output at all.
				if (_faceIndex != null)
				{
					var faces = _polyBrep.EnumerateFaces().ToList();
					if (_faceIndex >= 0 && _faceIndex < faces.Count)
						TriangulateFace(faces[_faceIndex.Value], _faceIndex.Value);
				}
				else
				{
					var i = 0;
					foreach (var face in _polyBrep.EnumerateFaces())
						TriangulateFace(face, i++);
				}

				// actualEdges is a pooled list, returned when enumeration ends, and every
				// AddMeshOutput call shares it.
				using var booleanCheckout = QPool.List<bool>().Checkout();
				var actualEdges = booleanCheckout.Object;

				if (trianglesPerMaterial.Any())
				{
					List<(TriangleMeshOutput Mesh, int? Id, int FaceIndex)> outputList;
					// Per-face mode builds every mesh, one per (material, face) key, before
					// yielding the first.
					if (_bPerFace)
					{
						outputList = trianglesPerMaterial
							.OrderBy(x => x.Key, new SortByKeyComparer())
							.Select(x =>
							{
								var output = new TriangleMeshOutput();
								AddMeshOutput(output, points, x.Value, actualEdges);
								return (output, (int?) x.Key.MaterialId, x.Key.PolyFaceIndex);
							}).ToList();
					}
					else
					{
						// OrderBy is a stable sort and this comparer looks only at the material,
						// so faces of one material stay in face order and can be merged below.
						// Example: keys (1,0), (1,3) and (2,1) yield a material-1 mesh from faces
						// 0 and 3, reported with face 0, and then a material-2 mesh reported with
						// face 1.
						var sortedKeyTriangles = trianglesPerMaterial.OrderBy(x => x.Key, new SortByMaterialComparer()).ToList();
						var output = new TriangleMeshOutput();
						int? materialId = null;
						var faceIndex = -1;
						foreach (var keyTriangles in sortedKeyTriangles)
						{
							var key = keyTriangles.Key;
							var triangles = keyTriangles.Value;
							if (materialId != key.MaterialId)
							{
								// materialId starts null and keys hold plain ints, so the first
								// key always opens a group without yielding the empty starting
								// output.
								if (materialId != null)
									yield return (output, materialId, faceIndex);

								output = new TriangleMeshOutput();
								materialId = key.MaterialId;
								faceIndex = key.PolyFaceIndex;
							}

							AddMeshOutput(output, points, triangles, actualEdges);
						}

						// The last group is never closed inside the loop, so it is emitted here;
						// the map is non-empty, so at least one group exists.
						yield return (output, materialId, faceIndex);
						yield break;
					}

					foreach (var output in outputList)
						yield return output;
				}
			}

			System.Collections.IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			/// <summary>
			/// Identifies one group; ordering comes only from the comparers below.
			/// </summary>
			private struct Key
			{
				public int MaterialId;
				public int PolyFaceIndex;

				public Key(int materialId, int polyFaceIndex)
				{
					MaterialId = materialId;
					PolyFaceIndex = polyFaceIndex;
				}
			}

			private class SortByMaterialComparer : IComparer<Key>
			{
				public int Compare(Key x, Key y)
				{
					return x.MaterialId.CompareTo(y.MaterialId);
				}
			}

			private class SortByKeyComparer : IComparer<Key>
			{
				public int Compare(Key x, Key y)
				{
					return (x.MaterialId, x.PolyFaceIndex).CompareTo((y.MaterialId, y.PolyFaceIndex));
				}
			}
		}
	}
}
