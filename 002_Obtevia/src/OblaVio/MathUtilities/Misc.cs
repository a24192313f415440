/*
 * Geometry helpers for 3d and 2d points and polygons. They cover point-to-line distance,
 * nearest-pair distance, plane fitting for a closed point loop, pairing of sequence items, polygon
 * queries, tolerant sorted insertion, segment overlap and curve-order swapping of intersection
 * solutions. Point-in-polygon goes through CheckPointInPolygon, which walks each edge and uses
 * QuadrantTest, AdjustDelta and XIntercept to sum quadrant steps. IsUVInsidePolygon applies it to
 * an outer loop and its holes. GetPointInsidePolygon makes candidate points and keeps the first
 * one that IsUVInsidePolygon accepts. The methods share no state; each result depends only on its
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Obtevia;

namespace OblaVio.MathUtilities {
	public static partial class Misc {
		/// <summary>
		/// The line is infinite, so a point beyond any chosen segment can still be at distance
		/// zero.
		/// </summary>
		public static double DistToLine(this IwVector3d point, IwVector3d linePoint, IwVector3d lineDir) {
			var p = point.ProjectOnLine(linePoint, lineDir);
			return point.DistanceBetween(p);
		}

		public static bool IsOnLine(this IwVector3d point, IwVector3d linePoint, IwVector3d lineDir, double tol) {
			double dist = point.DistToLine(linePoint, lineDir);
			return DoubleCompare.Zero(dist, tol);
		}

		/// <summary>
		/// The dot product is used directly as the parameter along lineDir, so the result is the
		/// foot of the perpendicular only when lineDir has unit length; e.g. point (3,4), linePoint
		/// (0,0), lineDir (1,0) gives dist 3 and the result (3,0).
		/// </summary>
		public static IwVector2d ProjectOnLine(this IwVector2d point, IwVector2d linePoint, IwVector2d lineDir) {
			var dist = (point - linePoint).Dot(lineDir);
			return dist * lineDir + linePoint;
		}

		public static IwVector3d ToAbsoluteValues(this IwVector3d vector) {
			return new IwVector3d(Math.Abs(vector.x), Math.Abs(vector.y), Math.Abs(vector.z));
		}

		/// <summary>
		/// With fewer than two points, or with every pair skipped as coinciding, nothing lowers
		/// minDistSquared, and the result is Math.Sqrt(double.MaxValue), about 1.34e154.
		/// </summary>
		public static double MinDistBetweenPoints(this IList<IwVector3d> points, bool ignoreCoinciding = true, double coincidenceTol = 1e-10) {
			var minDistSquared = double.MaxValue;

			// Works on squared distances so each pair needs no square root; it returns true on a
			// coinciding pair so the tree search can stop for that point.
			bool UpdateDist(IwVector3d point, IwVector3d point2) {
				if (ignoreCoinciding && VectorCompare.Equal(point, point2, coincidenceTol))
					return true;

				var distSq = point.DistanceBetweenSquared(in point2);
				if (distSq < minDistSquared)
					minDistSquared = distSq;

				return false;
			}

			// Below 100 points all n(n-1)/2 pairs are checked; from 100 on, a spatial tree limits
			// each point to nearby candidates.
			switch (points.Count) {
				case < 100: // visit all points
					for (var i = 0; i < points.Count - 1; i++)
						for (var i2 = i + 1; i2 < points.Count; i2++)
							UpdateDist(points[i], points[i2]);

					return Math.Sqrt(minDistSquared);
				default: // use spatial tree
					var builder = new IwExtent3dBuilder();
					builder.AddPoints(points);
					var tree = new IwTree<IwAObject>(builder.ToExtent(tol: 0).Value);

					// The tree starts with the first point only; each later point is checked
					// against the points already inserted, so each pair is looked at once.
					tree.AddToSpatialTree(new IwExtent3d(points[0]), null);

					foreach (var point in points.Skip(1)) {
						// The query box is sized by the current minimum plus coincidenceTol, so
						// only stored points that could lower the minimum are visited; for the
						// second point it is still huge and covers everything.
						var extent = new IwExtent3d(point, Math.Sqrt(minDistSquared) + coincidenceTol);
						var overlappingNodes = tree.EnumerateOverlappingBoxedNodes(extent);

						var break1 = false;
						foreach (var boxedNode in overlappingNodes) {
							// Each node was added from a single point, so the Min corner of its
							// box is that point.
							var Node_Point = boxedNode.m_sBBox.Min;
							break1 = UpdateDist(point, Node_Point);
							if (break1) break;
						}

						// A point found to coincide with a stored one is not inserted; when
						// ignoreCoinciding is false UpdateDist never returns true, so every point
						// gets inserted.
						if (!break1)
							tree.AddToSpatialTree(new IwExtent3d(point), null);
					}

					return Math.Sqrt(minDistSquared);
			}
		}

		/// <summary>
		/// Brute force over all cross pairs; if no pair is compared, e.g. one list is empty, it
		/// returns double.MaxValue itself, not its root.
		/// </summary>
		public static double MinDistBetweenPointSets(this List<IwVector3d> points1, List<IwVector3d> points2, bool ignoreCoinciding, double coincidenceTol = 1e-10) {
			var minDist = double.MaxValue;

			foreach (var point in points1) {
				foreach (var point2 in points2) {
					if (ignoreCoinciding && VectorCompare.Equal(point, point2, coincidenceTol))
						continue;

					var dist = point.DistanceBetween(in point2);
					if (dist < minDist)
						minDist = dist;
				}
			}

			return minDist;
		}

		/// <summary>
		/// The origin is the plain average of the vertices; null comes back when there are fewer
		/// than three points or the Newell sum is below surfaceTol.
		/// </summary>
		public static IwAxis2Placement? PlaneFromPointLoop<T>(this IList<T> points, Func<T, IwVector3d> selector, double surfaceTol = 1e-10) {
			var normal = PlaneNormalFromPointLoop(points, selector, surfaceTol);
			if (!normal.HasValue) return null;

			var refPt = points.Select(selector).Aggregate(IwVector3d.Zero, (p, np) => p + np) / points.Count;
			return new IwAxis2Placement(refPt, normal.Value);
		}

		public static IwAxis2Placement? PlaneFromPointLoop(this IList<IwVector3d> points, double surfaceTol = 1e-20) {
			// Passes surfaceTol on explicitly, so this overload's default of 1e-20 applies rather
			// than the generic default of 1e-10.
			return points.PlaneFromPointLoop(point => point, surfaceTol);
		}

		/// <summary>
		/// for a sequence of elements 1,2,3 returns 1->2, 2->3
		/// </summary>
		/// <see href="https://stackoverflow.com/a/10127440"/>
		public static IEnumerable<(T A, T B)> EnumerateSuccessivePairs<T>(this IEnumerable<T> orderedElements) {
			var itr = orderedElements.GetEnumerator();

			// An empty or single-element sequence yields nothing; pairs are produced lazily as the
			// caller enumerates.
			if (!itr.MoveNext()) {
        yield break;
			}

			var last = itr.Current;

			while (itr.MoveNext()) {
        yield return (last, itr.Current);
        last = itr.Current;
			}
		}

		/// <summary>
		/// for a sequence of elements 1,2,3 returns 1->2, 2->3, 3->1
		/// </summary>
		public static IEnumerable<(P first, P second)> EnumeratePairsCycle<P>(IEnumerable<P> orderedElements) {
			// The source is enumerated twice, once by Any and once here, so a lazily generated
			// sequence must give the same items both times; null or empty yields nothing.
			if (orderedElements?.Any() == true) {
				using var enumerator = orderedElements.GetEnumerator();
				enumerator.MoveNext();

				var first = enumerator.Current;
				var last = first;

				var moreThanOne = false;
				while (enumerator.MoveNext()) {
					moreThanOne = true;
					var current = enumerator.Current;

					yield return (last, current);
					last = current;
				}

				// A single element yields no pair rather than a self-pair.
				if (moreThanOne)
					yield return (last, first);
			}
		}

		// calculates plane normal by "method 3 (Newell's Method)" referenced in:
		// https://math.stackexchange.com/questions/1880885/find-the-normal-of-an-irregular-polygon
		public static IwVector3d? PlaneNormalFromPointLoop<T>(this IList<T> points, Func<T, IwVector3d> selector, double surfaceTol = 1e-20) {
			var count = points.Count;
			// Fewer than three points cannot span a plane.
			if (count < 3) return null;

			// factor 2 in trapezoidal sum is dropped, because normalizing anyway
			var r = IwVector3d.Zero;
			for (var i = 0; i < count; i++) {
				var p1 = selector(points[i]);
				var p2 = selector(i < count - 1 ? points[i + 1] : points[0]);

				// For the square (0,0,0),(1,0,0),(1,1,0),(0,1,0) only the edge (1,1,0)->(0,1,0)
				// adds to r.z, giving r = (0,0,2) and normal (0,0,1); a counterclockwise loop seen
				// from +z gives +z, and reversing the loop flips the sign.
				r.x += (p1.y - p2.y) * (p1.z + p2.z);
				r.y += (p1.z - p2.z) * (p1.x + p2.x);
				r.z += (p1.x - p2.x) * (p1.y + p2.y);
			}

			// if new normal vector is e.g. (-1.6e-23, 2.4e-23, -4e-23) normalizing it yields (NaN,NaN,NaN)
			if (VectorCompare.Equal(r, 0, 0, 0, tol: surfaceTol)) return null;

			return r.Normalize();
		}

		public static IwVector3d? PlaneNormalFromPointLoop(this IList<IwVector3d> points, double surfaceTol = 1e-20) {
			return points.PlaneNormalFromPointLoop(point => point, surfaceTol);
		}

		public static IwVector2d? GetPointInsidePolygon(List<IList<IwVector2d>> loops) {
			// Requires at least one loop: loops[0] is read in both branches and treated as the
			// outer boundary, with the remaining loops as holes.
			if (loops.Count == 1) {
				var outerLoop = loops[0];
				if (outerLoop.Count == 3)
					return (outerLoop[0] + outerLoop[1] + outerLoop[2]) / 3;

				for (var vi1 = 0; vi1 < outerLoop.Count; vi1++) {
					// vi3 runs over the vertices not next to vi1, from vi1+2 to vi1+Count-2; for a
					// square only the opposite corner vi1+2 is tried.
					for (var ri = 0; ri < outerLoop.Count - 3; ri++) {
						var vi3 = (vi1 + 2 + ri) % outerLoop.Count;
						var vi2 = (vi1 + 1) % outerLoop.Count;
						var large_v1 = outerLoop[vi3] - outerLoop[vi1];
						var large_v2 = outerLoop[vi2] - outerLoop[vi1];

						// if vectors point into the same direction, they don't form a triangle
						if (large_v1.Cross(large_v2).Zero(1e-5)) continue;

						// triangle of first vertex, vertex at opposite to first, and a third one
						var uv = (outerLoop[vi1] + outerLoop[vi3]) * .5;

						// In a concave loop a diagonal can leave the polygon, so each midpoint
						// must pass the strict inside test, boundary excluded.
						if (IsUVInsidePolygon(uv, loops))
							return uv;
					}
				}
			}
			else {
				var outerLoop = loops[0];
				for (var vi = 0; vi < outerLoop.Count; vi++) {
					for (var ri = 1; ri < loops.Count; ri++) {
						var innerLoop = loops[ri];
						for (var vi2 = 0; vi2 < innerLoop.Count; vi2++) {
							// With holes, candidates are midpoints between an outer vertex and a
							// hole vertex, tried in outer-vertex order, then hole order, then
							// hole-vertex order.
							var uv = (outerLoop[vi] + innerLoop[vi2]) * .5;
							if (IsUVInsidePolygon(uv, loops))
								return uv;
						}
					}
				}
			}

			// Reached when no candidate passes, e.g. a loop whose vertices are all collinear.
			return null;
		}

		public static bool IsUVInsidePolygon(in IwVector2d uv, List<IList<IwVector2d>> loops, bool allowBoundary = false) {
			// The point must be Inside the outer loop and Outside every hole; allowBoundary also
			// accepts OnEdge or OnVertex for any loop, and the loop stops at the first failure.
			var inside = true;
			for (var li = 0; li < loops.Count && inside; li++) {
				PointPolygonRelation r = li == 0 ? PointPolygonRelation.Inside : PointPolygonRelation.Outside;
				var relation = CheckPointInPolygon(uv, loops[li], 1e-10, out _, out _);

				inside &= relation == r
				          || (allowBoundary && (relation == PointPolygonRelation.OnEdge || relation == PointPolygonRelation.OnVertex));
			}

			return inside;
		}

		/// <summary>
		/// Counts quadrant steps of the polygon vertices around the point; edgeIdx and vertexIdx
		/// are set only for OnEdge and OnVertex results.
		/// </summary>
		public static PointPolygonRelation CheckPointInPolygon(IwVector2d point, IList<IwVector2d> polygon, double tol,
																													 out int? edgeIdx, out int? vertexIdx) {
			// So that we don't worry if this is set inside a code branch
			edgeIdx = vertexIdx = null;

			if (polygon.Count == 0) return PointPolygonRelation.Outside;

			if (polygon.Count == 1) {
				if (VectorCompare.Equal(point, polygon[0], tol: tol)) {
					edgeIdx = vertexIdx = 0;
					return PointPolygonRelation.OnVertex;
				}

				return PointPolygonRelation.Outside;
			}

			if (polygon.Count == 2) {
				// Two points are treated as a segment, lifted to 3d for the segment test.
				if (!IwGeometryUtilities.IsPointOnSegment((IwVector3d)polygon[0], (IwVector3d)polygon[1], (IwVector3d)point, tol, out _, out _))
					return PointPolygonRelation.Outside;

				edgeIdx = 0;
				if (VectorCompare.Equal(point, polygon[0], tol: tol)) {
					vertexIdx = 0;
					return PointPolygonRelation.OnVertex;
				}

				if (VectorCompare.Equal(point, polygon[1], tol: tol)) {
					vertexIdx = 1;
					return PointPolygonRelation.OnVertex;
				}

				return PointPolygonRelation.OnEdge;
			}

			// Counts quadrant steps, not radians: one full turn around the point adds up to 4.
			var windingAngle = 0.0;

			var xOnX = false;
			var xOnY = false;
			var firstPoint = true;

			var wind = 0;

			for (var i = 0; i < polygon.Count; i++) {
				// Only the first pass computes the quadrant of polygon[0]; later passes reuse the
				// previous nextWind, so each vertex is classified once.
				if (firstPoint) {
					firstPoint = false;
					wind = QuadrantTest(polygon[i], point, out xOnX, out xOnY, tol);
				}

				var v1 = polygon[i];

				// the last point is paired with the first one
				var i2 = i == polygon.Count - 1 ? 0 : i + 1;
				var v2 = polygon[i2];

				// A vertex hit is reported together with edge i, before any quadrant logic runs.
				if (v1.DistanceBetween(point).Zero(tol)) {
					edgeIdx = i;
					vertexIdx = i;
					return PointPolygonRelation.OnVertex;
				}

				if (v2.DistanceBetween(point).Zero(tol)) {
					edgeIdx = i;
					vertexIdx = i2;
					return PointPolygonRelation.OnVertex;
				}

				var nextWind = QuadrantTest(v2, point, out var nextXOnX, out var nextXOnY, tol);
				var currentDelta = nextWind - wind;

				//change in quadrant. If the polyline crosses x=testpoint.x , then check if it does it on a point
				if ((nextXOnX && nextXOnY) ||
				    (nextXOnX && xOnX && Math.Abs(currentDelta) == 1) ||
				    (nextXOnY && xOnY && Math.Abs(currentDelta) == 1)) {
					// E.g. v1 in quadrant 1 and v2 in quadrant 2, both with x within tol of the
					// point, means a vertical edge through the point; the first clause catches a
					// v2 inside the tol box but outside the tol circle.
					edgeIdx = i;
					return PointPolygonRelation.OnEdge;
				}

				// Consider an X axis and a line from a polygon. If part of the line passes
				// x=point.x below the point and another part passes x=point.x above, we don't
				// want to count the crossing. whether we cross from below to above depends
				// on the sign of the slope of the line.
				currentDelta = AdjustDelta(currentDelta, v1, v2, point, out var detectedPointOnSegment, tol);
				if (detectedPointOnSegment) {
					edgeIdx = i;
					return PointPolygonRelation.OnEdge;
				}

				windingAngle += currentDelta;

				wind = nextWind;
				xOnX = nextXOnX;
				xOnY = nextXOnY;
			}

			// A counterclockwise square (1,-1),(1,1),(-1,1),(-1,-1) around the origin visits
			// quadrants 3,0,1,2, with deltas +1 (from -3), +1, +1 and +1 (from 3-2), summing to 4;
			// a clockwise loop gives -4 and an outside point gives 0.
			if (windingAngle is 4 or -4)
				return PointPolygonRelation.Inside;

			return PointPolygonRelation.Outside;
		}

		/// <summary>
		/// Gift wrapping: from the leftmost point, each step picks the point such that no other
		/// point lies left of the new edge.
		/// </summary>
		public static IList<IwVector2d> ConvexHull(IList<IwVector2d> points) {
			if (points.Count == 0)
				return new List<IwVector2d>();

			var result = new List<IwVector2d>();
			// On ties in x the later item wins.
			var pointOnHull = points.Aggregate((minItem, nextItem) => minItem.x < nextItem.x ? minItem : nextItem);

			do {
				result.Add(pointOnHull);
				var endpoint = points.First();

				foreach (var point in points) {
					var isDistinct = pointOnHull.GetHashCode() != endpoint.GetHashCode();
					// Replaces the candidate when point lies left of the ray pointOnHull->endpoint
					// (positive cross); collinear points keep the earlier candidate.
					if (isDistinct && 0 >= (endpoint - pointOnHull).Cross(point - pointOnHull))
						continue;
					endpoint = point;
				}

				pointOnHull = endpoint;
			} while (pointOnHull.GetHashCode() != result[0].GetHashCode() && result.Count < points.Count);

			return result;
		}

		/// <summary>
		/// Shoelace formula: positive for counterclockwise order; the square
		/// (0,0),(1,0),(1,1),(0,1) sums 0+0+1+1 = 2, giving area 1.
		/// </summary>
		public static double GetSignedPolygonArea(IList<IwVector2d> polygon) {
			var area = 0.0;

			for (int i = 0; i < polygon.Count; i++) {
				var i2 = i == 0 ? polygon.Count - 1 : i - 1;
				area += polygon[i2].x * polygon[i].y;
				area -= polygon[i2].y * polygon[i].x;
			}

			return area * 0.5;
		}

		/// <summary>
		/// Respects order of list and never changes it.
		/// </summary>
		public static bool InsertIntoSortedArray(this List<double> doubleArray, double newDouble, double tol = 1e-10) {
			// Assumes ascending order; e.g. [1,3] with 2 is neither equal to nor Less than 1, but
			// Less than 3, so it goes in at index 1. A value within tol of an entry is rejected
			// with false.
			for (var i = 0; i < doubleArray.Count; i++) {
				if (DoubleCompare.Equal(newDouble, doubleArray[i], tol)) return false;
				if (newDouble.Less(doubleArray[i], tol)) {
					doubleArray.Insert(i, newDouble);
					return true;
				}
			}

			// Also covers the empty list and values above every entry.
			doubleArray.Add(newDouble);
			return true;
		}

		public static bool AreOverlappingSegments(IwVector3d startPoint, IwVector3d endPoint, IwVector3d otherStartPoint,
		                                          IwVector3d otherEndPoint, double tol,
		                                          out IwExtent1d? interval, out IwExtent1d? otherInterval) {
			interval = otherInterval = null;
			using var pool = ObjectPool.CheckoutList<IwVector3d>(2, out var intersections);

			IwGeometryUtilities.SegmentSegmentIntersect(startPoint, endPoint, otherStartPoint, otherEndPoint, tol,
			                                            intersections);
			// Exactly two points means a shared range; a single crossing or touch returns false
			// with both intervals null.
			if (intersections.Count != 2) return false;

			// Each interval is expressed against its own segment's start and end.
			interval = PointsToInterval(intersections, startPoint, endPoint);
			otherInterval = PointsToInterval(intersections, otherStartPoint, otherEndPoint);
			return true;
		}

		public static void SwapCurveIntersections(List<IwSolution> solutions) {
			for (var i = 0; i < solutions.Count; i++) {
				var s = solutions[i];

				// swap curves
				(s.m_apObjects[0], s.m_apObjects[1]) = (s.m_apObjects[1], s.m_apObjects[0]);

				// swap start points
				(s.m_vStart[0], s.m_vStart[1]) = (s.m_vStart[1], s.m_vStart[0]);

				// swap end points
				if (s.m_eSolutionType == IwSolutionType.RangeOfValues)
					(s.m_vEnd[0], s.m_vEnd[1]) = (s.m_vEnd[1], s.m_vEnd[0]);

				// Writes s back so the swap holds even if IwSolution is a value type.
				solutions[i] = s;
			}
		}


		/// <summary>
		/// Does a quadrant test for the test point
		/// </summary>
		/// <param name="polyPoint">The polygon point</param>
		/// <param name="testPoint">The test point</param>
		/// <param name="equalX">true if points have the same x</param>
		/// <param name="equalY">true if points have the same y</param>
		/// <returns>the quadrant (0 to 3) in which the polygon point lies relative to the test point</returns>
		static int QuadrantTest(IwVector2d polyPoint, IwVector2d testPoint, out bool equalX, out bool equalY, double tol) {
			equalX = false;
			equalY = false;

			// Values within tol count as not greater; relative to (0,0), (1,1) gives 0, (-1,1)
			// gives 1, (-1,-1) gives 2 and (1,-1) gives 3.
			if (polyPoint.x > testPoint.x + tol) {
				if (polyPoint.y > testPoint.y + tol) return 0;
				if (polyPoint.y > testPoint.y - tol) equalY = true;
				return 3;
			}

			// equalX can only be set for points placed in quadrant 1 or 2.
			if (polyPoint.x > testPoint.x - tol) equalX = true;

			if (polyPoint.y > testPoint.y + tol) return 1;
			if (polyPoint.y > testPoint.y - tol) equalY = true;
			return 2;
		}

		/// <summary>
		/// returns the x value where the segment p1 p2 intersects the line y = ytest
		/// </summary>
		static double XIntercept(IwVector2d pt1, IwVector2d pt2, double yTest) {
			// Called only for diagonal quadrant jumps, where one point is above yTest+tol and the
			// other is not, so the denominator is nonzero.
			return pt2.x - (pt2.y - yTest) * ((pt1.x - pt2.x) / (pt1.y - pt2.y));
		}

		static int AdjustDelta(int delta, IwVector2d polyPoint, IwVector2d nextPolyPoint, IwVector2d testpoint,
		                       out bool detectedPointOnSegment, double tol) {
			detectedPointOnSegment = false;

			// ±3 is a single step across the 3/0 boundary, so it becomes ∓1; ±2 is a diagonal jump
			// whose direction depends on which side of the point the edge passes; 0 and ±1 stay
			// unchanged.
			switch (delta) {
				case 3:
					return -1;
				case -3:
					return 1;
				case 2 or -2:
					double xIntercept = XIntercept(polyPoint, nextPolyPoint, testpoint.y);
					// E.g. edge (2,1)->(0,-1) around (0,0): delta 2, intercept 1, right of the
					// point, so the true path was 0->3->2, which gives -2.
					if (xIntercept > testpoint.x + tol)
						return -delta;

					if (xIntercept > testpoint.x - tol) {
						detectedPointOnSegment = true;
						return delta;
					}

					break;
			}

			return delta;
		}
	}
}
