/*
 * Defines the input and procedure that reduce selected layered parts to the components made of one
 * chosen material. Validation checks that the session is in edit mode and that parts and a
 * material are given. It also checks that each selected top-level product is a layered aggregate
 * type and that each model has an equivalent material used by every such product. Execution
 * repeats the per-model lookups and collects, for each top-level product, the children with that
 * material, or the product itself when it has none. It runs a StripToCoreHelper on each set, frees
 * cached geometry and reports the affected IFC types.
 */
using Obtevia.CalculationBasis;
using Obtevia.Library;
using static Obtevia.Library.MaterialTable;
using static Obtevia.MicroIfc.DeclarationTable;
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.Procedures;

namespace Obtevia
{
    public static partial class Procs
    {
        /// <summary>
        /// Stores its two parameters by name in the base class; setting either through its property
        /// marks it as modified by the procedure.
        /// </summary>
        public class StripToLayersInput : ProcedureInput
        {
            public const string MaterialName = "Material";
            public const string PartsName = "Parts";

            public Material Material
            {
                get => GetObject<Material>(MaterialName);
                set => Set(MaterialName, value, ModifiedBy.Procedure);
            }

            public Parts Parts
            {
                get => GetObject<Parts>(PartsName);
                set => Set(PartsName, value, ModifiedBy.Procedure);
            }

            /// <summary>
            /// Lists Parts before Material; the list is static and shared by every instance.
            /// </summary>
            private static List<(string name, Type type)> _inputTypes = new List<(string, Type)> { (PartsName, typeof(Parts)), (MaterialName, typeof(Material)) };

            public override IReadOnlyList<(string name, Type type)> ParameterTypes => _inputTypes;

            /// <summary>
            /// Returns a new instance with no parameters set.
            /// </summary>
            protected override ProcedureInput GetEmpty()
            {
                return new StripToLayersInput();
            }
        }

        internal class StripToLayersProcedure : Procedure
        {
            public StripToLayersProcedure() : base(Localization.ProceduresStripToCore)
            {
            }

            /// <summary>
            /// Collects failures rather than stopping at the first one. Each failure adds a message
            /// and records it against Parts or Material. A later failure on the same parameter
            /// overwrites the earlier entry, while all messages are joined by newlines into the
            /// result.
            /// </summary>
            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                // A null input becomes an empty one, so the checks below report missing parts and
                // material instead of dereferencing null.
                procedureInput ??= new StripToLayersInput();
                var input = procedureInput as StripToLayersInput;

                // Outside edit mode, validation fails at once without checking any parameter.
                if (Session.Mode != SessionMode.Edit)
                {
                    return new ProcedureValidation(input, false, Localization.ReadOnlySession);
                }

                Dictionary<string, ParameterValidation> parameterValidations = new Dictionary<string, ParameterValidation>();
                var validationMessages = new List<string>();

                if (input.Parts == null || !input.Parts.Any())
                {
                    validationMessages.Add(Localization.NoPartsSelected);
                    parameterValidations[StripToLayersInput.PartsName] = new ParameterValidation(false, validationMessages.Last());
                }

                if (input.Material == null)
                {
                    validationMessages.Add(Localization.NoMaterialSet);
                    parameterValidations[StripToLayersInput.MaterialName] = new ParameterValidation(false, validationMessages.Last());
                }

                if (input.Parts != null)
                {
                    var guidsPerModel = input.Parts.SplitPerModel();
                    foreach ((Model model, var guids) in guidsPerModel)
                    {
                        DeclarationTableState declarations = await model.GetDeclarationTable();
                        RelationTableState relations = await model.GetRelationTable();

                        var scopeFilter = scopeFilters.GetScopeFilter(model);
                        // The selected guids are reduced to top-level products under the model's
                        // scope filter, and only those are checked below.
                        var topLevelProducts = CalculationUtilities.GetCompleteTopLevelProducts(guids, declarations, relations, scopeFilter);
                        if (topLevelProducts.Any())
                        {
                            foreach (var guid in topLevelProducts)
                            {
                                // One product that is not a type with layers, or not an aggregate,
                                // fails the Parts check. The break skips the remaining products of
                                // this model, but the material check still runs.
                                if (LayerUtilities.ValidTypeWithLayers(guid, declarations) == false || CalculationUtilities.IsAggregate(guid, relations, scopeFilter) == false)
                                {
                                    validationMessages.Add(Localization.ProceduresLayerSelectionFilterAll);
                                    parameterValidations[StripToLayersInput.PartsName] = new ParameterValidation(false, validationMessages.Last());
                                    // jump to next parameter
                                    break;
                                }
                            }
                        }

                        if (input.Material != null)
                        {
                            Material materialToCheck = null;
                            var materials = await model.GetMaterials();
                            // The input material may come from another model, so it is matched
                            // against this model's material table; null means this model has no
                            // equivalent.
                            materialToCheck = materials.GetEquivalentMaterial(input.Material);

                            if (materialToCheck == null)
                            {
                                validationMessages.Add(Localization.ProceduresStripToCoreNoSharedSingleMaterial);
                                parameterValidations[StripToLayersInput.MaterialName] = new ParameterValidation(false, validationMessages.Last());
                            }
                            else
                            {
                                // Every top-level product needs at least one part in the material,
                                // and the first product without one fails the check.
                                foreach (var product in topLevelProducts)
                                {
                                    if (await HasPartWithMaterial(product, materialToCheck, model, scopeFilter) == false)
                                    {
                                        validationMessages.Add(Localization.ProceduresStripToCoreNoSharedSingleMaterial);
                                        parameterValidations[StripToLayersInput.MaterialName] = new ParameterValidation(false, validationMessages.Last());
                                        break;
                                    }
                                }
                            }

                            // Once the material check fails for one model, the remaining models
                            // are skipped, and so are their Parts checks.
                            if (parameterValidations.ContainsKey(StripToLayersInput.MaterialName))
                            {
                                break;
                            }
                        }
                    }
                }

