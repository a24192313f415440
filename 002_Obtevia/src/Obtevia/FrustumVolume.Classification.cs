using System;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia
{
	public partial class FrustumVolume
	{
		private const double InsideTolerance = 1e-9;

		/// <summary>
		/// The side faces run between consecutive directions (0-1, 1-2, 2-3, 3-0). Each normal is
		/// turned to point away from the frustum's middle direction, so a point is inside when it
		/// lies on the inner side of all four. The frustum is degenerate when two consecutive
		/// directions are parallel or the directions do not open around a common middle.
		/// </summary>
		private static FrustumVolume CreateFromNormalizedDirs(in Vector3Double top, in Vector3Double dir0, in Vector3Double dir1, in Vector3Double dir2, in Vector3Double dir3)
		{
			Vector3Double[] dirs = { dir0, dir1, dir2, dir3 };
			var middle = dir0 + dir1 + dir2 + dir3;
			bool degenerate = middle.LengthSquared() < 1e-20;
			var normals = new Vector3Double[4];
			for (int i = 0; i < 4; i++)
			{
				var normal = Vector3Double.Cross(dirs[i], dirs[(i + 1) % 4]);
				if (normal.LengthSquared() < 1e-20)
				{
					degenerate = true;
					normals[i] = Vector3Double.Zero;
					continue;
				}
				normal = Vector3Double.Normalize(normal);
				if (Vector3Double.Dot(normal, middle) > 0)
					normal = -normal;
				normals[i] = normal;
			}
			return new FrustumVolume(in top, in dirs[0], in dirs[1], in dirs[2], in dirs[3], in normals[0], in normals[1], in normals[2], in normals[3], degenerate);
		}

		private bool isPointInside(in Vector3Double point)
		{
			if (IsDegenerated)
				return false;
			var relative = point - TopPoint;
			foreach (var normal in Normals)
			{
				if (Vector3Double.Dot(normal, relative) > InsideTolerance)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Inside when every corner of the box is inside, outside when the box and the frustum
		/// have a separating axis; otherwise they might intersect. A degenerate frustum contains
		/// nothing.
		/// </summary>
		public BoundsClassification ClassifyBounds(in Vector3Bounds bounds)
		{
			if (IsDegenerated || bounds.IsEmpty)
				return BoundsClassification.BoundsOutside;
			Span<Vector3Double> corners = stackalloc Vector3Double[8];
			var boundsVolume = new Vector3BoundsVolume(bounds);
			if (isAllPointsInside(boundsVolume.GetHullPoints(corners)))
				return BoundsClassification.BoundsInside;
			if (SAT<FrustumVolume, Vector3BoundsVolume>.AreDisjoint(this, boundsVolume))
				return BoundsClassification.BoundsOutside;
			return BoundsClassification.BoundsMightIntersect;
		}

		/// <summary>
		/// A triangle is outside when it and the frustum have a separating axis.
		/// </summary>
		public bool IsTriangleOutside(in Vector3Double v1, in Vector3Double v2, in Vector3Double v3)
		{
			if (IsDegenerated)
				return true;
			return SAT<FrustumVolume, TriangleVolume>.AreDisjoint(this, new TriangleVolume(v1, v2, v3));
		}
	}
}
