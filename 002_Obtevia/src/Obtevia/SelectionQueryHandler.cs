/*
 * Collects the parts under a level-of-detail node tree that satisfy a selection query after
 * optional section-plane clipping. QueryParts walks the tree depth-first, using a pooled list as
 * its stack and pruning by bounds. It loads and tests meshes only for nodes that the query or the
 * planes cut. ChildrenInside pushes onto the same stack, and TryGetPart maps nodes to parts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Obtevia.MeshModel;

using static Obtevia.MeshModel.Sectioning;

namespace Obtevia
{
	public static class SelectionQueryHandler
	{
		public static async ValueTask QueryParts( LodNode inputNode, SelectionQuery query, SelectionQueryType queryType, SectionPlanes sectionPlanes, List<Part> parts )
		{
			if (inputNode == null)
			{
				return;
			}

			using var checkout = ObjectPool.CheckoutList<LodNode>(256, out var stack);

			stack.Clear();
			stack.Add(inputNode);

			while (stack.Count > 0)
			{
				var lastNodeIndex = stack.Count - 1;
				var node = stack[lastNodeIndex];
				stack.RemoveAt(lastNodeIndex);

				bool isClipped = false;

				if (sectionPlanes.Count > 0)
				{
					// The planes may drop the whole subtree, or mark it cut, which forces mesh
					// tests even when the bounds lie fully inside the query.
					var sectionResult = BoxSectioning(node.MeshData.Bounds, sectionPlanes).Item1;
					if (sectionResult == ESectionResult.eDiscard)
					{
						continue;
					}
					else if (sectionResult == ESectionResult.eCut)
					{
						isClipped = true;
					}
				}

				var boundsResult = query.ClassifyBounds(node.MeshData.Bounds);
				// Fully inside and uncut means every part beneath is added without loading meshes.
				if (boundsResult == BoundsClassification.BoundsInside && !isClipped)
				{
					ChildrenInside(node, parts, stack);
				}
				else if (boundsResult != BoundsClassification.BoundsOutside)
				{
					if (TryGetPart(node, out var part))
					{
						var mesh = await node.MeshData.GetMesh();

						if (isClipped)
						{
							// The mesh is clipped first so that only the geometry kept by the
							// planes is tested.
							mesh = MaterialMesh.Section(mesh, sectionPlanes);
						}

						// A null or empty mesh, for example one cut away entirely, adds nothing.
						if (mesh != null && mesh.TriangleCount > 0 )
						{
							var ok = queryType == SelectionQueryType.StrictlyInside
								? mesh.IsInsideSelectionQuery(query)
								: !mesh.IsOutsideSelectionQuery(query);

							if (ok)
							{
								parts.Add(part);
							}
						}
					}
					else
					{
						foreach (var child in node.Children)
						{
							// Children are popped in reverse of the order they are pushed.
							stack.Add(child);
						}
					}
				}
			}
		}

		internal static bool TryGetPart(LodNode node, out Part part)
		{
			// A node with more than one child never maps to a single part, so its children are
			// searched instead; the out value is a placeholder.
			if (node.ChildCount > 1)
			{
				part = new Part(null, QGuid.Empty);
				return false;
			}

			switch (node)
			{
				case ModelGeometryReferenceLodNode n:
					part = n.ModelPartReference;
					return true;

				case ModelGeometryReferenceThumbnailLodNode n:
					part = n.ModelGeometryReferenceLodNode.ModelPartReference;
					return true;

				default:
					part = new Part(null, QGuid.Empty);
					return false;
			}
		}

		internal static void ChildrenInside( LodNode inputNode, List<Part> parts, List<LodNode> stack )
		{
			// Only entries above rootLength are popped, so the caller's pending nodes stay on the
			// shared stack.
			var rootLength = stack.Count;
			stack.Add(inputNode);

			while (stack.Count > rootLength)
			{
				var lastNodeIndex = stack.Count - 1;
				var node = stack[lastNodeIndex];
				stack.RemoveAt(lastNodeIndex);

				if (TryGetPart(node, out var part))
				{
					parts.Add(part);
				}
				else
				{
					foreach (var child in node.Children)
					{
						stack.Add(child);
					}
				}
			}
		}
	}
}
