/*
 * Builds a polygonal brep from a list of indexed triangle meshes, tags its poly-edges with named
 * integer attributes, and maps a tagged edge back to the mesh and corner it came from.
 * CreateFromTriangleMeshOutput fills polyEdgeToMeshEdgeMap while it tags edges. GetMeshEdgeIndex
 * reads the same attribute name and looks its value up in that map, so both calls must get the
 * same name and map. HasDrawEdgeAttribute tests for the second, flag-style attribute.
 */
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Obtevia;
using Obtevia.Utils;

namespace OblaVio.Tessellation
{
	public static class MeshOutputExtensions
	{
		public static void TracePolyMesh(IwPolyBrep polyMesh)
		{
			foreach (IwPolyFace polyFace in polyMesh.EnumerateFaces())
			{
				QLog.LogInformation()?.Message($"Tracing polyface. It has {polyFace.GetNumberOfPolyEdges()} polyedges");
				foreach (IwPolyEdge polyEdge in polyFace.EnumerateEdges())
				{
					QLog.LogInformation()?.Message($"Tracing polyedge. Its polyface is {polyEdge.PolyFace}");
				}
			}
		}

		/// <summary>
		/// Attaches a new tagged int attribute on each call, and nothing here removes an earlier
		/// one with the same name.
		/// </summary>
		public static void PutEdgeAttribute(IwPolyEdge polyEdge, string name, int value)
		{
			var attribute = new IwTaggedIntAttribute(value, name);
			polyEdge.AddAttribute(attribute);
		}

		/// <summary>
		/// Only the presence of an attribute under name counts; its stored value is not read.
		/// </summary>
		public static bool HasDrawEdgeAttribute(IwPolyEdge polyEdge, string name)
		{
			return IwTaggedAttribute.FindAttributes<IwTaggedIntAttribute>(polyEdge, name).Any();
		}

		public struct MeshEdgeIndex
		{
			public readonly int MeshIndex;
			public readonly int EdgeIndex;

			public MeshEdgeIndex(int meshIndex, int edgeIndex)
			{
				MeshIndex = meshIndex;
				EdgeIndex = edgeIndex;
			}
		}

		public static MeshEdgeIndex? GetMeshEdgeIndex(IwPolyEdge polyEdge, string name,
			in Dictionary<int, MeshEdgeIndex> polyEdgeToMeshEdgeMap)
		{
			// Only the first attribute under name is used. The result is null when the edge was
			// never tagged or when its value is not a key in the map.
			var polyEdgeIndexAttribute = IwTaggedAttribute.FindAttributes<IwTaggedIntAttribute>(polyEdge, name).FirstOrDefault();
			if (polyEdgeIndexAttribute == null)
				return null;

			if (!polyEdgeToMeshEdgeMap.TryGetValue(polyEdgeIndexAttribute.Data, out var meshEdgeIndex))
				return null;

			return meshEdgeIndex;
		}

		public static IwPolyBrep CreateFromTriangleMeshOutput(List<TriangleMeshOutput> meshOutput,
			double tolerance, bool bSew,
			string edgeAttributeName, string drawEdgeAttributeName,
			out Dictionary<int, MeshEdgeIndex> polyEdgeToMeshEdgeMap)
		{
			var polyBrep = new IwPolyBrep(tolerance);
			var polyShell = polyBrep.CreateEmptyShell();
			polyEdgeToMeshEdgeMap = new Dictionary<int, MeshEdgeIndex>();

			for (var meshIndex = 0; meshIndex < meshOutput.Count; meshIndex++)
			{
				var mesh = meshOutput[meshIndex];
				// Empty meshes are skipped, yet meshIndex still advances, so
				// MeshEdgeIndex.MeshIndex stays the position in meshOutput.
				if (!mesh.Points.Any())
					continue;

				var polyVertices = new IwPolyVertex[mesh.Points.Count];
				for (var i = 0; i < mesh.Points.Count; i++)
				{
					polyBrep.MakeStandalonePolyVertex(mesh.Points[i], tolerance, out var polyVertex);
					polyVertices[i] = polyVertex;
				}

				// VertexIndices is read three at a time, one triangle per step; i0, i1 and i2 are
				// flat positions in that list, not point indices.
				for (var i = 0; i < mesh.VertexIndices.Count;)
				{
					var i0 = i++;
					var i1 = i++;
					var i2 = i++;
					var pi0 = mesh.VertexIndices[i0];
					var pi1 = mesh.VertexIndices[i1];
					var pi2 = mesh.VertexIndices[i2];
					var pv0 = polyVertices[pi0];
					var pv1 = polyVertices[pi1];
					var pv2 = polyVertices[pi2];

					polyBrep.CreatePoly(polyShell, new[] { pv0.Point, pv1.Point, pv2.Point }.ToList(), new[] { pv0, pv1, pv2 }.ToList(), out var _);

					// After the triangle is created, the edge between each corner pair is looked
					// up: pe2 joins corners 0-1, pe0 joins 1-2 and pe1 joins 2-0. Each is paired
					// below with the flat index of its starting corner.
					pv0.FindPolyEdgeOrFaceBetween(pv1, out var pe2, out var _);
					pv1.FindPolyEdgeOrFaceBetween(pv2, out var pe0, out var _);
					pv2.FindPolyEdgeOrFaceBetween(pv0, out var pe1, out var _);

					if (!string.IsNullOrEmpty(drawEdgeAttributeName))
					{
						foreach (var (polyEdge, triangleLocalIndex) in new[] { (pe2, i0), (pe0, i1), (pe1, i2) })
						{
							// Keys are handed out as 0, 1, 2 and so on in creation order. For
							// example, with two triangles in mesh 0, key 4 maps to (0, 4), the
							// second triangle's edge from its middle corner.
							var polyEdgeIndex = polyEdgeToMeshEdgeMap.Count;
							polyEdgeToMeshEdgeMap.Add(polyEdgeIndex, new MeshEdgeIndex(meshIndex, triangleLocalIndex));
							PutEdgeAttribute(polyEdge, edgeAttributeName, polyEdgeIndex);
							// ActualEdges is indexed like VertexIndices and flags the edge that
							// starts at that corner.
							if (mesh.ActualEdges[triangleLocalIndex])
								PutEdgeAttribute(polyEdge, drawEdgeAttributeName, 1);
						}
					}
				}
			}

			// Sewing, when requested, runs once after all meshes are added, with twice the build
			// tolerance.
			if (bSew)
				polyBrep.Sew(2 * tolerance, true, false, false, out var _, out var _, false, false, 0d, true);

			return polyBrep;
		}
	}
}
