/*
 * Renames products or changes their description. Validation requires edit mode and at least one
 * product reference. Execution groups the references by model and, for each editable model, stages
 * the chosen change for every product in one ModelModifications. It then applies that modification
 * and records any exception against that model before moving on to the next.
 */
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia;

public static partial class Procs
{
    private class ChangeGeneralAttributeProcedure : Procedure
    {

        public ChangeGeneralAttributeProcedure() : base(Localization.ChangeGeneralAttribute)
        { }
        public async override Task<ProcedureValidation> ValidateImplementation(ProcedureInput? procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
        {
            // A null input becomes an empty one, so validation reports missing references instead
            // of failing.
            procedureInput ??= new ChangeGeneralAttributeInput();
            var input = procedureInput as ChangeGeneralAttributeInput;

            if (Session.Mode != SessionMode.Edit)
            {
                return new ProcedureValidation(input!, false, "Model is not editable");
            }

            if (input!.ProductReferences.IsNullOrEmpty())
            {
                return new ProcedureValidation(input!, false, "No model id's selected");
            }

            return new ProcedureValidation(input, true);
        }

        public async override Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput? procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
        {
            var input = procedureInput as ChangeGeneralAttributeInput;
            var exceptions = new List<Exception>();
            var errors = new ErrorCollection(Name);
            bool isCanceled = false;
            // Grouping by model with a HashSet per group drops duplicate product ids, so each
            // product is changed once per model.
            var productsGroupedByModel = input!.ProductReferences!
                .GroupBy(modelId => modelId.Model)
                .ToDictionary(grp => grp.Key, grp => grp.Select(item => item.ProductId).ToList().ToHashSet());

            foreach ((Model model, HashSet<QGuid> products) in productsGroupedByModel)
            {
                if (ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                {
                    // Failures are caught per model, so the remaining models are still processed.
                    try
                    {
                        ModelModifications modifications = await ModelModifications.StartFrom(model);

                        foreach (var product in products)
                        {
                            // eName goes through the compact string table and eDescription through
                            // the plain string table as an IfcLabel; any other value stages
                            // nothing, yet the empty modification is still applied.
                            if (input.EAttributeToChange is EAttributeToChange.eName)
                            {
                                modifications.PropertyTableModifications.CompactStringDiffs.Add(product, new FullPropertyPathId(EntityPropertyPathEnum.Name), ModificationEnum.Change, PropertyTable.CompactStringProperty.Decompose(input.NewVal));
                            }
                            else if (input.EAttributeToChange is EAttributeToChange.eDescription)
                            {
                                modifications.PropertyTableModifications.StringDiffs.Add(product, new FullPropertyPathId(EntityPropertyPathEnum.Description), ModificationEnum.Change, new PropertyTable.StringProperty(Obtevia.MicroIfc.DefinedTypeEnum.IfcLabel, input.NewVal));
                            }
                        }

                        await model.ApplyModification(modifications);
                    }
                    catch (Exception e)
                    {
                        exceptions.Add(e);
                    }
                    // Polled after each editable model, whether or not it threw.
                    if (await isCanceledWithYield.Invoke())
                    {
                        isCanceled = true;
                        break;
                    }
                }
            }

            // Any value other than eName, including null, is reported as a description change.
            var description = input.EAttributeToChange is EAttributeToChange.eName ? Localization.ChangedName : Localization.ChangedDescription;
            // Types cover all grouped models, including ones skipped as not editable or never
            // reached after cancellation.
            var types = await IfcQueryUtils.GetTypes(productsGroupedByModel);
            return new ProcedureExecutionResult(description, types, "", errors, exceptions, isCanceled);
        }
    }

}
