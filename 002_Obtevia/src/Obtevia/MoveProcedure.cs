/*
 * Moves the selected parts by a transformation given in global coordinates. MoveInput stores three
 * named parameters through the base class's getters and setters, and ParameterTypes lists them
 * with their types. Validation requires an editable session and all three parameters. The preview
 * keeps a CopyMovePreviewState and rebuilds it only when it no longer fits the parts, the
 * connection toggle or the requested mapping. Execution handles one model at a time and moves in
 * stages: connected products first, then windows and doors with their hosts when the toggle is on,
 * then whatever leaves are left, using an ApplyModificationListener to find what has already
 * moved.
 */
using Obtevia.CalculationBasis;
using Obtevia.Procedures;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public static partial class Procs
    {
        public class MoveInput : Procs.ProcedureInput
        {
            /// <summary>
            /// These constants are the keys under which the base class stores each value, and the
            /// same names appear in _inputTypes.
            /// </summary>
            public const string PartsName = nameof(Parts);
            public const string TransformationName = nameof(Transformation);
            public const string AdjustEnvironmentName = nameof(AdjustEnvironment);

            /// <summary>
            /// Parts is read as an object, while Transformation and AdjustEnvironment are read as
            /// structs, so all three return null when unset.
            /// </summary>
            public Parts? Parts { get => GetObject<Parts>(PartsName); set => Set(PartsName, value); }
            public TransformSRT? Transformation { get => GetStruct<TransformSRT>(TransformationName); set => Set(TransformationName, value); }
            public Procs.ToggleInput? AdjustEnvironment { get => GetStruct<Procs.ToggleInput>(AdjustEnvironmentName); set => Set(AdjustEnvironmentName, value); }

            public override IReadOnlyList<(string name, Type type)> ParameterTypes => _inputTypes;
            protected override ProcedureInput GetEmpty() => new MoveInput();

            /// <summary>
            /// This static list is shared by every instance and pairs each parameter name with its
            /// declared type; the two struct parameters are declared nullable.
            /// </summary>
            private static List<(string name, Type type)> _inputTypes =
            [
                (PartsName, typeof(Parts)),
                (TransformationName, typeof(TransformSRT?)),
                (AdjustEnvironmentName, typeof(Procs.ToggleInput?))
            ];
        }

        #region Procedures

        private class MoveProcedure() : Procedure(Localization.ProceduresMove)
        {
            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            {
                // A null input becomes an empty MoveInput, so the checks below report every
                // missing parameter instead of dereferencing null.
                procedureInput ??= new MoveInput();

                var input = procedureInput as MoveInput;

                // The edit-mode check comes first and returns a single message with no
                // per-parameter entries.
                if (Session.Mode != SessionMode.Edit)
                    return new ProcedureValidation(input, false, Localization.ReadOnlySession);

                var errorDictionary = new Dictionary<string, ParameterValidation>();
                var errorList = new List<string>();
                // An empty parts collection is rejected the same way as a missing one.
                if (input.Parts == null || !input.Parts.Any())
                {
                    errorList.Add(Localization.NoPartsSelected);
                    // errorList.Last() is the message just added, so the per-parameter entry and
                    // the joined summary use the same text.
                    errorDictionary[MoveInput.PartsName] = new ParameterValidation(false, errorList.Last());
                }
                if (input.Transformation == null)
                {
                    errorList.Add(Localization.NoTransformationSpecified);
                    errorDictionary[MoveInput.TransformationName] = new ParameterValidation(false, errorList.Last());
                }
                if (input.AdjustEnvironment == null)
                {
                    errorList.Add(Localization.NoAdjustEnvironmentSet);
                    errorDictionary[MoveInput.AdjustEnvironmentName] = new ParameterValidation(false, errorList.Last());
                }
                // All missing parameters are reported together: the messages are joined with
                // newlines, and the dictionary maps each failing parameter name to its message.
                if (!errorList.IsNullOrEmpty())
                    return new ProcedureValidation(input, false, String.Join("\n", errorList), errorDictionary);

                return new ProcedureValidation(input, true, "");
            }

            public override bool CanGeneratePreview => true;

            /// <summary>
            /// The preview state is cached on the procedure instance and starts empty, so the first
            /// preview always builds a new one.
            /// </summary>
            private CopyMovePreviewState _previewState = CopyMovePreviewState.CreateEmpty(false);

            public override async Task<ProcedurePreview> GeneratePreview(ProcedureInput procedureInput,
                Func<Task<bool>> isCanceledWithYield,
                ScopeFilters scopeFilters,
                HashSet<GeometryTable.FullSubentPath>? requestedMapping = null)
            {
                var input = (MoveInput)procedureInput;

                // A missing transformation or missing parts gives an empty preview, and a
                // cancellation between the two checks does too.
                if (input.Transformation == null)
                    return ProcedurePreview.CreateEmpty(false);

                if (await isCanceledWithYield())
                    return ProcedurePreview.CreateEmpty(false);

                if (input.Parts == null)
                    return ProcedurePreview.CreateEmpty(false);

                // The toggle counts as on only when it is set and its inner Value is true; an
                // unset toggle means connections are not kept.
                var keepConnections = input.AdjustEnvironment != null && input.AdjustEnvironment.Value.Value;

                // The transformation is not part of the compatibility check. Changing only the
                // transformation reuses the cached state, while changing the parts, the toggle or
                // the requested mapping rebuilds it.
                if (!_previewState.IsCompatibleWith(input.Parts, keepConnections, requestedMapping))
                {
                    var previewState = await CopyMovePreview.GeneratePreview(
                        input.Parts, 
                        input.AdjustEnvironment != null && input.AdjustEnvironment.Value.Value, 
                        isCanceledWithYield, 
                        scopeFilters, 
                        requestedMapping);

                    _previewState = previewState;
                }
                // The cached state is rendered with the current transformation, which keeps
                // repeated previews of a moving transformation cheap.
                return await _previewState.GeneratePreview(input.Transformation.Value);
            }

            public override async Task<ProcedureExecutionResult> ExecuteImplementation(
                ProcedureInput procedureInput,
                ScopeFilters scopeFilters,
                Func<Task<bool>> isCanceledWithYield)
            {
                var input = (MoveInput)procedureInput;
                var errors = new ErrorCollection(Name);
                var isCanceled = false;
                var exceptions = new List<Exception>();


                // Parts are grouped per model, and each model is handled on its own. A model that
                // fails CheckEditableModel adds its error to errors and is skipped.
                var partsPerModel = input.Parts.SplitPerModel();
                foreach (var (model, guidsForModel) in partsPerModel)
                {
                    if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                        continue;

                    try
                    {
                        var declarations = await model.GetDeclarationTable();
                        var relations = await model.GetRelationTable();

                        await model.GetGeometryCache();
                        var geomTable = await model.GetGeometry();

                        await model.GetSpatialTree();

                        var scopeFilter = scopeFilters.GetScopeFilter(model);

                        // A missing transformation records an error and jumps straight to the next
                        // model, which also skips the cancellation check after the try block.
                        if (input.Transformation == null)
                        {
                            errors.AddError(new CalculationError(Obtevia.QLogLevel.Error, "No transformation specified for MoveProcedure"));
                            continue;
                        }

                        var modelToGlobal = geomTable.GetModelToGlobalTransform();
                        var globalToModel = modelToGlobal.Invert();

                        // The global transformation is wrapped between model-to-global and its
                        // inverse. Model coordinates are taken to global space, moved there, and
                        // brought back, so the resulting transform can be applied directly to
                        // model geometry.
                        var modelTransform = globalToModel.ConcatenateAfter(input.Transformation.Value.ConcatenateAfter(modelToGlobal));

                        var keepConnections = input.AdjustEnvironment != null && input.AdjustEnvironment.Value.Value;
                        HashSet<QGuid> connectedGuids;
                        // With the toggle on, the guids returned by ConnectedMoveFilter become the
                        // candidates for moving with their connections. With it off, the set is
                        // empty, so the connected stage does nothing.
                        if (keepConnections)
                            connectedGuids = await ConnectedMoveFilter(guidsForModel, model, scopeFilter);
                        else
                            connectedGuids = [];
                        // Only complete top-level products built from the connected guids and
                        // passing the scope filter are moved as connected groups.
                        var completeTopLevelProducts = CalculationUtilities.GetCompleteTopLevelProducts(connectedGuids, declarations, relations, scopeFilter).ToArray();

                        // The moves change leaves, so selected parents are compared through theirs.
                        var leavesForModel = CalculationUtilities.GetLeafProducts(guidsForModel, relations, scopeFilter).ToHashSet();
                        // The listener spans every move stage. GetStillToBeMoved compares the
                        // selected leaves against it after each stage, so a part moved by an
                        // earlier stage is not moved again.
                        using (var listener = new ApplyModificationListener(model))
                        {
                            // Move connected parts
                            if (!completeTopLevelProducts.IsNullOrEmpty())
                            {
                                await MoveHelper.MoveConnected(completeTopLevelProducts, modelTransform, model,
                                    scopeFilter, errors, isCanceledWithYield, null, true);
                            }

                            if (await isCanceledWithYield())
                            {
                                // A break here leaves both the using block and the model loop, so
                                // the remaining stages and models are skipped and the listener is
                                // disposed.
                                isCanceled = true;
                                break;
                            }

                            // Get parts that did not move via connection
                            var stillToBeMoved = GetStillToBeMoved(leavesForModel, listener);
                            
                            if (await isCanceledWithYield())
                            {
                                isCanceled = true;
                                break;
                            }

                            // Move connected doors/windows with their hosting walls
                            if (keepConnections)
                            {
                                // From the leaves still unmoved, only complete top-level products
                                // that are windows or doors are collected for the host-aware
                                // mover.
                                var windowsAndDoors = CalculationUtilities.GetCompleteTopLevelProducts(stillToBeMoved, declarations, relations,
                                    scopeFilter, guid => TypesUtilities.IsWindowOrDoor(declarations, guid));


                                if (windowsAndDoors.Count > 0)
                                {
                                    if (await isCanceledWithYield())
                                    {
                                        isCanceled = true;
                                        break;
                                    }

                                    var mover = new Procedures.WindowDoorMover();
                                    // The mover runs only if Initialize succeeds. The leftover set
                                    // is then recomputed so that windows and doors moved with
                                    // their walls drop out of the final stage.
                                    if (await mover.Initialize(windowsAndDoors, model, scopeFilter))
                                    {
                                        await mover.MoveProducts(modelTransform, isCanceledWithYield, scopeFilter, true, errors);
                                        stillToBeMoved = GetStillToBeMoved(leavesForModel, listener);
                                    }
                                }
                            }

                            if (await isCanceledWithYield())
                            {
                                isCanceled = true;
                                break;
                            }

                            // Move rest
                            await CopyMoveUtilities.MoveAllLeafProducts(stillToBeMoved, modelTransform, model, scopeFilter, null);

                            // Brep memory is released only when the model's geometry is ready.
                            if (model.TryGetReadyGeometry(out var geom)) geom.FreeBrepMemory();
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception is recorded for this model, and the loop goes on to the
                        // cancellation check and the next model.
                        exceptions.Add(ex);
                    }

                    if (await isCanceledWithYield())
                    {
                        isCanceled = true;
                        break;
                    }
                }

                var returnMessage = Localization.Moved ?? "";
                // The result types are computed from every model's parts, including models that
                // were skipped or failed.
                var types = await IfcQueryUtils.GetTypes(partsPerModel);
                return new ProcedureExecutionResult(returnMessage, types, "", errors, exceptions, isCanceled);
            }
        }



        #endregion
    }
}
