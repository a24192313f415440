using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.BrepTranslation
{
	public static partial class FaceInfoExtensions
	{
		/// <summary>
		/// Draws the loop's edges, each with an arrow of the given size at its middle pointing the
		/// way the loop runs along it, laid in the surface's tangent plane there and set off by the
		/// arrow size towards the face (left of the loop about the surface normal).
		/// </summary>
		public static void DrawWithOrientation(this LoopInfo loop, double offset, IwSurface surface)
		{
			loop.Draw();
			foreach (var edgeUse in loop.EdgeUses)
			{
				var curve = edgeUse.Edge.Curve;
				if (curve == null)
					continue;
				var natural = curve.NaturalInterval;
				double start = edgeUse.Edge.StartParam ?? natural.Min;
				double end = edgeUse.Edge.EndParam ?? natural.Max;
				curve.Evaluate1st(0.5 * (start + end), true, out IwVector3d mid, out IwVector3d tangent);
				if (edgeUse.OrientationInLoop == IwOrientationType.OppositeOrientation)
					tangent = -tangent;
				if (tangent.Length() < 1e-14)
					continue;
				tangent = tangent.Normalize();

				var normal = IwVector3d.UnitZ;
				if (surface != null && surface.DropPoint(mid, out IwVector2d uv))
					normal = surface.EvaluateNormal(uv);
				var left = normal.CrossProduct(tangent);
				if (left.Length() < 1e-14)
					tangent.MakeUnitOrthoVectors(null, out _, out left, out _);
				left = left.Normalize();

				var tip = mid + offset * left;
				var back = -Math.Cos(Math.PI / 6) * tangent;
				var across = Math.Sin(Math.PI / 6) * left;
				Gfx.DrawLine(tip, tip + offset * (back + across));
				Gfx.DrawLine(tip, tip + offset * (back - across));
			}
		}
	}
}
