/*
 * Computes per-product volumes in cubic meters and, when MinimalOpeningArea is nonzero, counts
 * small openings as solid material. Calculate and Visualize both call GetVolumeContributions,
 * which loads a product's breps and drops the open ones. With a nonzero opening threshold it uses
 * lead surfaces to thicken small opening patches and bridges into extra breps, and GetVolume then
 * sums each contribution's brep volumes scaled to meters. Each product's volume is raised to
 * MinimalVolume, products whose error is Error or worse stay out of the totals, and cancellation
 * returns the totals gathered so far. The two thresholds are the only state.
 */
using Newtonsoft.Json.Linq;
using Obtevia.Units;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MeshModel;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using static Obtevia.GeometryOperations.LeadSurfaceUtilities;
using static OblaVio.QColor.ColorExtensions;

namespace Obtevia.Quantities
{
	public partial class VolumeCalculator : QuantityCalculator
	{
		private readonly double _minimalOpeningArea;
		private readonly double _minimalVolume;

		public double MinimalOpeningArea => _minimalOpeningArea;

		public double MinimalVolume => _minimalVolume;

		/// <summary>
		/// Reads the same property names that Serialize writes, so renaming either property changes
		/// the JSON format.
		/// </summary>
		internal static VolumeCalculator Create(JToken token)
		{
			double minimalOpeningArea = token.Value<double>(nameof(MinimalOpeningArea));
			double minimalVolume = token.Value<double>(nameof(MinimalVolume));
			return new VolumeCalculator(minimalOpeningArea, minimalVolume);
		}

		/// <summary>
		/// Reads only the two doubles, in the order SerializeBinary writes them. The leading type
		/// tag must already be consumed before this is called.
		/// </summary>
		internal static VolumeCalculator CreateBinary(BinaryReader reader)
		{
			double minimalOpeningArea = reader.ReadDouble();
			double minimalVolume = reader.ReadDouble();
			return new VolumeCalculator(minimalOpeningArea, minimalVolume);
		}

		internal VolumeCalculator(double minimalOpeningArea, double minimalVolume)
		{
			_minimalOpeningArea = minimalOpeningArea;
			_minimalVolume = minimalVolume;
		}

