using Obtevia.SystemNumericsExtensions;
using System;
using System.Collections.Generic;
using System.Numerics;

namespace Obtevia.MeshModel
{
	public static partial class RealNumTriangleOcclusion2
	{
		/// <summary>
		/// Marks as occluded the triangles that other triangles cover face to face: for each test
		/// direction (the three axes and the given extra directions), the triangles facing along
		/// it are compared with those facing against it that lie in the same plane, within
		/// searchDistance along the direction. A triangle whose projection is covered completely
		/// by such opposite triangles, up to slivers no wider than searchAngle (both in mesh
		/// units), is flagged; this is what happens to the faces where two solids touch.
		/// </summary>
		public static void AddOccludedFlags(Dictionary<Material, List<RealNumVertexMaterialTriangle>> trianglesPerMaterial, in Vector3Bounds bounds,
			float searchDistance, float searchAngle, Vector3[] occlusionRotations)
		{
			if (bounds.IsEmpty) return;

			List<Vector3> directions = new() { Vector3.UnitX, Vector3.UnitY, Vector3.UnitZ };
			if (occlusionRotations != null)
			{
				foreach (Vector3 rotation in occlusionRotations)
				{
					if (rotation.LengthSquared() == 0) continue;
					Vector3 direction = Vector3.Normalize(rotation);
					// Opposite and repeated directions test the same pairs.
					if (directions.TrueForAll(d => Math.Abs(Vector3.Dot(d, direction)) < DotProductCutoff)) directions.Add(direction);
				}
			}

			List<(Material Material, int Index)> references = new();
			List<CoordinateTriangle> coordinates = new();
			List<Vector3> normals = new();
			foreach (var kv in trianglesPerMaterial)
			{
				for (int i = 0; i < kv.Value.Count; i++)
				{
					RealNumVertexMaterialTriangle triangle = kv.Value[i];
					Vector3 cross = Vector3.Cross(triangle.P2 - triangle.P1, triangle.P3 - triangle.P1);
					if (cross.LengthSquared() == 0) continue;
					references.Add((kv.Key, i));
					coordinates.Add(new CoordinateTriangle(in triangle));
					normals.Add(Vector3.Normalize(cross));
				}
			}

			Span<Vector3Double> corners = stackalloc Vector3Double[8];
			for (int c = 0; c < 8; c++)
			{
				corners[c] = new Vector3Double((c & 1) == 0 ? bounds.MinX : bounds.MaxX, (c & 2) == 0 ? bounds.MinY : bounds.MaxY, (c & 4) == 0 ? bounds.MinZ : bounds.MaxZ);
			}

			HashSet<int> occluded = new();
			// Subtract gives at most 12 pieces.
			TriangleClipping.Triangle2D[] buffer = new TriangleClipping.Triangle2D[16];
			foreach (Vector3 direction in directions)
			{
				Vector3 helper = Math.Abs(direction.X) < 0.9f ? Vector3.UnitX : Vector3.UnitY;
				Vector3 axis1 = Vector3.Normalize(Vector3.Cross(direction, helper));
				Vector3 axis2 = Vector3.Cross(direction, axis1);
				Discretizer.Discretization2 discretizer = ComputeDiscretization(corners, axis1, axis2);
				double margin = searchAngle * discretizer.Inverse;
				double marginSqrd = margin * margin;

				List<DiscreteTriangleWithReference> front = new();
				List<DiscreteTriangleWithReference> back = new();
				for (int i = 0; i < coordinates.Count; i++)
				{
					float dot = Vector3.Dot(normals[i], direction);
					if (dot > DotProductCutoff) front.Add(new DiscreteTriangleWithReference(references[i].Material, i, new DiscreteTriangle(coordinates[i], direction, axis1, axis2, in discretizer)));
					else if (dot < -DotProductCutoff) back.Add(new DiscreteTriangleWithReference(references[i].Material, i, new DiscreteTriangle(coordinates[i], direction, axis1, axis2, in discretizer)));
				}
				if (front.Count == 0 || back.Count == 0) continue;

				MarkCovered(front, back, searchDistance, marginSqrd, occluded, buffer);
				MarkCovered(back, front, searchDistance, marginSqrd, occluded, buffer);
			}

			foreach (int i in occluded)
			{
				(Material material, int index) = references[i];
				List<RealNumVertexMaterialTriangle> list = trianglesPerMaterial[material];
				RealNumVertexMaterialTriangle t = list[index];
				list[index] = RealNumVertexMaterialTriangle.Create(in t.Material, in t.P1, in t.P2, in t.P3, in t.N1YawPitch, in t.N2YawPitch, in t.N3YawPitch, t.Flags | TriangleFlags.Occluded);
			}
		}

