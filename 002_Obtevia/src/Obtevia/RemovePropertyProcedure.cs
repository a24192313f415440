/*
 * Removes the given properties from a set of products, working one model at a time. Product
 * references are grouped into a hash set of product ids per model. Each editable model then gets
 * one modification batch holding a removal for every product and property pair, which is applied
 * before moving on.
 */
using Obtevia.CalculationBasis;
using static Obtevia.Library.MaterialTable;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.GeometryTable;
using static Obtevia.ModelAccess;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Obtevia
{
	public static partial class Procs
	{

		partial class RemovePropertyProcedure : Procedure
		{
			public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
			{
				var input = procedureInput as RemovePropertyInput;        
				var errors = new ErrorCollection(this.Name);
				var exceptions = new List<Exception>();
				bool isCanceled = false;
				var defaultValue = new Obtevia.Procedures.PropertyHelper.NewPropVal();
				// Duplicate references to the same product collapse into a single id.
				var productPerModel = input.ModelProducts
											.GroupBy(pRef => pRef.Model)
											.ToDictionary(grp => grp.Key, grp => grp.Select (i=>i.ProductId).ToHashSet());

				// A single try surrounds all models, so an exception stops the remaining models,
				// while earlier models have already had their batches applied.
				try
				{
					foreach (var (model, productsPerModel) in productPerModel)
					{
						if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
							continue;
						var modifications = await ModelModifications.StartFrom(model);
						foreach(var p in productsPerModel)
						{
                            foreach (var property in input.Properties)
                            {
                                // The same default NewPropVal is passed for every removal.
                                Obtevia.Procedures.PropertyHelper.ModifyProperty(property, defaultValue, modifications, p, Obtevia.MicroIfc.ModificationEnum.Removal);
                            } 
                        }
						// All removals for a model are applied in one call.
						await model.ApplyModification(modifications);
						// Cancellation is checked only after a model's batch is applied, so
						// cancelling never leaves a model partly modified.
						if (await isCanceledWithYield())
						{
							isCanceled = true;
							break;
						}
					}
				}
				catch (Exception e)
				{
					exceptions.Add(e);
				}
				var message = Localization.RemovedProperty;
				// Types are gathered for every grouped model, including models skipped as
				// non-editable.
				var types = await IfcQueryUtils.GetTypes(productPerModel);

				return new ProcedureExecutionResult(message, types, "", errors, exceptions, isCanceled);
			}
		}
	}
}
