using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.Core;

namespace Obtevia
{
	public static partial class Procs
	{
		partial class ExplodeProcedure
		{
			/// <summary>
			/// Moves the selected parts apart, as in an exploded view: each part moves input.Meter
			/// meters away from the middle of the selection of its model, along the line from that
			/// middle to the part's own middle. A part at the middle, or without geometry, stays
			/// where it is. One model at a time; a failing model adds its exception and the loop
			/// goes on with the next one.
			/// </summary>
			public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput,
				ScopeFilters scopeFilters,
				Func<Task<bool>> isCanceledWithYield)
			{
				procedureInput ??= new ExplodeInput();
				var input = procedureInput as ExplodeInput;
				double meter = input.Meter ?? 1;

				var errors = new ErrorCollection(Name);
				var exceptions = new List<Exception>();
				var isCanceled = false;

				var partsPerModel = input.Parts.SplitPerModel();
				foreach (var (model, guidsForModel) in partsPerModel)
				{
					if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
						continue;

					try
					{
						var geometryTable = await model.GetGeometry();

						var middles = new List<(QGuid part, IwVector3d middle)>();
						IwExtent3dBuilder selection = default;
						foreach (var part in guidsForModel)
						{
							var extents = await geometryTable.GetExtents(part);
							if (!extents.HasValue)
								continue;
							selection.AddExtent(extents.Value);
							middles.Add((part, extents.Value.Mid));
						}
						var selectionExtents = selection.ToExtent(0);
						if (!selectionExtents.HasValue)
							continue;
						var center = selectionExtents.Value.Mid;

						var geomDiff = GeometryTableModifications.StartFrom(geometryTable);
						foreach (var (part, middle) in middles)
						{
							var away = middle - center;
							if (away.Length() < 1e-9 * geometryTable.OneMeter)
								continue;
							var transformation = new TransformSRT(away.Normalize() * (meter * geometryTable.OneMeter), IwVector3d.UnitX, IwVector3d.UnitY);
							var geom = await geomDiff.TransformGeometry(geometryTable.GetGeometry(part), transformation);
							await geomDiff.AssignGeometry(geom, part, geometryTable);
						}

						await model.ApplyModification(geometryTableModifications: geomDiff);
					}
					catch (Exception ex)
					{
						exceptions.Add(ex);
					}

					if (await isCanceledWithYield())
					{
						isCanceled = true;
						break;
					}
				}

				var returnMessage = Localization.ProcedureExploded ?? "";
				var types = await IfcQueryUtils.GetTypes(partsPerModel);
				return new ProcedureExecutionResult(returnMessage, types, "", errors, exceptions, isCanceled);
			}
		}
	}
}
