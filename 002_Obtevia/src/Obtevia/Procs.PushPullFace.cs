/*
 * Offsets one face of a part by a signed distance in meters, as a push or pull. PushPullInput
 * holds the face path and the offset under named parameters. The procedure caches a State with the
 * part, its base brep and its transformation, and the face path. Preview and execution refresh
 * this state through SetState whenever KeepState rejects it for the current input. The preview
 * offsets the face on the cached brep in its local units and places the result with the
 * model-to-global transform. Execution applies the same offset through DirectGeometryChange and
 * frees brep memory afterward.
 */
using Obtevia.CalculationBasis;
using Obtevia.Procedures;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public static partial class Procs
    {
        public class PushPullInput : Procs.ProcedureInput
        {
            public const string FacePathName = nameof(FacePath);
            public const string SignedOffsetName = nameof(SignedOffset);

            /// <summary>
            /// Both values are read as structs, so each returns null when unset.
            /// </summary>
            public GeometryTable.FullSubentPath? FacePath { get => GetStruct<GeometryTable.FullSubentPath>(FacePathName); set => Set(FacePathName, value); }
            public double? SignedOffset { get => GetStruct<double>(SignedOffsetName); set => Set(SignedOffsetName, value); }

            public override IReadOnlyList<(string name, Type type)> ParameterTypes => _inputTypes;
            protected override ProcedureInput GetEmpty() => new PushPullInput();

            /// <summary>
            /// The static list pairs each parameter name with its nullable type and is shared by
            /// all instances.
            /// </summary>
            private static readonly List<(string name, Type type)> _inputTypes =
            [
                (FacePathName, typeof(GeometryTable.FullSubentPath?)),
                (SignedOffsetName, typeof(double?)),
            ];
        }

        #region Procedures

        private partial class PushPullFaceProcedure() : Procedure(Localization.ProceduresPushPull)
        {
            #region State

            /// <summary>
            /// The state is cached across validation, preview and execution; when it is null, the
            /// preview is empty and execution reports an error.
            /// </summary>
            private State? _state;

            #endregion

            #region Validation & Preview
            public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput,
                ScopeFilters scopeFilters,
                Func<Task<bool>> isCanceledWithYield)
            {
                procedureInput ??= new PushPullInput();

                var input = procedureInput as PushPullInput;

                if (Session.Mode != SessionMode.Edit)
                {
                    // Every failing check calls ResetState before the errors are returned, so an
                    // incomplete input never keeps the cached state from an earlier one.
                    ResetState();
                    return new ProcedureValidation(input, false, "Model is not editable");
                }

                var errorDictionary = new Dictionary<string, ParameterValidation>();
                var errorList = new List<string>();

                // The face path and the offset are checked independently, so both errors can be
                // reported together.
                if (input.FacePath == null)
                {
                    ResetState();
                    errorList.Add("No face path specified");
                    errorDictionary[PushPullInput.FacePathName] = new ParameterValidation(false, errorList.Last());
                }
                if (input.SignedOffset == null)
                {
                    ResetState();
                    errorList.Add("No offset specified");
                    errorDictionary[PushPullInput.SignedOffsetName] = new ParameterValidation(false, errorList.Last());
                }

                if (!errorList.IsNullOrEmpty())
                    return new ProcedureValidation(input, false, String.Join("\n", errorList), errorDictionary);

                return new ProcedureValidation(input, true, "");
            }
            public override bool CanGeneratePreview => true;

            public override async Task<ProcedurePreview> GeneratePreview(ProcedureInput procedureInput,
                Func<Task<bool>> isCanceledWithYield,
                ScopeFilters scopeFilters,
                HashSet<GeometryTable.FullSubentPath>? requestedMapping = null)
            {
                var input = (PushPullInput)procedureInput;

                // The state is refreshed only when KeepState rejects the current one; if it is
                // still null afterward, the preview is empty.
                if (!KeepState(input))
                    await SetState(input);

                if (_state == null)
                    return ProcedurePreview.CreateEmpty(false);

                var geomTable = await _state.Value.Part.Model.GetGeometry();
                var brep = _state.Value.BaseBrep.Brep;
                var toWorld = _state.Value.BaseBrep.Transformation;
                // we first assume that the transfomation scale is one
                // after we get the brep from the face id in local coordinates we can rescale base on the actual factor
                var offsetInWorld = input.SignedOffset!.Value * geomTable.OneMeter;
                // The world offset is divided by the absolute scale of the brep's transformation
                // to get local brep units. For example, 0.2 m with OneMeter 1000 is 200, and a
                // scale of 2 gives 100. Using the absolute value keeps the sign of the offset, so
                // push and pull stay distinct.
                var offsetForBrep = offsetInWorld / Math.Abs(toWorld.Scale);

                try
                {
                    // Only the face named by the state's subentity id is offset; the rest of the
                    // brep follows from the offset operation.
                    var previewBrep = await OblaVio.LocalOperations.FaceOffset.OffsetFaces(brep,
                        [_state.Value.FaceFSP.SubentId.Id], offsetForBrep,
                        isCanceledWithYield);

                    if (await isCanceledWithYield())
                        return ProcedurePreview.CreateEmpty(true);

                    var toGlobal = geomTable.GetModelToGlobalTransform();
                    // The preview transform takes brep-local coordinates to the model with
                    // toWorld, then to global space with the model-to-global transform.
                    toGlobal = toGlobal.ConcatenateAfter(toWorld);

                    Transformation previewTransform = toGlobal.ToTransformation();

                    var fullyMovedBreps = new PreviewBrepCollection(
                    [
                        previewBrep
                    ],
                    _state.Value.FaceFSP.ProductGuid,
                    previewTransform);

                    // The collection is built before this check, but an empty offset result still
                    // yields an empty preview.
                    if (previewBrep.IsEmpty())
                        return ProcedurePreview.CreateEmpty(false);

                    Dictionary<GeometryTable.FullSubentPath, Procs.ProcedurePreview.Subentity>? subEntities = null;
                    // Subentity data for the moved face is built only when the caller requested a
                    // mapping that includes this face path.
                    if (requestedMapping != null && requestedMapping.Contains(_state.Value.FaceFSP))
                    {
                        subEntities = new();
                        subEntities.Add(_state.Value.FaceFSP, new Procs.ProcedurePreview.Subentity(
                            previewBrep,
                            previewTransform,
                            GetMovedFaces(brep, _state.Value.FaceFSP, previewBrep, offsetForBrep)));
                    }

                    // The preview shows the offset brep, passes Parts.Empty with an identity
                    // transform, and lists the edited part in its own parts set.
                    var preview =
                        new Procs.ProcedurePreview([fullyMovedBreps],
                            Parts.Empty,
                            Transformation.Identity,
                            Parts.Create([_state.Value.Part]),
                            subEntities);

                    return preview;
                }
                catch
                {
                    // Any exception from the offset or preview assembly gives an empty preview
                    // instead of propagating to the caller.
                    return ProcedurePreview.CreateEmpty(false);
                }
            }
            #endregion
            #region Move Executionclass
            public override async Task<ProcedureExecutionResult> ExecuteImplementation(
                ProcedureInput procedureInput,
                ScopeFilters scopeFilters,
                Func<Task<bool>> isCanceledWithYield)
            {
                var input = (PushPullInput)procedureInput;

                // Execution refreshes the state the same way as the preview, so it does not depend
                // on a preview having run.
                if (!KeepState(input))
                    await SetState(input);

                var errors = new ErrorCollection(Name);
                Exception? exception = null;
                if (_state == null)
                {
                    errors.AddError(new CalculationError(Obtevia.QLogLevel.Error, "Invalid state for PushPullFace"));
                    return new ProcedureExecutionResult("", "", "", errors);
                }

                var model = _state.Value.Part.Model;
                // The model is taken from the cached part and must still be editable; if not, the
                // editability check's error is returned.
                if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                    return new ProcedureExecutionResult("", "", "", errors);

                var isCanceled = false;
                try
                {
                    var geomTable = await model.GetGeometry();
                    var offsetInWorld = input.SignedOffset!.Value * geomTable.OneMeter;
                    // The callback gets each brep with its face ids and transform and uses the
                    // same unit conversion as the preview. When the offset result is empty, it
                    // returns the original brep, so the face stays as it was.
                    await DirectGeometryChange.ExecuteFaceOperation(
                        [_state.Value.FaceFSP], 
                        async (b, faces, toWorld, originalPath) =>
                        {
                            var result = await OblaVio.LocalOperations.FaceOffset.OffsetFaces(b, faces, offsetInWorld / Math.Abs(toWorld.Scale), isCanceledWithYield);
                            return result.IsEmpty() ? b : result;
                        }, model, errors);

                    if (model.TryGetReadyGeometry(out var geom)) geom.FreeBrepMemory();

                    // Cancellation is read only after the change is applied and is reported in the
                    // result.
                    isCanceled = await isCanceledWithYield();
                }
                catch (Exception ex)
                {
                    exception = ex;
                }

                // The part's declaration is looked up after the try block, even when the operation
                // threw, and its IFC category names the result's type.
                var declarationTable = await model.GetDeclarationTable();
                var type = declarationTable.Get(_state.Value.Part.PartId);

                var message = Localization.ProceduresPushPull ?? "";
                return new ProcedureExecutionResult(message, IfcQueryUtils.CleanUpCategoryName(type.AsIfcObjectDefinitionEnum.ToString()), "", errors,
                    exception == null ? null : [exception],
                    isCanceled);
            }

            #endregion
        }
        #endregion
    }
}