                if (validationMessages.IsNullOrEmpty() == false)
                {
                    var message = string.Join("\n", validationMessages);
                    return new ProcedureValidation(input, false, message, parameterValidations);
                }

                return new ProcedureValidation(input, true, "");
            }

            /// <summary>
            /// Models that fail CheckEditableModel get an error and are skipped. An exception in
            /// one model is collected, and the loop goes on with the next model.
            /// </summary>
            public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                var input = procedureInput as StripToLayersInput;

                ErrorCollection errors = new ErrorCollection(Name);
                var exceptions = new List<Exception>();
                bool isCanceled = false;

                var guidsPerModel = input.Parts.SplitPerModel();
                foreach ((Model model, var guids) in guidsPerModel)
                {
                    if (model.CheckEditableModel(errors))
                    {
                        try
                        {
                            var scopeFilter = scopeFilters.GetScopeFilter(model);
                            var declarations = await model.GetDeclarationTable();
                            var relations = await model.GetRelationTable();

                            // The material is matched per model as in validation. Each entry of
                            // partsToStripTo holds one top-level product's parts and is passed to
                            // the helper as a separate run.
                            var materialToStrip = (await model.GetMaterials()).GetEquivalentMaterial(input.Material);
                            var partsToStripTo = await GetPartsToStripTo(CalculationUtilities.GetCompleteTopLevelProducts(guids, declarations, relations, scopeFilter), materialToStrip, model, scopeFilter);
                            var helper = new StripToCoreHelper(model);
                            foreach (var parts in partsToStripTo)
                            {
                                await helper.Run(parts, scopeFilter, errors);
                            }

                            // Releases the model's cached brep memory after its edits, when
                            // geometry is ready.
                            if (model.TryGetReadyGeometry(out var geometry))
                            {
                                geometry.FreeBrepMemory();
                            }
                        }
                        catch (Exception e)
                        {
                            exceptions.Add(e);
                        }

                        // Cancellation is checked once per editable model after its work, so the
                        // model in progress finishes before the loop stops.
                        if (await isCanceledWithYield() == true)
                        {
                            isCanceled = true;
                            break;
                        }
                    }
                }

                // Affected types are gathered for all selected models, including ones skipped or
                // not reached after a cancel.
                var affectedIfcTypes = await IfcQueryUtils.GetTypes(guidsPerModel);
                // The description joins the stripped text, the material name and the layer text;
                // the success message is left empty.
                return new ProcedureExecutionResult(Localization.ProceduresStripped + " " + input.Material.Name + " " + Localization.Layer,
                    affectedIfcTypes, "", errors, exceptions, isCanceled);
            }

            /// <summary>
            /// A product with no children is tested itself; otherwise any descendant returned by
            /// GetAllChildren with the material counts. Materials are compared with ==, so the
            /// result follows Material's equality.
            /// </summary>
            private static async Task<bool> HasPartWithMaterial(QGuid product, Material material, Model model, ScopeFilter scopeFilter)
            {
                var relations = await model.GetRelationTable();
                var materialTable = await model.GetMaterials();
                var allChildren = CalculationUtilities.GetAllChildren(product, relations, scopeFilter);
                if (allChildren.Count == 0)
                {
                    return materialTable.GetMaterial(product) == material;
                }
                else
                {
                    return allChildren.Any(guid => materialTable.GetMaterial(guid) == material);
                }
            }

            /// <summary>
            /// Mirrors HasPartWithMaterial, with one result entry per top-level product in input
            /// order. A childless product with the material becomes a one-element set; otherwise
            /// the set holds its descendants with the material. A childless product of another
            /// material yields an empty set, because allChildren is empty there.
            /// </summary>
            private static async Task<IList<IEnumerable<QGuid>>> GetPartsToStripTo(IEnumerable<QGuid> topLevelProducts, Material material, Model model, ScopeFilter scopeFilter)
            {
                var relations = await model.GetRelationTable();
                var materialTable = await model.GetMaterials();
                var result = new List<IEnumerable<QGuid>>();
                foreach (var prod in topLevelProducts)
                {
                    var allChildren = CalculationUtilities.GetAllChildren(prod, relations, scopeFilter);
                    if (allChildren.Count == 0 && materialTable.GetMaterial(prod) == material)
                    {
                        result.Add(Std.ToEnumerable(prod));
                    }
                    else
                    {
                        result.Add(allChildren.Where(p => materialTable.GetMaterial(p) == material).ToArray());
                    }
                }
                return result;
            }
        }
    }
}
