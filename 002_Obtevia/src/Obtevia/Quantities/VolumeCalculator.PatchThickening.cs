using Obtevia.GeometryOperations;
using OblaVio.BrepVariants;
using OblaVio.LocalOperations;
using OblaVio.SurfaceAnalysis;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Quantities
{
	public partial class VolumeCalculator
	{
		/// <summary>
		/// The distance between the two lead surfaces: from the middle of the reference
		/// surface's domain to the opposing surface.
		/// </summary>
		private static double DistanceBetween(LeadSurfaces leadSurfaces)
		{
			var reference = leadSurfaces.GetReferenceSurface();
			var opposing = leadSurfaces.GetOpposingSurface();
			var domain = reference.NaturalUVDomain;
			var middle = reference.EvaluatePoint(new IwVector2d(0.5 * (domain.Min.x + domain.Max.x), 0.5 * (domain.Min.y + domain.Max.y)));
			return opposing.DistanceToPoint(middle, true, false);
		}

		/// <summary>
		/// Every face of the patch thickened into a solid of the given thickness; faces that
		/// cannot be thickened give nothing.
		/// </summary>
		private static async IAsyncEnumerable<Brep> ThickenPatch(Brep patch, double thickness, Func<Task<bool>> isCanceledWithYield)
		{
			if (patch.IsEmpty() || thickness <= 0)
				yield break;

			double tol = patch.GetTolerance();
			foreach (var face in patch.GetFaces())
			{
				var solid = await face.ThickenFace(thickness, tol, isCanceledWithYield);
				if (!solid.IsEmpty())
					yield return solid;
			}
		}
	}
}
