using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.MathUtilities {
	public static partial class Misc {
		/// <summary>
		/// The point's orthogonal projection onto the line through linePoint along lineDir.
		/// </summary>
		public static IwVector3d ProjectOnLine(this IwVector3d point, IwVector3d linePoint, IwVector3d lineDir) {
			var lengthSquared = lineDir.LengthSquared();
			if (lengthSquared == 0)
				return linePoint;
			var param = (point - linePoint).Dot(lineDir) / lengthSquared;
			return linePoint + param * lineDir;
		}

		/// <summary>
		/// The interval of normalized parameters (0 at startPoint, 1 at endPoint) that the given
		/// points span when projected onto the segment.
		/// </summary>
		private static IwExtent1d PointsToInterval(List<IwVector3d> points, in IwVector3d startPoint, in IwVector3d endPoint) {
			var segment = endPoint - startPoint;
			var lengthSquared = segment.LengthSquared();
			var min = double.PositiveInfinity;
			var max = double.NegativeInfinity;
			foreach (var point in points) {
				var param = lengthSquared > 0 ? (point - startPoint).Dot(segment) / lengthSquared : 0;
				min = Math.Min(min, param);
				max = Math.Max(max, param);
			}
			return new IwExtent1d(min, max, true);
		}

		/// <summary>
		/// True when the plane through the point with the given normal passes through the box,
		/// i.e. the box's corners do not all lie farther than the tolerance on one side of it.
		/// </summary>
		public static bool IntersectsPlane(in IwExtent3d box, in IwVector3d pointOnPlane, in IwVector3d planeNormal, double tol) {
			var normal = planeNormal;
			normal.Unitize();
			var min = box.Min;
			var max = box.Max;
			bool anyAbove = false, anyBelow = false;
			for (int corner = 0; corner < 8; corner++) {
				var point = new IwVector3d((corner & 1) == 0 ? min.x : max.x,
				                           (corner & 2) == 0 ? min.y : max.y,
				                           (corner & 4) == 0 ? min.z : max.z);
				var distance = (point - pointOnPlane).Dot(normal);
				if (distance >= -tol) anyAbove = true;
				if (distance <= tol) anyBelow = true;
				if (anyAbove && anyBelow) return true;
			}
			return false;
		}
	}
}
