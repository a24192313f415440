/*
 * Describes a plane by a normal and a position along it, and tests which side of the plane a point
 * lies on. Planes get an exact equality and a total order, so they can be compared and sorted.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia
{
	public readonly partial struct SectionPlane : IComparable<SectionPlane>, IEquatable<SectionPlane>
	{
		public readonly Vector3Double Normal;
		public readonly double Position;

		public SectionPlane( in Vector3Double normal, double position )
		{
			Normal = normal;
			Position = position;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public double Offset( in Vector3Double point )
		{
			// Signed offset scaled by the normal's length; normal (0,0,1), Position 2 and point
			// (0,0,5) give 3.
			return Vector3Double.Dot(Normal, point) - Position;
		}

		/// <summary>
		/// Return true if offset is inside, false if offset is outside
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool Section( double offset )
		{
			// Strict test, so a point exactly on the plane (offset 0) counts as outside.
			return offset > 0;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool Section( in Vector3Double point )
		{
			return Section(Offset(point));
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool operator ==(in SectionPlane left, in SectionPlane right)
			=> left.Normal.X == right.Normal.X && left.Normal.Y == right.Normal.Y && left.Normal.Z == right.Normal.Z && left.Position == right.Position;

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool operator !=(in SectionPlane left, in SectionPlane right)
			=> left.Normal.X != right.Normal.X || left.Normal.Y != right.Normal.Y || left.Normal.Z != right.Normal.Z || left.Position != right.Position;

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public override int GetHashCode() => HashCode.Combine( Normal.X, Normal.Y, Normal.Z, Position );

		public int CompareTo( SectionPlane that )
		{
			// Lexicographic order on Normal.Z, then Y, then X, then Position. A NaN compares
			// neither less nor greater and falls through to the next key.
			if( Normal.Z < that.Normal.Z )
			{
				return -1;
			}
			if( Normal.Z > that.Normal.Z )
			{
				return 1;
			}
			if( Normal.Y < that.Normal.Y )
			{
				return -1;
			}
			if( Normal.Y > that.Normal.Y )
			{
				return 1;
			}
			if( Normal.X < that.Normal.X )
			{
				return -1;
			}
			if( Normal.X > that.Normal.X )
			{
				return 1;
			}
			if( Position < that.Position )
			{
				return -1;
			}
			if( Position > that.Position )
			{
				return 1;
			}
			return 0;
		}
	}
}