		/// <summary>
		/// Handles products one at a time. A product whose error has Error severity or worse has
		/// its error recorded but adds nothing to the total or the element map. Lower-severity
		/// errors are recorded while the volume still counts.
		/// </summary>
		public override async Task<QuantityResult> Calculate(IEnumerable<QGuid> products, Model model, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
		{
			double totVol = 0;
			Dictionary<QGuid, Quantity> elementQuantities = new Dictionary<QGuid, Quantity>();
			foreach (QGuid product in products)
			{
				(double volume, CalculationError? error) = await GetVolume(model, product, isCanceledWithYield, scopeFilter);

				// Raises small volumes to the floor: with MinimalVolume 0.5 a computed 0.2 m³
				// becomes 0.5 m³. This happens before the error check, but a failed product's
				// volume is never used.
				if (DoubleCompare.Less(volume, MinimalVolume, 1e-10))
				{
					volume = MinimalVolume;
				}

				if (error is null || error.Value.Severity < QLogLevel.Error)
				{
					totVol += volume;
					elementQuantities[product] = new Quantity(GetMeasureType(), (QuantityValue)volume);
				}

				if (error != null)
				{
					errors.AddError(QuantityCalculationUtilities.AddDefaultUserMessageIfNone(error.Value, Localization.VolumeCalculationFailed));
				}

				// Checked after each product, so a cancelled run returns a partial total that
				// covers only the products finished so far.
				if (await isCanceledWithYield())
				{
					return new QuantityResult(new Quantity(GetMeasureType(), (QuantityValue)totVol), elementQuantities);
				}
			}

			return new QuantityResult(new Quantity(GetMeasureType(), (QuantityValue)totVol), elementQuantities);
		}

		/// <summary>
		/// Uses the same volume rules as Calculate, but also collects each product's world-space
		/// breps and paints them with the given color. Products with Error-or-worse errors are
		/// skipped completely.
		/// </summary>
		public override async Task<QuantityVisualization> Visualize(IEnumerable<QGuid> products, Model model, Color color, ScopeFilter scopeFilter, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield)
		{
			Dictionary<QGuid, IList<Brep>> brepsPerElement = new Dictionary<QGuid, IList<Brep>>();
			double totVol = 0;
			foreach (QGuid product in products)
			{
				(IList<Brep> breps, double volume, CalculationError? error) = await GetAll(model, product, scopeFilter, isCanceledWithYield);

				if (error != null)
				{
					errors.AddError(QuantityCalculationUtilities.AddDefaultUserMessageIfNone(error.Value, Localization.VolumeCalculationFailed));

					if (error.Value.Severity >= QLogLevel.Error)
					{
						continue;
					}
				}

				if (DoubleCompare.Less(volume, MinimalVolume, 1e-10))
				{
					volume = MinimalVolume;
				}

				totVol += volume;
				foreach (Brep b in breps) b.AddColor(color.AsInt);
				brepsPerElement[product] = breps;

				if (await isCanceledWithYield())
				{
					return new QuantityVisualization(brepsPerElement, new Quantity(GetMeasureType(), (QuantityValue)totVol));
				}
			}

			return new QuantityVisualization(brepsPerElement, new Quantity(GetMeasureType(), (QuantityValue)totVol));
		}

		public override void Serialize(JObject result)
		{
			// Writes a type tag ahead of the thresholds. Readers use the tag to pick the
			// calculator, and Create looks up the other two values by these same names.
			result.Add("CalculatorType", 2);
			result.Add(nameof(MinimalOpeningArea), MinimalOpeningArea);
			result.Add(nameof(MinimalVolume), MinimalVolume);
		}

		public override void SerializeBinary(BinaryWriter writer)
		{
			// Writes the binary layout as an int tag, then MinimalOpeningArea, then MinimalVolume.
			// CreateBinary depends on this order.
			writer.Write(2);
			writer.Write(MinimalOpeningArea);
			writer.Write(MinimalVolume);
		}

		public override bool Equals(object obj)
		{
			// Compares both thresholds exactly, with no tolerance. This matches GetHashCode, which
			// hashes the same two values.
			return obj is VolumeCalculator that &&
				_minimalOpeningArea == that._minimalOpeningArea &&
				_minimalVolume == that._minimalVolume;
		}

		public override int GetHashCode() => HashCode.Combine(_minimalOpeningArea, _minimalVolume, CalculatorType.Volume);

		public override string ToString()
		{
			string measureUnit = "m³";
			if (MinimalVolume == 0 && _minimalOpeningArea == 0)
			{
				return "Net volume.";
			}
			if (_minimalOpeningArea > 0 && MinimalVolume == 0)
			{
				return $"Net volume with openings > {_minimalOpeningArea} {measureUnit} subtracted.";
			}
			if (_minimalOpeningArea == 0 && MinimalVolume > 0)
			{
				return $"Net volume. Minimum volume of element is {MinimalVolume} {measureUnit}.";
			}

			if (_minimalOpeningArea > 0 && MinimalVolume > 0)
			{
				return $"Net volume with openings {_minimalOpeningArea} {measureUnit} subtracted. Minimum volume of element is {MinimalVolume} {measureUnit}.";
			}

			// This fallback is reached only when a threshold is negative or NaN, because the four
			// cases above cover every combination of zero and positive values.
			return $"{CalculatorType.Volume.ToString()}: MinimalVolume  = {MinimalVolume}{measureUnit}, MinimalOpeningArea  = {MinimalOpeningArea} {measureUnit}.";
		}

		public override MeasureType GetMeasureType() => MeasureType.Volume;

		/// <summary>
		/// Returns 0 with a Critical error. If cancellation hits after the contributions are built,
		/// it returns 0 together with any lesser error, such as the open-geometry warning.
		/// </summary>
		private async Task<(double volume, CalculationError? error)> GetVolume(Model model, QGuid product, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
		{
			(List<VolumeContribution> contributions, CalculationError? error) = await GetVolumeContributions(model, product, scopeFilter, isCanceledWithYield);

			if (error.HasValue && error.Value.Severity == QLogLevel.Critical)
			{
				return (0.0, error);
			}

			double volume = 0.0;

			if (await isCanceledWithYield())
			{
				return (volume, error);
			}

			foreach (VolumeContribution contribution in contributions)
			{
				volume += GetVolume(contribution);
			}

			return (volume, error);
		}

		/// <summary>
		/// Does the same as GetVolume, but also clones every contribution brep into world
		/// coordinates through its ToWorld transform, for display.
		/// </summary>
		private async Task<(IList<Brep> midSurfaceBreps, double volume, CalculationError? error)> GetAll(Model model, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
		{
			(List<VolumeContribution> contributions, CalculationError? error) = await GetVolumeContributions(model, product, scopeFilter, isCanceledWithYield);

			if (error.HasValue && error.Value.Severity == QLogLevel.Critical)
			{
				return (new List<Brep>(), 0.0, error);
			}

			List<Brep> midSurfaceBreps = new List<Brep>();
			double volume = 0.0;

			if (await isCanceledWithYield())
			{
				return (midSurfaceBreps, volume, error);
			}

			foreach (VolumeContribution contribution in contributions)
			{
				volume += GetVolume(contribution);
				midSurfaceBreps.AddRange(contribution.Breps.Select(b => b.GetTransformedClone(contribution.ToWorld)));
			}

			return (midSurfaceBreps, volume, error);
		}

		/// <summary>
		/// Returns true when at least one brep was removed. Removing open breps leaves only closed
		/// shells, whose volume is well defined.
		/// </summary>
		private static bool RemoveOpenBreps(List<LabeledBrep> labeledBreps) => labeledBreps.RemoveAll(lb => !lb.Brep.IsClosed()) != 0;

		/// <summary>
		/// Holds a group of breps in one local coordinate frame. Scale converts one local length
		/// unit to meters, and ToWorld places the breps in the model.
		/// </summary>
		private struct VolumeContribution
		{
			public readonly IEnumerable<Brep> Breps;
			public readonly double Scale;
			public readonly TransformSRT ToWorld;

			public VolumeContribution(IEnumerable<Brep> breps, double scale, TransformSRT toWorld)
			{
				Breps = breps;
				Scale = scale;
				ToWorld = toWorld;
			}
		}

		/// <summary>
		/// Builds the contributions for one product and returns at most one error. A product with
		/// no breps gets an Error, and dropping open breps gives a Warning that travels with the
		/// result. When MinimalOpeningArea is zero, every remaining brep becomes its own plain
		/// contribution.
		/// </summary>
		private async Task<(List<VolumeContribution> contributions, CalculationError? error)> GetVolumeContributions(Model model, QGuid product, ScopeFilter scopeFilter, Func<Task<bool>> isCanceledWithYield)
		{
			var labeledBreps = await CalculationUtilities.GetLabeledBreps(product, true, model, scopeFilter);

			if (labeledBreps.Count == 0)
			{
				return (new List<VolumeContribution>(), new CalculationError(QLogLevel.Error, Localization.NoGeometryFound, Localization.NoGeometryFound, product));
			}

			if (await isCanceledWithYield())
			{
				return (new List<VolumeContribution>(), null);
			}

			var geometry = await model.GetGeometry();
			var oneMeter = geometry.OneMeter;

			List<VolumeContribution> contributions = new List<VolumeContribution>();
			CalculationError? error = null;

			if (RemoveOpenBreps(labeledBreps))
			{
				error = new CalculationError(QLogLevel.Warning, "Contains open geometry", null, product);
			}

			if (DoubleCompare.Zero(MinimalOpeningArea, 1e-10))
			{
				// If MinimalOpeningArea is 0, we don't need to subtract anything and can just return the volume of the breps
				return (GetRegularVolumeContributions(labeledBreps, oneMeter), error);
			}

			// Opening handling needs lead surface data. If none can be found, the product gets no
			// contributions, and only the lead surface error is returned.
			var isAggregate = CalculationUtilities.IsAggregate(product, await model.GetRelationTable(), scopeFilter);
			(LeadSurfaceMetaData? leadSurfaceData, CalculationError? leadSurfaceError) = await LeadSurfaceCalc.GetLeadSurfaceMetaData(product, isAggregate, model, await model.GetGeometryCache(), scopeFilter);

			if (!leadSurfaceData.HasValue)
			{
				return (new List<VolumeContribution>(), leadSurfaceError);
			}

			if (await isCanceledWithYield())
			{
				return (new List<VolumeContribution>(), null);
			}

			// An aggregate is merged into one brep with an identity transform, so its scale is
			// just 1/oneMeter. If no lead surfaces exist for it, the unmerged breps are measured
			// plainly instead.
			if (isAggregate)
			{
				var combinedBrep = CalculationUtilities.GetSafeUnionBrep(labeledBreps);
				LabeledBrep aggregateBrep = new LabeledBrep(combinedBrep, 0, TransformSRT.Identity());
				LeadSurfaces? leadSurfaces = LeadSurfaceCalc.GetLeadSurfaces(aggregateBrep, leadSurfaceData.Value, oneMeter);
				if (leadSurfaces == null)
				{
					// If there are no lead surfaces, we can just return the volume of the breps
					return (GetRegularVolumeContributions(labeledBreps, oneMeter), error);
				}
				contributions.Add(await GetVolumeContribution(aggregateBrep, leadSurfaces, 1 / oneMeter, isCanceledWithYield));
			}
			else
			{
				LeadSurfaces? leadSurfaces = LeadSurfaceCalc.GetLeadSurfaces(labeledBreps, leadSurfaceData.Value, oneMeter);

				foreach (LabeledBrep labeledBrep in labeledBreps)
				{
					var brep = labeledBrep;
					// Combines the instance's scale with the model unit. For example, with
					// oneMeter 1000 (a model in millimeters) and instance scale 1, the scale is
					// 0.001 m per unit. Abs keeps mirrored instances positive.
					double scale = Math.Abs(brep.Transformation.Scale) / oneMeter;
					if (leadSurfaces == null)
					{
						contributions.Add(new VolumeContribution(new List<Brep> { brep.Brep }, scale, brep.Transformation));
					}
					else
					{
						contributions.Add(await GetVolumeContribution(brep, leadSurfaces, scale, isCanceledWithYield));
					}
				}
			}
			return (contributions, error);
		}

		/// <summary>
		/// Gives one contribution per brep, using the same scale rule as the non-aggregate path and
		/// no opening filling.
		/// </summary>
		private List<VolumeContribution> GetRegularVolumeContributions(List<LabeledBrep> labeledBreps, double oneMeter)
		{
			List<VolumeContribution> contributions = new List<VolumeContribution>();
			foreach (var labeledBrep in labeledBreps)
			{
				var brep = labeledBrep;
				double scale = Math.Abs(brep.Transformation.Scale) / oneMeter;
				contributions.Add(new VolumeContribution(new List<Brep> { brep.Brep }, scale, brep.Transformation));
			}
			return contributions;
		}

		/// <summary>
		/// Fills openings by adding solid slabs: small opening patches and bridge patches on the
		/// trimmed mid surface are thickened by the lead-surface distance and added next to the
		/// original brep. Their volumes then add up in GetVolume.
		/// </summary>
		private async Task<VolumeContribution> GetVolumeContribution(LabeledBrep labeledBrep, LeadSurfaces leadSurfaces, double scale, Func<Task<bool>> isCanceledWithYield)
		{
			Brep midSurface = leadSurfaces.GetTrimmedMidSurface(labeledBrep);

			// Without a mid surface there is nothing to fill, so the brep is measured as it is.
			if (midSurface.IsEmpty())
			{
				return new VolumeContribution(new List<Brep> { labeledBrep.Brep }, scale, labeledBrep.Transformation);
			}

			double thickness = DistanceBetween(leadSurfaces);
			// Converts the threshold from square meters into local square units. For example, 0.5
			// m² at scale 0.001 becomes 0.5 / 0.001 / 0.001 = 500000 mm².
			double maximalPatchArea = MinimalOpeningArea / scale / scale;

			List<Brep> contributionBreps = new List<Brep>() { labeledBrep.Brep };

			// When small openings are present, we want to say that almost all patches are closed.
			var small = CalculationUtilities.GetSmallOpeningPatches(midSurface, maximalPatchArea);
			foreach ((Brep patch, double? _) in small)
			{
				await foreach (Brep b in ThickenPatch(patch, thickness, isCanceledWithYield))
				{
					contributionBreps.Add(b);
				}
			}

			// Bridges use the same area limit as a detail threshold, and their thickened patches
			// are added to the contribution the same way as the small openings.
			var additionalBridges = new OpeningsBuilder(midSurface)
			{
				DetailAreaThreshold = maximalPatchArea,
			}.BuildBridges();

			if (additionalBridges != null)
			{
				foreach (BridgePatch bridge in additionalBridges)
				{
					await foreach (Brep b in ThickenPatch(bridge.PatchBrep, thickness, isCanceledWithYield))
					{
						contributionBreps.Add(b);
					}
				}
			}


			return new VolumeContribution(contributionBreps, scale, labeledBrep.Transformation);
		}

		/// <summary>
		/// Sums the brep volumes in local cubic units with a tolerance of 1e-05, then multiplies by
		/// the cube of the scale. For example, 2e9 mm³ at scale 0.001 gives 2e9 × 1e-9 = 2 m³.
		/// </summary>
		private static double GetVolume(in VolumeContribution contribution)
		{
			double sum = contribution.Breps.Aggregate(0.0, (v, b) => v += b.CalculateVolume(1e-05));
			double scale = contribution.Scale;

			return sum * scale * scale * scale;
		}
	}
}