		readonly partial struct DiscreteTriangle
		{
			/// <summary>
			/// The same heights with another projection (e.g. the triangle's counter-clockwise
			/// order).
			/// </summary>
			public DiscreteTriangle(in DiscreteTriangle heights, in TriangleClipping.Triangle2D triangle2D)
			{
				Triangle2D = triangle2D;
				MinHeight = heights.MinHeight;
				MaxHeight = heights.MaxHeight;
			}
		}

		/// <summary>
		/// Flags each candidate whose projection the occluders (sorted by height, compared within
		/// the depth tolerance) cover completely.
		/// </summary>
		private static void MarkCovered(List<DiscreteTriangleWithReference> candidates, List<DiscreteTriangleWithReference> occluders, float depthTolerance,
			double marginSqrd, HashSet<int> occluded, TriangleClipping.Triangle2D[] buffer)
		{
			occluders.Sort((a, b) => a.Discrete.MinHeight.CompareTo(b.Discrete.MinHeight));
			float[] minHeights = new float[occluders.Count];
			float maxRange = 0;
			for (int i = 0; i < occluders.Count; i++)
			{
				minHeights[i] = occluders[i].Discrete.MinHeight;
				maxRange = Math.Max(maxRange, occluders[i].Discrete.MaxHeight - occluders[i].Discrete.MinHeight);
			}

			LinkedList<TriangleClipping.Triangle2D> remainder = new();
			LinkedList<TriangleClipping.Triangle2D> next = new();
			foreach (DiscreteTriangleWithReference candidate in candidates)
			{
				if (occluded.Contains(candidate.Index)) continue;
				TriangleClipping.Triangle2D own = candidate.Discrete.Triangle2D.CounterClockwise();
				if (!own.Valid) continue;

				remainder.Clear();
				remainder.AddLast(own);

				// Occluders are in the candidate's plane when their height range meets the
				// candidate's, widened by the tolerance.
				float low = candidate.Discrete.MinHeight - depthTolerance;
				float high = candidate.Discrete.MaxHeight + depthTolerance;
				// Occluders starting below the window by less than the largest height range can
				// still reach into it.
				int start = Array.BinarySearch(minHeights, low - maxRange);
				if (start < 0) start = ~start;

				for (int o = start; o < occluders.Count && remainder.Count > 0; o++)
				{
					DiscreteTriangle occluder = occluders[o].Discrete;
					if (occluder.MinHeight > high) break;
					if (occluder.MaxHeight < low) continue;
					DiscreteTriangle ccwOccluder = new(occluder, occluder.Triangle2D.CounterClockwise());

					next.Clear();
					foreach (TriangleClipping.Triangle2D piece in remainder)
					{
						if (piece.BoundsDisjoint(ccwOccluder.Triangle2D))
						{
							next.AddLast(piece);
							continue;
						}
						SubtractOccluder(piece, buffer, next, marginSqrd, ccwOccluder);
					}
					(remainder, next) = (next, remainder);
				}

				if (remainder.Count == 0) occluded.Add(candidate.Index);
			}
		}
	}
}
