/*
 * Holds one face of an external boundary representation: its surface, orientation, outer and inner
 * loops, and optional source object, along with helpers that draw and bound it. Both constructors
 * treat null inner loops as empty and compute IsTriangle the same way.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.BrepTranslation
{
	public struct FaceInfo
	{
		public readonly IwOrientationType SurfaceOrientation;
		public readonly IwSurface Surface;
		public readonly LoopInfo OuterLoop;
		public readonly IEnumerable<LoopInfo> InnerLoops;
		public readonly bool IsTriangle;
		public readonly IwAObject OriginalFace;

		public FaceInfo(IwOrientationType surfaceOrientation, IwSurface surface, in LoopInfo outerLoop, List<LoopInfo> innerLoops)
		{
			SurfaceOrientation = surfaceOrientation;
			Surface = surface;
			OuterLoop = outerLoop;
			InnerLoops = innerLoops ?? Enumerable.Empty<LoopInfo>();
			// A face counts as a triangle only if it has exactly three edge uses, all on straight
			// edges, and no inner loops, so a triangle with a curved edge does not count.
			IsTriangle = OuterLoop.EdgeUses.Count() == 3 && !InnerLoops.Any() && OuterLoop.EdgeUses.All(eu => eu.Edge.IsStraight);
			OriginalFace = null;
		}

		public FaceInfo(IwOrientationType surfaceOrientation, IwSurface surface, in LoopInfo outerLoop, List<LoopInfo> innerLoops, IwAObject originalFace)
		{
			SurfaceOrientation = surfaceOrientation;
			Surface = surface;
			OuterLoop = outerLoop;
			InnerLoops = innerLoops ?? Enumerable.Empty<LoopInfo>();
			IsTriangle = OuterLoop.EdgeUses.Count() == 3 && !InnerLoops.Any() && OuterLoop.EdgeUses.All(eu => eu.Edge.IsStraight);
			OriginalFace = originalFace;
		}

		public void Draw()
		{
			var ob = OuterLoop;
			ob.Draw();
			foreach (var oi in InnerLoops)
				oi.Draw();
		}
	}

	public static partial class FaceInfoExtensions
	{
		public static void DrawWithOrientation(this FaceInfo face)
		{
			var bBox = face.CalculateBoundingBox();
			// Orientation markers are offset by a hundredth of the box diagonal, for example 0.5
			// for a diagonal of 50, or by 1 when no box exists.
			var offset = bBox.HasValue ? bBox.Value.DiagonalVector.Length() / 100 : 1;
			Gfx.Red();
			face.OuterLoop.DrawWithOrientation(offset, face.Surface);
			Gfx.Blue();
			foreach (var innerLoop in face.InnerLoops)
				innerLoop.DrawWithOrientation(offset, face.Surface);
		}

		public static IwExtent3d? CalculateBoundingBox(this FaceInfo face)
		{
			// Only the outer loop's edge curves contribute, and the result has no value when that
			// loop has no edge uses.
			var curves = face.OuterLoop.EdgeUses.Select(eu => eu.Edge.Curve);

			var builder = new IwExtent3dBuilder();
			foreach (var curve in curves)
			{
				var box = curve.CalculateBoundingBox(false);
				builder.AddExtent(box);
			}

			return builder.ToExtent();
		}
	}
}
