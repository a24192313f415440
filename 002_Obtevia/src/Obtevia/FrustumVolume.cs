/*
 * Represents a four-sided selection volume made of an apex point, four unit edge directions
 * leaving it, and four face normals. Create normalizes the directions before building the volume.
 * InverseTransformed carries the apex, directions, normals and degeneracy flag into another space
 * through the private constructor, which does not renormalize them. The explicit SelectionQuery
 * members forward to the public ones.
 */
using System;
using Obtevia.SystemNumericsExtensions;
using Obtevia.Utils;

namespace Obtevia
{
	public partial class FrustumVolume : SelectionQuery, ConvexVolume
	{
		public readonly Vector3Double TopPoint;
		public readonly Vector3Double[] Directions;
		public readonly Vector3Double[] Normals;
		/// <summary>
		/// Set only by the constructor; InverseTransformed copies it unchanged.
		/// </summary>
		public readonly bool IsDegenerated;

		private FrustumVolume( in Vector3Double top, in Vector3Double dir0, in Vector3Double dir1, in Vector3Double dir2, in Vector3Double dir3, in Vector3Double normal0, in Vector3Double normal1, in Vector3Double normal2, in Vector3Double normal3, bool isDegenerated )
		{
			TopPoint = top;
			Directions = new Vector3Double[] { dir0, dir1, dir2, dir3 };
			Normals = new Vector3Double[] { normal0, normal1, normal2, normal3 };
			IsDegenerated = isDegenerated;
		}

		public static FrustumVolume Create( in Vector3Double top, Vector3Double dir0, Vector3Double dir1, Vector3Double dir2, Vector3Double dir3 )
		{
			dir0 = Vector3Double.Normalize(dir0);
			dir1 = Vector3Double.Normalize(dir1);
			dir2 = Vector3Double.Normalize(dir2);
			dir3 = Vector3Double.Normalize(dir3);

			return CreateFromNormalizedDirs(top, dir0, dir1, dir2, dir3);
		}

		public bool IsTriangleInside( in Vector3Double v1, in Vector3Double v2, in Vector3Double v3 )
		{
			// Short-circuits, so the later vertices are not tested once one lies outside.
			return isPointInside(v1) && isPointInside(v2) && isPointInside(v3);
		}

		public SelectionQuery InverseTransformed( in Transformation transform )
		{
			// The apex goes through TransformPosition of the inverse, while directions and normals
			// go through TransformUnit.
			var tr = transform.Inverse();
			var top = tr.TransformPosition(TopPoint);
			var dir0 = tr.TransformUnit(Directions[0]);
			var dir1 = tr.TransformUnit(Directions[1]);
			var dir2 = tr.TransformUnit(Directions[2]);
			var dir3 = tr.TransformUnit(Directions[3]);
			var normal0 = tr.TransformUnit(Normals[0]);
			var normal1 = tr.TransformUnit(Normals[1]);
			var normal2 = tr.TransformUnit(Normals[2]);
			var normal3 = tr.TransformUnit(Normals[3]);
			
			return new FrustumVolume(in top, in dir0, in dir1, in dir2, in dir3, in normal0, in normal1, in normal2, in normal3, this.IsDegenerated);
		}

		/// <summary>
		/// An empty span yields true, and the loop returns false at the first point outside.
		/// </summary>
		private bool isAllPointsInside( Span<Vector3Double> points )
		{
			foreach (ref readonly var p in points)
			{
				if (!isPointInside(p))
				{
					return false;
				}
			}
			return true;
		}

		public Span<Vector3Double> GetFaceNormals( Span<Vector3Double> buffer )
		{
			// The span wraps the stored array itself, so buffer is not written and callers see
			// this volume's own normals.
			return Normals;
		}

		public Span<Vector3Double> GetEdgeDirections( Span<Vector3Double> buffer )
		{
			return Directions;
		}

		public Span<Vector3Double> GetHullPoints( Span<Vector3Double> buffer )
		{
			// No hull points are given; the extent is described by the four rays from GetHullRays.
			return Span<Vector3Double>.Empty;
		}

		public Span<Vector3Ray> GetHullRays( Span<Vector3Ray> buffer )
		{
			// Each ray starts at the apex and follows one edge direction, in the same order as
			// Directions.
			var rays = SpanUtils.MakeSpanOfLength(buffer, 4);
			rays[0] = new Vector3Ray(TopPoint, Directions[0]);
			rays[1] = new Vector3Ray(TopPoint, Directions[1]);
			rays[2] = new Vector3Ray(TopPoint, Directions[2]);
			rays[3] = new Vector3Ray(TopPoint, Directions[3]);
			return rays;
		}

		#region SelectionQuery implementation

		SelectionQuery SelectionQuery.InverseTransformed( in Transformation transform )
		{
			return InverseTransformed(transform);
		}

		BoundsClassification SelectionQuery.ClassifyBounds( in Vector3Bounds bounds )
		{
			return ClassifyBounds(bounds);
		}

		bool SelectionQuery.IsTriangleInside( in Vector3Double v1, in Vector3Double v2, in Vector3Double v3 )
		{
			return IsTriangleInside(v1, v2, v3);
		}

		bool SelectionQuery.IsTriangleOutside( in Vector3Double v1, in Vector3Double v2, in Vector3Double v3 )
		{
			return IsTriangleOutside(v1, v2, v3);
		}
		#endregion

	}

}
