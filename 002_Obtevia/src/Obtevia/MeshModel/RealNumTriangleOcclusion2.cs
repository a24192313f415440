/*
 * Projects 3D triangles onto the plane of two axes, snaps them to an unsigned-integer grid, and
 * subtracts occluding triangles from a remaining 2D triangle. ComputeDiscretization builds that
 * grid from the projected bounds of eight corner points. DiscreteTriangle then uses the grid to
 * turn a triangle into a grid triangle plus its height range along a normal. SubtractOccluder
 * clips with TriangleClipping and keeps only pieces whose smallest altitude exceeds a margin.
 * Binary writer and reader helpers serialize small vectors component by component.
 */
using Obtevia.SystemNumericsExtensions;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;

namespace Obtevia.MeshModel
{
	public static partial class RealNumTriangleOcclusion2
	{
		public const float DotProductCutoff = 0.999f;

		/// <summary>
		/// Returns the squared smallest altitude, which is twice the area squared over the longest
		/// edge squared. For (0,0),(4,0),(0,3): det=12, the longest edge squared is 25, so the
		/// result is 144/25=5.76, which is 2.4 squared. Clockwise or degenerate triangles
		/// (det&lt;=0) return 0.
		/// </summary>
		private static double MinWidthSqrd(this TriangleClipping.Triangle2D triangle)
		{
			var x12 = triangle.P2.X - (double)triangle.P1.X;
			var y12 = triangle.P2.Y - (double)triangle.P1.Y;
			var x23 = triangle.P3.X - (double)triangle.P2.X;
			var y23 = triangle.P3.Y - (double)triangle.P2.Y;
			// det is the cross product of two edges, i.e. twice the signed area; doubles avoid
			// unsigned wraparound.
			double det = x12 * y23 - y12 * x23;
			if(det <= 0)
				return 0;
			var x13 = triangle.P1.X - (double)triangle.P3.X;
			var y13 = triangle.P1.Y - (double)triangle.P3.Y;

			var d12 = x12 * x12 + y12 * y12;
			var d23 = x23 * x23 + y23 * y23;
			var d13 = x13 * x13 + y13 * y13;
			var d = Math.Max(d12, Math.Max(d23, d13));

			return det * det / d;
		}

		/// <summary>
		/// Formats the triangle as C# constructor source so a failing subtraction can be reproduced
		/// from the log.
		/// </summary>
		private static string Write(this TriangleClipping.Triangle2D triangle)
		{
			return $"new Triangle2D(new Vector2<uint>({triangle.P1.X}, {triangle.P1.Y}), new Vector2<uint>({triangle.P2.X}, {triangle.P2.Y}), new Vector2<uint>({triangle.P3.X}, {triangle.P3.Y}))";
		}
		
		readonly struct CoordinateTriangle
		{
			public readonly Vector3 P1;
			public readonly Vector3 P2;
			public readonly Vector3 P3;

			public CoordinateTriangle(in RealNumVertexMaterialTriangle triangle)
			{
				P1 = triangle.P1;
				P2 = triangle.P2;
				P3 = triangle.P3;
			}
		}
		readonly struct DiscreteTriangleWithReference
		{
			public readonly DiscreteTriangle Discrete;
			public readonly Material Material;
			public readonly int Index;

			public DiscreteTriangleWithReference(Material material, int index, DiscreteTriangle discrete)
			{
				Discrete = discrete;
				Material = material;
				Index = index;
			}
		}
		
		readonly partial struct DiscreteTriangle
		{
			public readonly TriangleClipping.Triangle2D Triangle2D;
			public readonly float MinHeight;
			public readonly float MaxHeight;

			/// <summary>
			/// Vertices are projected onto axis1/axis2 and snapped by the discretizer; their dot
			/// products with the normal give the triangle's depth span.
			/// </summary>
			public DiscreteTriangle(CoordinateTriangle original, Vector3 normal, Vector3 axis1, Vector3 axis2, in Discretizer.Discretization2 discretizer)
			{
				Triangle2D = new TriangleClipping.Triangle2D(
					discretizer.Discretize(new Vector2(Vector3.Dot(original.P1, axis1), Vector3.Dot(original.P1, axis2))),
					discretizer.Discretize(new Vector2(Vector3.Dot(original.P2, axis1), Vector3.Dot(original.P2, axis2))),
					discretizer.Discretize(new Vector2(Vector3.Dot(original.P3, axis1), Vector3.Dot(original.P3, axis2))));

				var height1 = Vector3.Dot(normal, original.P1);
				var height2 = Vector3.Dot(normal, original.P2);
				var height3 = Vector3.Dot(normal, original.P3);
				MinHeight = Math.Min(height1, Math.Min(height2, height3));
				MaxHeight = Math.Max(height1, Math.Max(height2, height3));
			}
		}

