using Obtevia.GeometryOperations;
using OblaVio.BrepVariants;
using OblaVio.SurfaceAnalysis;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.CalculationBasis;
using Obtevia.MeshModel;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using OblaVio.Transformations;

namespace Obtevia.Procedures
{
	public partial class LinearConnectMoveHelper
	{
		/// <summary>
		/// Moves the product (with everything MoveHelper.MoveConnected moves along: parts,
		/// openings, fillings; connections are restored afterwards) by the distance along the
		/// outward normal of the lead surface nearer the reference point, so that side moves
		/// towards the point's side for a positive distance.
		/// </summary>
		public static async Task MoveLinear(QGuid product, double distanceInMeter, IwVector3d refPoint, Model model,
			ErrorCollection errors, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter, MT19937 twister, bool detectProductsInOpenings = false)
		{
			var translation = await GetTranslation(product, distanceInMeter, refPoint, model, scopeFilter, errors);
			// Without lead surfaces there is no direction: the error is recorded and nothing moves.
			if (translation == null)
			{
				return;
			}

			await MoveHelper.MoveConnected(product, translation.Value, model, scopeFilter, errors, isCanceledWithYield, twister, detectProductsInOpenings);
		}

		/// <summary>
		/// The breps of every product MoveLinear would move, placed where the move puts them;
		/// they carry no preview colour of their own. Lead-surface errors leave the list empty.
		/// </summary>
		public static async Task<List<(Brep, Color?)>> GetPreviewBreps(QGuid product, double distanceInMeter, IwVector3d refPoint, Model model, ScopeFilter scopeFilter,
			MT19937 twister, bool detectProductsInOpenings = false)
		{
			var result = new List<(Brep, Color?)>();
			var translation = await GetTranslation(product, distanceInMeter, refPoint, model, scopeFilter, new ErrorCollection("Linear move preview"));
			if (translation == null)
			{
				return result;
			}

			var productsToMove = new HashSet<QGuid>();
			await CopyMoveUtilities.GatherAllLeafProductsToMoveOrCopy(model, new[] { product }, productsToMove, scopeFilter, twister, detectProductsInOpenings);
			foreach (var moved in productsToMove)
			{
				foreach (var labeledBrep in await moved.GetLabeledBreps(false, model, scopeFilter))
				{
					if (labeledBrep.IsEmpty())
					{
						continue;
					}
					var placement = labeledBrep.Transformation.ConcatenateBefore(translation.Value);
					result.Add((labeledBrep.Brep.GetTransformedClone(placement), null));
				}
			}
			return result;
		}

		/// <summary>
		/// The translation of a linear move in model units, or null (with the error recorded)
		/// when the product has no lead surfaces.
		/// </summary>
		private static async Task<TransformSRT?> GetTranslation(QGuid product, double distanceInMeter, IwVector3d refPoint, Model model,
			ScopeFilter scopeFilter, ErrorCollection errors)
		{
			var geometryCache = await model.GetGeometryCache();
			var (leadSurfaces, error) = await geometryCache.GetLeadSurfaces(product, model, scopeFilter);
			if (error != null)
			{
				errors.AddError(error);
				return null;
			}
			if (leadSurfaces == null)
			{
				errors.AddError(new CalculationError(QLogLevel.Error, "Linear move: the product has no lead surfaces.", null, product));
				return null;
			}

			var direction = UseRef(leadSurfaces, refPoint) ? leadSurfaces.GetOutwardRefNormal() : leadSurfaces.GetOutwardOppoNormal();
			double oneMeter = (await model.GetGeometry()).OneMeter;
			var offset = direction.Normalize() * (distanceInMeter * oneMeter);
			return new TransformSRT(offset, IwVector3d.UnitX, IwVector3d.UnitY);
		}

		/// <summary>
		/// This compares the distances from the reference point to the reference and opposing lead
		/// surfaces. It returns true when the reference surface is nearer, or no farther within
		/// 1E-10. For example, distances 0.5 and 0.5 return true, and 0.5 and 0.4 return false.
		/// </summary>
		public static bool UseRef(LeadSurfaces leadSurfaces, in IwVector3d refPoint)
		{
			var surfRef = leadSurfaces.GetReferenceSurface();
			var surOpp = leadSurfaces.GetOpposingSurface();
			var distRef = SurfaceAnalysis.DistanceToPoint(surfRef, refPoint, true, false);
			var distOpp = SurfaceAnalysis.DistanceToPoint(surOpp, refPoint, true, false);
			return DoubleCompare.LessOrEqual(distRef, distOpp, 1E-10);
		}
	}
}
