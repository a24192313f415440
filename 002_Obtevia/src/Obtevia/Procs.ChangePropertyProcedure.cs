/*
 * Applies new property values to products, one requested entry at a time. For each entry, the
 * product references are grouped by model, and every editable model gets its own
 * ModelModifications, which is applied at once. A model can therefore be modified several times,
 * once per entry that touches it. The products that were actually changed are collected per model
 * so the result can report their types.
 */
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using Obtevia.Procedures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia;

public static partial class Procs
{
    private class ChangePropertyProcedure : Procedure
    {
        public ChangePropertyProcedure() : base(Localization.ChangeProperty)
        { }
        public async override Task<ProcedureValidation> ValidateImplementation(ProcedureInput? procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
        {
            procedureInput ??= new ChangePropertyInput();
            var input = procedureInput as ChangePropertyInput;

            if (Session.Mode != SessionMode.Edit)
            {
                return new ProcedureValidation(input!, false, "Model is not editable");
            }

            if (input!.Properties.IsNullOrEmpty())
            {
                return new ProcedureValidation(input!, false, "No model ids selected");
            }

            return new ProcedureValidation(input, true);
        }

        public async override Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput? procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
        {

            var input = procedureInput as ChangePropertyInput;
            var errors = new ErrorCollection(Name);
            var exceptions = new List<Exception>();
            bool isCanceled = false;
            // Collects, across all entries, only the products of editable models; used afterwards
            // to look up types.
            var splitPerModel = new Dictionary<Model, HashSet<QGuid>>();
            
            // One try spans the whole loop, so the first exception stops every remaining entry and
            // model.
            try
            {
                foreach (var (path, val, products) in input!.Properties!)
                {
                    foreach (var (model, productsPerModel) in products
                        .GroupBy(pRef => pRef.Model)
                        .Select(grp => (grp.Key, grp.Select(i => i.ProductId).ToList())).ToList())
                    {
                        if (ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                        {
                            // Merging into an existing set means a product named by several
                            // entries is counted once for its model.
                            if (splitPerModel.TryGetValue(model, out var hashset))
                            {
                                hashset.UnionWith(productsPerModel);
                            }
                            else
                            {
                                splitPerModel[model] = productsPerModel.ToHashSet();
                            }

                            var modelModifications = await ModelModifications.StartFrom(model);
                            foreach (var product in productsPerModel)
                            {
                                PropertyHelper.ModifyProperty(path, val, modelModifications, product, ModificationEnum.Change);
                            }
                            await model.ApplyModification(modelModifications);
                        }
                    }
                    // Cancellation is polled once per property entry, after all its models are
                    // done.
                    if (await isCanceledWithYield.Invoke())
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

            // Falls back to an empty description if the localized text is null.
            var description = Localization.ChangedPropertyOf ?? "";
            var types = await IfcQueryUtils.GetTypes(splitPerModel);
            return new ProcedureExecutionResult(description, types, "", errors, exceptions, isCanceled);
        }
    }

}