		/// <summary>
		/// Reads the first eight entries of corners, so the span must hold at least eight.
		/// </summary>
		internal static Discretizer.Discretization2 ComputeDiscretization(Span<Vector3Double> corners, Vector3 axis1, Vector3 axis2)
		{
			Vector2Double[] projected = new Vector2Double[8];
			Vector2Bounds bounds;
			Vector2Double size;
			int i;
			for (i = 0; i < 8; i++)
				projected[i] = new Vector2Double(Vector3Double.Dot(corners[i], new Vector3Double(axis1)), Vector3Double.Dot(corners[i], new Vector3Double(axis2)));
			bounds = Vector2Bounds.For(projected);
			// Each extent is clamped to at least 0.01, so a flat projection (zero width) still
			// yields a usable grid.
			size = new Vector2Double(Math.Max(0.01, bounds.Max.X - bounds.Min.X), Math.Max(0.01, bounds.Max.Y - bounds.Min.Y));
			// Bounds are widened by 1% of the size on each side; a width of 0 becomes 0.01, adding
			// 0.0001 per side.
			Vector2Double min = new Vector2Double(bounds.Min.X - 0.01d * size.X, bounds.Min.Y - 0.01d * size.Y);
			Vector2Double max = new Vector2Double(bounds.Max.X + 0.01d * size.X, bounds.Max.Y + 0.01d * size.Y);
			bounds = new Vector2Bounds(min, max);
			return Discretizer.Discretization2.Compute(bounds, 0);
		}

		/// <summary>
		/// output must hold every piece Subtract can produce and at least one entry for the
		/// fallback.
		/// </summary>
		private static void SubtractOccluder(TriangleClipping.Triangle2D remaining, Span<TriangleClipping.Triangle2D> output, LinkedList<TriangleClipping.Triangle2D> remainder, double discreteMarginSqrd, DiscreteTriangle occluder)
		{
			int count;
			try
			{
				count = TriangleClipping.Subtract(remaining, occluder.Triangle2D, output);
			}
			catch(Exception e)
			{
				QLog.Instance.Log(QLogLevel.Error, e.Message + "\nleft = " + Write(remaining) + "\nright = " + Write(occluder.Triangle2D));
				// On failure the triangle is kept whole, treated as unoccluded rather than lost.
				output[0] = remaining;
				count = 1;
			}
			for(int i = 0; i < count; i++)
			{
				var subtract = output[i];
				// Invalid pieces and slivers no wider than the margin (including clockwise ones,
				// which score 0) are dropped.
				if(!subtract.Valid || subtract.MinWidthSqrd() <= discreteMarginSqrd)
					continue;

				remainder.AddLast(subtract);
			}
		}
	}

	static class BinaryWriterExtension
	{
		/// <summary>
		/// Components are written X then Y, the order ReadVector2Byte reads them back.
		/// </summary>
		public static void Write(in BinaryWriter writer, in Vector2<byte> v)
		{
			writer.Write(v.X);
			writer.Write(v.Y);
		}
		public static void Write(in BinaryWriter writer, in Vector3<byte> v)
		{
			writer.Write(v.X);
			writer.Write(v.Y);
			writer.Write(v.Z);
		}
		public static void Write(in BinaryWriter writer, in Vector3<ushort> v)
		{
			writer.Write(v.X);
			writer.Write(v.Y);
			writer.Write(v.Z);
		}
		public static void Write(in BinaryWriter writer, in Vector3<uint> v)
		{
			writer.Write(v.X);
			writer.Write(v.Y);
			writer.Write(v.Z);
		}
	}
	static class BinaryReaderExtension
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static Vector2<byte> ReadVector2Byte(in BinaryReader reader)
		{
			byte x = reader.ReadByte();
			byte y = reader.ReadByte();
			return new Vector2<byte>(in x, in y);
		}
	}
}
