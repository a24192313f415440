/*
 * Tolerant comparisons of 3d and 2d vectors. The direction tests divide a cross or dot product by
 * the product of the lengths, so tol bounds the sine or cosine of the angle rather than an
 * absolute size. Equal compares each component within tol. Compare orders vectors
 * lexicographically, and Vector3dComparer wraps Equal for hashed collections.
 */
using System;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.MathUtilities {
	public static class VectorCompare {
		
		
		/// <summary>
		/// Sine of the angle near zero and a negative dot product; e.g. (1,0,0) and (-2,0,0) give
		/// sine 0 and dot -2, so true.
		/// </summary>
		public static bool IsAntiparallel(this IwVector3d v1, IwVector3d v2, double tol = 1e-5) {
			return (v1.CrossProduct(v2).Length() / Math.Sqrt(v1.LengthSquared() * v2.LengthSquared())).Zero(tol) && v1.Dot(v2) < 0;
		}

		/// <summary>
		/// Accepts both same and opposite directions.
		/// </summary>
		public static bool IsBiparallel(this IwVector3d v1, IwVector3d v2, double tol = 1e-5) {
			return (v1.CrossProduct(v2).Length() / Math.Sqrt(v1.LengthSquared() * v2.LengthSquared())).Zero(tol);
		}

		public static bool IsParallel(this IwVector3d v1, IwVector3d v2, double tol = 1e-5) {
			return (v1.CrossProduct(v2).Length() / Math.Sqrt(v1.LengthSquared() * v2.LengthSquared())).Zero(tol) && v1.Dot(v2) > 0;
		}

		/// <summary>
		/// Cosine of the angle near zero.
		/// </summary>
		public static bool IsPerpendicular(this IwVector3d v1, IwVector3d v2, double tol = 1e-10) {
			return (v1.Dot(v2) / Math.Sqrt(v1.LengthSquared() * v2.LengthSquared())).Equal(0, tol);
		}
		
		
		public static bool Equal(this IwVector3d v1, IwVector3d v2, double tol = 1e-10) {
			return v1.Equal(v2.x, v2.y, v2.z, tol);
		}

		public static bool Equal(this IwVector3d v1, double x, double y, double z, double tol = 1e-10) {
			return v1.x.Equal(x, tol) && v1.y.Equal(y, tol) && v1.z.Equal(z, tol);
		}
		
		
		public static bool Equal(this IwVector2d v1, IwVector2d v2, double tol = 1e-10) {
			return v1.Equal(v2.x, v2.y, tol);
		}

		public static bool Equal(this IwVector2d v1, double x, double y, double tol = 1e-10) {
			return v1.x.Equal(x, tol) && v1.y.Equal(y, tol);
		}
		
		
		/// <summary>
		/// x decides first; only when neither x is Less than the other within tol does y decide,
		/// then z; e.g. (1,5,0) against (1+1e-12,2,0) ties on x and returns 1 on y.
		/// </summary>
		public static int Compare(this IwVector3d v1, IwVector3d v2, double tol = 1e-10) {
			switch (v1.x.Less(v2.x, tol)) {
				case true: return -1;
				case false when v2.x.Less(v1.x, tol): return 1;
				case false:
					switch (v1.y.Less(v2.y, tol)) {
						case true: return -1;
						case false when v2.y.Less(v1.y, tol): return 1;
						case false:
							switch (v1.z.Less(v2.z, tol)) {
								case true: return -1;
								case false when v2.z.Less(v1.z, tol): return 1;
							}

							break;
					}

					break;
			}

			return 0;
		}

		public static int Compare(this IwVector2d v1, IwVector2d v2, double tol = 1e-10) {
			switch (v1.x.Less(v2.x, tol)) {
				case true: return -1;
				case false when v2.x.Less(v1.x, tol): return 1;
				case false:
					switch (v1.y.Less(v2.y, tol)) {
						case true: return -1;
						case false when v2.y.Less(v1.y, tol): return 1;
					}

					break;
			}

			return 0;
		}
		
	}

	public class Vector3dComparer : System.Collections.Generic.IEqualityComparer<IwVector3d> {
		public readonly double Tol;
		public Vector3dComparer(double tol) { Tol = tol; }

		public bool Equals(IwVector3d v1, IwVector3d v2) {
			return v1.Equal(v2, tol: Tol);
		}

		/// <summary>
		/// Every key lands in one bucket, so a hashed lookup compares against each stored vector.
		/// </summary>
		public int GetHashCode(IwVector3d v) {
			// Equality within Tol is not transitive, so only a constant hash agrees with Equals.
			return 0;
		}
	}
}
