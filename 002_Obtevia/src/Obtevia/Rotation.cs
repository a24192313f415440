/*
 * Holds a 3D rotation as a quaternion (x, y, z, w), built from raw components, from an angle and
 * axis, or from three axis vectors. AxisX, AxisY and AxisZ compute the rotated unit axes, which
 * are the columns of the rotation matrix, and the vector operators rotate a vector as a weighted
 * sum of those axes. No path normalizes, so the formulas hold only for unit quaternions.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia
{
	public readonly partial struct Rotation : IEquatable<Rotation>
	{
		public static readonly Rotation Identity = new(0, 0, 0, 1);

		public readonly double QuaternionX, QuaternionY, QuaternionZ, QuaternionW;

		/// <summary>
		/// Image of (1,0,0) under this rotation; for Identity it is (1,0,0).
		/// </summary>
		public Vector3Double AxisX => new Vector3Double(1 - 2 * (QuaternionY * QuaternionY + QuaternionZ * QuaternionZ), 2 * (QuaternionX * QuaternionY + QuaternionZ * QuaternionW), 2 * (QuaternionX * QuaternionZ - QuaternionY * QuaternionW));
		public Vector3Double AxisY => new Vector3Double(2 * (QuaternionX * QuaternionY - QuaternionZ * QuaternionW), 1 - 2 * (QuaternionX * QuaternionX + QuaternionZ * QuaternionZ), 2 * (QuaternionY * QuaternionZ + QuaternionX * QuaternionW));
		public Vector3Double AxisZ => new Vector3Double(2 * (QuaternionX * QuaternionZ + QuaternionY * QuaternionW), 2 * (QuaternionY * QuaternionZ - QuaternionX * QuaternionW), 1 - 2 * (QuaternionX * QuaternionX + QuaternionY * QuaternionY));

		/// <summary>
		/// Exact compare, so (0,0,0,-1) describes the same rotation but reports false.
		/// </summary>
		public bool IsIdentity => QuaternionX == 0 && QuaternionY == 0 && QuaternionZ == 0 && QuaternionW == 1;

		private Rotation( double x, double y, double z, double w )
		{
			QuaternionX = x;
			QuaternionY = y;
			QuaternionZ = z;
			QuaternionW = w;
		}

		public static Rotation FromUnitQuaternion( double x, double y, double z, double w )
		{
			// Components are stored as given and must already form a unit quaternion.
			return new Rotation( x, y, z, w );
		}

		/// <param name="angleRadians">angle in radians</param>
		/// <param name="axis">axis unit vector</param>
		public static Rotation FromAngleAxis(double angleRadians, in Vector3Double axis )
		{
			// Half-angle form: angle π about (0,0,1) gives (0, 0, sin(π/2), cos(π/2)) ≈ (0,0,1,0).
			var qx = Math.Sin(0.5 * angleRadians);
			var qw = Math.Cos(0.5 * angleRadians);
			return new Rotation(axis.X * qx, axis.Y * qx, axis.Z * qx, qw);
		}

		public static Rotation FromAxes(in Vector3Double axisX, in Vector3Double axisY, in Vector3Double axisZ)
		{
			var dx = axisX.X;
			var dy = axisY.Y;
			var dz = axisZ.Z;

			// Trace of the matrix whose columns are the three axes; identity axes give 3, so R =
			// 0.5·√4 = 1, k = 0.25 and the result is (0,0,0,1).
			var qw = dx + dy + dz;
			double qx, qy, qz, R;
			if (qw > 0.0)
			{
				R = 0.5 * Math.Sqrt(qw + 1);
				var k = 0.25 / R;

				return new Rotation((axisY.Z - axisZ.Y) * k, (axisZ.X - axisX.Z) * k, (axisX.Y - axisY.X) * k, R);
			}

			// With a non-positive trace, the branch for the largest diagonal entry keeps R away
			// from zero. Here x = R, and the locals qw, qx, qy, qz fill the constructor's x, y, z,
			// w positions in that order.
			if (dx >= dy && dx >= dz)
			{
				R = 0.5 * Math.Sqrt(1 + dx - dy - dz);
				var k = 0.25 / R;

				qw = R;
				qx = (axisX.Y + axisY.X) * k;
				qy = (axisX.Z + axisZ.X) * k;
				qz = (axisY.Z - axisZ.Y) * k;

				return new Rotation(qw, qx, qy,qz);
			}

			// axisY.Y is the largest, so y = R.
			if (dy > dz)
			{
				R = 0.5 * Math.Sqrt(1 + dy - dx - dz);
				var k = 0.25 / R;
				var t1 = (axisX.Y + axisY.X) * k;
				var t2 = (axisY.Z + axisZ.Y) * k;
				var t3 = (axisZ.X - axisX.Z) * k;
				return new Rotation(t1, R, t2, t3);
			}

			// axisZ.Z is the largest, so z = R.
			R = 0.5 * Math.Sqrt(1 + dz - dx - dy);
			var kk = 0.25 / R;
			var tt1 = (axisX.Z + axisZ.X) * kk;
			var tt2 = (axisY.Z + axisZ.Y) * kk;
			var tt3 = (axisX.Y - axisY.X) * kk;

			return new Rotation(tt1, tt2, R, tt3);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static Vector3Double operator*( in Rotation r, in Vector3Double v )
		{
			return v.X * r.AxisX + v.Y * r.AxisY + v.Z * r.AxisZ;
		}

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public static Vector3Double operator *(in Rotation r, in Vector3 v)
		{
			return v.X * r.AxisX + v.Y * r.AxisY + v.Z * r.AxisZ;
		}

		public static Rotation Concatenate( in Rotation first, in Rotation second )
		{
			// Hamilton product second·first, so the result applies first and then second.
			var x = second.QuaternionX * first.QuaternionW + second.QuaternionW * first.QuaternionX + second.QuaternionY * first.QuaternionZ - second.QuaternionZ * first.QuaternionY;
			var y = second.QuaternionY * first.QuaternionW + second.QuaternionW * first.QuaternionY + second.QuaternionZ * first.QuaternionX - second.QuaternionX * first.QuaternionZ;
			var z = second.QuaternionZ * first.QuaternionW + second.QuaternionW * first.QuaternionZ + second.QuaternionX * first.QuaternionY - second.QuaternionY * first.QuaternionX;
			var w = second.QuaternionW * first.QuaternionW - second.QuaternionX * first.QuaternionX - second.QuaternionY * first.QuaternionY - second.QuaternionZ * first.QuaternionZ;
			return new Rotation(x, y, z, w);
		}

		public static Rotation RotateLocalZTo( Vector3Double normal )
		{
			var dir = Vector3Double.Normalize(normal);

			// Picks a helper axis far from dir, using Y when |dir.X| > 0.9, so the projection
			// below does not shrink toward zero.
			var x = Math.Abs(dir.X) > 0.9 ? new Vector3Double(0, 1, 0) : new Vector3Double(1, 0, 0);
			var y = x - (Vector3Double.Dot(x, dir) * dir);
			x = Vector3Double.Normalize(y);
			var z = Vector3Double.Cross(dir, x);

			// The columns x, dir×x and dir form a right-handed frame, so local Z maps onto the
			// normalized normal.
			return FromAxes(in x, in z, in dir);
		}


		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static Rotation Inverse( in Rotation q )
		{
			// This is the conjugate, which equals the inverse only for unit quaternions.
			return new Rotation(-q.QuaternionX, -q.QuaternionY, -q.QuaternionZ, q.QuaternionW);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool operator ==( in Rotation a, in Rotation b ) => a.QuaternionX == b.QuaternionX && a.QuaternionY == b.QuaternionY && a.QuaternionZ == b.QuaternionZ && a.QuaternionW == b.QuaternionW;

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public override int GetHashCode() => HashCode.Combine(QuaternionX, QuaternionY, QuaternionZ, QuaternionW);

		public override string ToString()
		{
			var angle = 2.0 * Math.Acos( QuaternionW );
			// For a unit quaternion s is sin(angle/2); it is 0 when QuaternionW is ±1.
			var s = Math.Sqrt(1 - QuaternionW * QuaternionW);
			return $"Axis: ({QuaternionX / s}, {QuaternionY / s}, {QuaternionZ / s}) Angle: {angle}";
		}
	}
}
