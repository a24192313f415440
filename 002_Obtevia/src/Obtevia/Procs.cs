/*
 * Procedures are run through a shared validate-then-execute pipeline, and ProcedureInput is the
 * named parameter bag they read from. The static ProcedureStarted and ProcedureEnded lists are
 * global hooks shared by every procedure. Each Procedure also has its own Validated and Executed
 * callbacks. TryExecute calls Validate, which runs ValidateImplementation and then the Validated
 * callbacks, and then calls Execute. Execute does nothing unless the validation is valid;
 * otherwise it runs the started hooks, ExecuteImplementation, the ended hooks and the Executed
 * callbacks, in that order. The static factory methods return a fresh procedure instance on each
 * call, and the add-classification procedure and its input show a full implementation.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Obtevia.CalculationBasis;
using Obtevia.ProductPredicates;
using System.Threading.Tasks;

namespace Obtevia;

public static partial class Procs
{

    /// <summary>
    /// Global hooks awaited by Execute, one after another in list order, before any procedure's
    /// ExecuteImplementation runs; they get the procedure name and its validated input.
    /// </summary>
    public static List<
     System.Func<
               string, Procs.ProcedureInput,
               Task
           >
        > ProcedureStarted = new List<System.Func<string, Procs.ProcedureInput, Task>>();
    
    /// <summary>
    /// Global hooks awaited after ExecuteImplementation returns; they also get the result. If the
    /// implementation throws, these hooks are not reached for that run.
    /// </summary>
    public static List<
     System.Func<
               string, Procs.ProcedureInput,
               Procs.ProcedureExecutionResult,
               Task
           >
        > ProcedureEnded =
            new List<
                System.Func<
                    string, Procs.ProcedureInput,
                    Procs.ProcedureExecutionResult,
                    Task
                >
            >();

    /// <summary>
    /// Awaits each started hook in turn, so a slow or throwing hook delays or stops the hooks after
    /// it and the procedure itself.
    /// </summary>
    private static async Task OnProcedureStarted(string name, ProcedureInput input)
    {
        if (ProcedureStarted is not null)
        {
            foreach (var started in ProcedureStarted)
            {
                await started!.Invoke(name, input);
            }
        }
    }

    /// <summary>
    /// Same sequential pattern as OnProcedureStarted, but for completion; an exception from one
    /// hook skips the rest and the Executed callbacks.
    /// </summary>
    private static async Task OnProcedureEnded(string name, ProcedureInput input, ProcedureExecutionResult result)
    {
        if (ProcedureEnded is not null)
        {
            foreach (var ended in ProcedureEnded)
            {
                await ended!.Invoke(name, input, result);
            }
        }
    }

  public abstract partial class ProcedureInput
    {
        /// <summary>
        /// Each entry pairs the stored value with the modifier recorded at its last Set; the
        /// modifier alone decides IsSet, so an entry whose value is null still counts as set unless
        /// its modifier is None.
        /// </summary>
        protected Dictionary<string, (object value, ModifiedBy modifier)> ParameterValues = new();

        /// <summary>
        /// Declared per subclass; IsValidParameter reads it to find out whether a parameter has
        /// type Parts.
        /// </summary>
        public abstract IReadOnlyList<(string name, Type type)> ParameterTypes { get; }

        /// <summary>
        /// Returns null both for a missing key and for a stored value that is not a T, because of
        /// the as cast; callers cannot tell the two apart.
        /// </summary>
        public T? GetObject<T>(string name) where T : class
        {
            if (ParameterValues.TryGetValue(name, out var pv))
            {
                return pv.value as T;
            }

            return null;
        }

        /// <summary>
        /// Lets Clone create an instance of the concrete subclass without knowing its type.
        /// </summary>
        protected abstract ProcedureInput GetEmpty();

        public bool IsSet(string name)
        {
            return LastModifiedBy(name) != ModifiedBy.None;
        }

        /// <summary>
        /// A name that was never set reports ModifiedBy.None, which is what makes IsSet false.
        /// </summary>
        public ModifiedBy LastModifiedBy(string name)
        {
            if (ParameterValues.TryGetValue(name, out var pv))
            {
                return pv.modifier;
            }

            return ModifiedBy.None;
        }

        /// <summary>
        /// Caution when setting to null an empty collection should be used.
        /// This is because parameters set to null will be requested from the user.
        /// </summary>
        public void Set(string name, object? value, ModifiedBy modifiedBy)
        {
            // Overwrites any earlier entry for the name, replacing both the value and the
            // modifier; null is stored as is.
            ParameterValues[name] = (value!, modifiedBy);
        }

        /// <summary>
        /// Produces an instance of the same subclass holding the same entries. The value objects
        /// are shared by reference, not copied. When modifierToSet is given, it replaces every
        /// entry's modifier, for example to mark all values as coming from one source.
        /// </summary>
        public ProcedureInput Clone(ModifiedBy? modifierToSet = null)
        {
            var clone = GetEmpty();
            // Clearing makes the clone hold only the copied entries, even if the instance from
            // GetEmpty starts with values.
            clone.ParameterValues.Clear();

            foreach (var (key, value) in ParameterValues)
            {
                if (modifierToSet is not null)
                {
                    clone.ParameterValues[key] = (value.value, (ModifiedBy)modifierToSet);
                }
                else
                {
                    clone.ParameterValues[key] = value;
                }
            }

            return clone;
        }

        /// <summary>
        /// Two inputs match when they have the same key count and each key maps to an Equals-equal
        /// value; both null counts as equal. Modifiers are ignored, so a value set by the user and
        /// the same value set by a procedure still match.
        /// </summary>
        public bool SameParameterValues(ProcedureInput that)
        {
            // Check whether the ParameterValues are the same
            // We however do not compare on modifier

            if (ParameterValues.Count != that.ParameterValues.Count)
            {
                return false;
            }

            foreach (var (key, value) in ParameterValues)
            {
                if (!that.ParameterValues.TryGetValue(key, out var thatValue))
                {
                    return false;
                }
                // This value is non-null while the other is null.
                if (thatValue.value == null && value.value != null)
                {
                    return false;
                }
                // Also catches the case where the other value is non-null and this one is null,
                // since Equals(null) is false.
                if (thatValue.value != null && (!thatValue.value.Equals(value.value)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reports keys of other that are missing here or whose value differs by Equals. Keys that
        /// exist only in this instance are never reported. Example: this {A:1,B:2}, other
        /// {A:1,B:3,C:4} gives [B, C].
        /// </summary>
        public List<string> ChangedParameterValues(ProcedureInput other)
        {

            var changed = new List<string>();
            
            
            foreach (var (key, (value, _)) in other.ParameterValues)
            {
                // The middle clause covers this value null and other non-null; the last covers
                // this non-null with any different value, null included. Both null counts as
                // unchanged.
                if (!ParameterValues.TryGetValue(key, out var thisValue) ||
                    (thisValue is { value: null } && value is not null) ||
                    (thisValue.value is not null && !thisValue.value.Equals(value)))
                {
                    changed.Add(key);
                }
            }

            return changed;
        }

        /// <summary>
        /// Starts from a clone of this input, keeping its modifiers, then copies value and modifier
        /// from other for each listed key. Listed keys that other does not hold are skipped, so a
        /// merge never removes an entry.
        /// </summary>
        public ProcedureInput MergeInChangesFrom(ProcedureInput other, IList<string> changedParameters)
        {
            var merged = Clone();
            foreach (var key in changedParameters)
            {
                if (other.ParameterValues.TryGetValue(key, out var otherValue))
                {
                    merged.Set(key, otherValue.value, otherValue.modifier);
                }
            }

            return merged;
        }

        /// <summary>
        /// One "key: value" line per entry, in dictionary enumeration order; a null value prints as
        /// an empty string after the colon.
        /// </summary>
        public override string ToString()
        {
            var strings = new System.Text.StringBuilder();
            foreach (var (key, value) in ParameterValues)
            {
                strings.AppendLine($"{key}: {value.value}");
            }

            return strings.ToString();
        }
    }

    /// <summary>
    /// Result for one parameter; the defaults mean valid with no message.
    /// </summary>
    public struct ParameterValidation
    {
        public readonly bool Valid;
        public readonly string ValidationMessage;

        public ParameterValidation(bool valid = true, string validationMessage = "")
        {
            Valid = valid;
            ValidationMessage = validationMessage;
        }
    }

    /// <summary>
    /// Outcome of ValidateImplementation. It carries the input that was checked, which Execute
    /// later runs, and optional per-parameter results.
    /// </summary>
    public class ProcedureValidation
    {
        public readonly bool Valid;
        public readonly string ValidationMessage;
        public readonly ProcedureInput ProcedureInput;
        /// <summary>
        /// May be null; IsValidParameter then falls back to type-based and IsSet checks.
        /// </summary>
        public readonly Dictionary<string, ParameterValidation>? ParameterValidation;
        public readonly bool IsCanceled;

        public ProcedureValidation(ProcedureInput procedureInput, bool valid = true, string validationMessage = "", Dictionary<string, ParameterValidation>? parameterValidation = null, bool isCanceled = false)
        {
            Valid = valid;
            ValidationMessage = validationMessage;
            ProcedureInput = procedureInput;
            ParameterValidation = parameterValidation;
            IsCanceled = isCanceled;
        }
        
        

        /// <summary>
        /// An explicit entry wins but is also required to be set, so valid plus unset still reports
        /// invalid. Without an entry, a parameter declared as Parts must hold a non-empty Parts.
        /// Any other parameter only needs to be set.
        /// </summary>
        public ParameterValidation IsValidParameter(string name)
        {
            if (ParameterValidation.IsNullOrEmpty() == false && ParameterValidation.ContainsKey(name))
            {
                return new ParameterValidation(ParameterValidation[name].Valid && ProcedureInput.IsSet(name), ParameterValidation[name].ValidationMessage);
            }

            // A name missing from ParameterTypes yields a default tuple with a null type, so it
            // falls through to the plain IsSet check.
            if (ProcedureInput.ParameterTypes.FirstOrDefault((p) => p.name == name).type is not null && ProcedureInput.ParameterTypes.FirstOrDefault((p) => p.name == name).type == typeof(Parts))
            {
                return new ParameterValidation(!ProcedureInput.GetObject<Parts>(name).IsNullOrEmpty(), $"{name} is not set or empty");

            }

            return new ParameterValidation(ProcedureInput.IsSet(name), $"{name} is not set");
        }
    }

    /// <summary>
    /// Breps to draw for one product, placed by Transform.
    /// </summary>
    public struct PreviewBrepCollection
    {
        public readonly IList<OblaVio.BrepVariants.Brep> Breps;
        public readonly QGuid ProductGuid;
        public readonly Transformation Transform;

        public PreviewBrepCollection(IList<OblaVio.BrepVariants.Brep> breps, QGuid productGuid, Transformation transform)
        {
            Breps = breps;
            ProductGuid = productGuid;
            Transform = transform;
        }
    }

    /// <summary>
    /// Short-lived preview data. One constructor describes new breps and transformed parts; the
    /// other only a transformed model, with every collection left empty.
    /// </summary>
    public struct ProcedurePreview
    {
        public readonly IList<PreviewBrepCollection> NewBreps;
        public readonly Parts TransformedParts;
        public readonly Transformation Transform;
        public readonly Parts ExcludeFromVisibleSelection;
        public readonly bool IsCanceled;
        public readonly Dictionary<GeometryTable.FullSubentPath, Subentity>? SubEntitiesMapping;
        public readonly Model? TransformedModel;

        public ProcedurePreview(IList<PreviewBrepCollection> newBreps, Parts transformedParts, Transformation transform, Parts excludeFromVisibleSelection, Dictionary<GeometryTable.FullSubentPath, Subentity>? subEntitiesMapping = null, bool isCanceled = false)
        {
            NewBreps = newBreps;
            TransformedParts = transformedParts;
            Transform = transform;
            ExcludeFromVisibleSelection = excludeFromVisibleSelection;
            IsCanceled = isCanceled;
            SubEntitiesMapping = subEntitiesMapping;
            TransformedModel = null;
        }

        /// <summary>
        /// Model-only preview: the collections are set to empty values rather than null, so
        /// consumers can enumerate them without null checks.
        /// </summary>
        public ProcedurePreview(Model model, Transformation transform)
        {
            TransformedModel = model;
            Transform = transform;
            NewBreps = Array.Empty<PreviewBrepCollection>();
            TransformedParts = Parts.Empty;
            ExcludeFromVisibleSelection = Parts.Empty;
            IsCanceled = false;
            SubEntitiesMapping = null;
        }

        /// <summary>
        /// Identity transform and empty collections; GeneratePreview returns this by default, and
        /// isCanceled marks a preview that was stopped.
        /// </summary>
        public static ProcedurePreview CreateEmpty(bool isCanceled = false)
        {
            return new ProcedurePreview(Array.Empty<PreviewBrepCollection>(), Parts.Empty, Transformation.Identity, Parts.Empty, null, isCanceled);
        }

        /// <summary>
        /// Brep plus the transform from brep coordinates to global coordinates and the subentity
        /// ids taken from that brep.
        /// </summary>
        public struct Subentity
        {
            public readonly OblaVio.BrepVariants.Brep Brep;
            public readonly Transformation BrepToGlobal;
            public readonly List<GeometryTable.SubentId> SubentIds;

            public Subentity(OblaVio.BrepVariants.Brep brep, Transformation brepToGlobal, List<GeometryTable.SubentId> subentIds)
            {
                Brep = brep;
                BrepToGlobal = brepToGlobal;
                SubentIds = subentIds;
            }
        }
    }
    
/// <summary>
/// Base for all procedures. Validate and TryExecute are the entry points, and subclasses supply
/// ValidateImplementation and ExecuteImplementation.
/// </summary>
public abstract class Procedure
    {
        /// <summary>
        /// Passed to the global hooks and, in the add-classification procedure, to its
        /// ErrorCollection.
        /// </summary>
        public readonly string Name;
        /// <summary>
        /// Per-instance callbacks, null until assigned; Validate awaits them in order after each
        /// validation.
        /// </summary>
        public List<Func<ProcedureValidation, Task>>? Validated;
        public List<Func<ProcedureExecutionResult, Task>>? Executed;

        protected Procedure(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Always runs ValidateImplementation, then hands the same result object to each Validated
        /// callback. Because its fields are readonly, callbacks cannot change what is returned.
        /// </summary>
        public async Task<ProcedureValidation> Validate(
            ProcedureInput input,
            ScopeFilters scopeFilters,
            Func<Task<bool>> isCanceledWithYield 
        )
        {
            var result = await ValidateImplementation(input, scopeFilters, isCanceledWithYield);
            if (Validated is not null)
            {
                foreach (var validated in Validated)
                {
                    await validated!.Invoke(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Override to narrow input down to load boundaries input types.
        /// Execute will only be called with valid ProcedureInput so this can be used to generate breps and property values.
        /// </summary>
        /// <param name="input">The procedure input.</param>
        /// <returns>Validation result.</returns>
        public abstract Task<ProcedureValidation> ValidateImplementation(ProcedureInput input, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield);

        /// <summary>
        /// Override this one and set to true when generating short-lived on-memory changes.
        /// </summary>
        public virtual bool CanGeneratePreview => false;

        /// <summary>
        /// Default returns an empty, non-canceled preview, matching CanGeneratePreview being false.
        /// </summary>
        public virtual async Task<ProcedurePreview> GeneratePreview(ProcedureInput input, Func<Task<bool>> isCanceledWithYield,ScopeFilters scopeFilters, HashSet<GeometryTable.FullSubentPath>? requestedMapping = null)
        {
            return ProcedurePreview.CreateEmpty();
        }

        /// <summary>
        /// Override to execute an procedure.
        /// Execute will only be called with valid ProcedureInput so this can be used to generate breps and property values.
        /// </summary>
        /// <param name="input">The procedure input.</param>
        /// <returns>Execution result.</returns>
        public abstract Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput input, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
            ;

        /// <summary>
        /// Hands execution to Tasks.Schedule instead of awaiting it here; this method is void, so
        /// the caller cannot await the outcome.
        /// </summary>
        public void ScheduleExecute(ProcedureValidation procedureValidation,
            ScopeFilters scopeFilters,
            Func<Task<bool>> isCanceledWithYield)
        {
            Tasks.Schedule(async () =>
            {
                await Execute(procedureValidation, scopeFilters, isCanceledWithYield).ConfigureAwait(true);
            });
        }

        public void ScheduleTryExecute(
            ProcedureInput input,
            ScopeFilters scopeFilters,
            Func<Task<bool>> isCanceledWithYield)
        {
            // Same as ScheduleExecute but validates first, through TryExecute.
            Tasks.Schedule(async () => { await TryExecute(input, scopeFilters, isCanceledWithYield).ConfigureAwait(true); });
        }

        /// <summary>
        /// An invalid validation is silently ignored: no hooks, no implementation and no callbacks
        /// run. Only the input stored in the validation is executed.
        /// </summary>
        public async Task Execute(ProcedureValidation procedureValidation,
            ScopeFilters scopeFilters,
            Func<Task<bool>> isCanceledWithYield)
        {
            if (procedureValidation.Valid)
            {
                await OnProcedureStarted(Name, procedureValidation.ProcedureInput).ConfigureAwait(true);

                var result = await ExecuteImplementation(procedureValidation.ProcedureInput, scopeFilters, isCanceledWithYield);
                
                // Global ended hooks run before the per-instance Executed callbacks.
                await OnProcedureEnded(Name, procedureValidation.ProcedureInput, result).ConfigureAwait(true);
                if (Executed is not null)
                {
                    foreach (var validated in Executed)
                    {
                        await validated!.Invoke(result).ConfigureAwait(true);
                    }
                }
            }
        }
        
        /// <summary>
        /// Validates and executes the same input in one step; an invalid input ends without any
        /// execution.
        /// </summary>
        public async Task TryExecute(ProcedureInput input,
            ScopeFilters scopeFilters,
            Func<Task<bool>> isCanceledWithYield)
        {
            var validation = await Validate(input, scopeFilters, isCanceledWithYield);
            await Execute(validation, scopeFilters, isCanceledWithYield).ConfigureAwait(true);
        }
    }
    
    public static Procedure AddClassificationCode()
        => new AddClassificationCodeProcedure();

    public static Procedure AddLayer()
        => new AddLayerProcedure();

    public static Procedure AddProperty()
        => new AddPropertyProcedure();

    public static Procedure AlignFaces()
        => new AlignFacesProcedure();

    public static Procedure Subtract()
        => new SubtractProcedure();

    public static Procedure ChangeGeneralAttribute()
        => new ChangeGeneralAttributeProcedure();

    public static Procedure ChangeProperty()
        => new ChangePropertyProcedure();

    public static Procedure ConnectLayers()
        => new ConnectLayersProcedure();

    public static Procedure ConnectSlab()
        => new ConnectSlabProcedure();

    public static Procedure ConnectTo()
        => new ConnectToProcedure();

    public static Procedure Copy()
        => new CopyProcedure();

    public static Procedure DeleteParts()
        => new DeletePartsProcedure();

    public static Procedure Explode()
        => new ExplodeProcedure();

    public static Procedure FlipLayers()
        => new FlipLayersProcedure();

    public static Procedure LiftParts()
        => new LiftPartsProcedure();

    public static Procedure ModelMove()
        => new ModelMoveProcedure();

    public static Procedure Move()
        => new MoveProcedure();

    /// <summary>
    /// Returns the product ids of a model not yet touched by the listener's merged forward
    /// modification. Example: guids {A,B,C} with RemovedOrChanged {B} gives {A,C}. With no merged
    /// modification, or one where Any is false, all guids are returned.
    /// </summary>
    private static IEnumerable<QGuid> GetStillToBeMoved(HashSet<QGuid> guidsForModel, ApplyModificationListener listener)
    {
        ModelModifications? forward = listener.MergedModification?.Forward;
        if (forward != null && forward.Any)
        {
            return guidsForModel.Except(forward.GeometryTableModifications.GeometryModifications.RemovedOrChanged);
        }

        return guidsForModel;
    }

    /// <summary>
    /// True for a wall, slab or roof itself, or for a building element part that has at least one
    /// such parent among the parents found under the scope filter; any other product type is false.
    /// </summary>
    private static bool IsConnectMoveProduct(QGuid product, MicroIfc.DeclarationTable.DeclarationTableState declarations, MicroIfc.RelationTable.RelationTableState relations, ScopeFilter scopeFilter)
    {
        if (TypesUtilities.IsWallSlabRoof(declarations, product))
        {
            return true;
        }

        if (!MicroIfc.DeclarationTableStateExtensions.IsOfType(declarations, product, MicroIfc.IfcObjectDefinitionEnum.IfcBuildingElementPart))
        {
            return false;
        }

        return CalculationUtilities.GetAllParents(product, relations, scopeFilter)
            .Any(p => TypesUtilities.IsWallSlabRoof(declarations, p));
    }

    public static Procedure PushPullFace()
        => new PushPullFaceProcedure();

    public static Procedure Reclassify()
        => new ReclassifyProcedure();

    public static Procedure RemoveClassificationCode()
        => new RemoveClassificationProcedure();

    public static Procedure RemoveFaces()
        => new RemoveFacesProcedure();

    public static Procedure RemoveProperty()
        => new RemovePropertyProcedure();

    public static Procedure ReplaceWithLayer()
        => new ReplaceWithLayerProcedure();

    public static Procedure Slice(string procedureName)
        => new SliceProcedure(procedureName);

    public static Procedure SplitInLayers()
        => new SplitInLayersProcedure();

    public static Procedure SplitInLayersWithChains()
        => new SplitInLayersWithChainsProcedure();

    public static Procedure StripToLayers()
        => new StripToLayersProcedure();
    
      /// <summary>
      /// Parameters live in the base dictionary under the constant names below, and each setter
      /// marks the value as set by a procedure.
      /// </summary>
      public class AddClassificationCodeInput : ProcedureInput
    {
        public const string ModelProductsName = "ModelProducts";
        public List<ModelProductReference> ModelProducts
        {
            get => GetObject<List<ModelProductReference>>(ModelProductsName);
            set => Set(ModelProductsName, value, ModifiedBy.Procedure);
        }
        public const string ClassificationCodeName = "ClassificationCode";
        public Library.ClassificationCode ClassificationCode
        {
            get => GetObject<Library.ClassificationCode>(ClassificationCodeName);
            set => Set(ClassificationCodeName, value, ModifiedBy.Procedure);
        }

        /// <summary>
        /// Static and shared by all instances; ParameterTypes exposes it read-only.
        /// </summary>
        private static List<(string name, Type type)> _inputTypes = new()
        {
            (ModelProductsName, typeof(List<ModelProductReference>)),
            (ClassificationCodeName, typeof(Library.ClassificationCode)),
        };

        public override IReadOnlyList<(string name, Type type)> ParameterTypes => _inputTypes;
        protected override ProcedureInput GetEmpty()
        {
            return new AddClassificationCodeInput();
        }

        public AddClassificationCodeInput() : base()
        {
        }
    }

    /// <summary>
    /// A procedure that adds a classification code to a collection of parts, preserving the class hierarchy.
    /// </summary>
    private class AddClassificationCodeProcedure : Procedure
    {
        public AddClassificationCodeProcedure() : base(Localization.ProceduresAddClassificationCode)
        {
        }

        /// <summary>
        /// A null input is replaced by an empty one so the returned validation always carries an
        /// input. The checks run in order, and the first failure gives the message: edit session,
        /// then at least one product, then a classification code.
        /// </summary>
        public override async Task<ProcedureValidation> ValidateImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
        {
            procedureInput ??= new AddClassificationCodeInput();
            var input = procedureInput as AddClassificationCodeInput;

            if (Session.Mode != SessionMode.Edit)
            {
                return new ProcedureValidation(input, false, Localization.ReadOnlySession);
            }
            if (input.ModelProducts == null || !input.ModelProducts.Any())
            {
                return new ProcedureValidation(input, false, "No parts selected");
            }

            if (input.ClassificationCode == null)
            {
                return new ProcedureValidation(input, false, "No classification item selected");
            }

            return new ProcedureValidation(input);
        }

        /// <summary>
        /// Re-checks the edit session, because execution can be scheduled after validation. It then
        /// classifies each model's products separately, collecting exceptions per model so one
        /// failing model does not stop the others. Cancellation is checked after each model.
        /// </summary>
        public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput, ScopeFilters scopeFilters, Func<Task<bool>> isCanceledWithYield)
        {
            var input = procedureInput as AddClassificationCodeInput;

            var affectedParts = new HashSet<Part>();
            var successMessages = new HashSet<string>();
            var errors = new ErrorCollection(Name);
            var exceptions = new List<Exception>();
            if (Session.Mode != SessionMode.Edit)
            {
                errors.AddError(new CalculationError(QLogLevel.Error,
                    Localization.ReadOnlySession, Localization.ReadOnlySession));
                return new ProcedureExecutionResult("", "", "", errors, null, false);
            }
            var isCanceled = false;
            // Groups the references by model and removes duplicate ids. Example: (M1,a), (M1,a),
            // (M2,b) gives M1:{a} and M2:{b}.
            Dictionary<Model, HashSet<QGuid>> guidsPerModel = input.ModelProducts.GroupBy(modelId => modelId.Model).ToDictionary(
                group => group.Key,
                group => group.Select(r => r.ProductId).ToHashSet()
            );
            foreach (var (model, guids) in guidsPerModel)
            {
                // A model that fails the editability check is skipped, but its ids still count
                // when the result types are computed.
                if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                    continue;

                try
                {
                    var relations = await model.GetRelationTable();
                    var scopeFilter = scopeFilters.GetScopeFilter(model);
                    await Procedures.ClassificationHelper.Classify(guids, input.ClassificationCode, model);
                    // Only notice status updates for products without errors
                    var successForGuids = guids.Where(guid => guid.IsValid && !errors.HasErrorsFor(guid));
                    affectedParts.UnionWith(CalculationUtilities.GetLeafProducts(successForGuids, relations, scopeFilter,
                        null)
                        .Select(id => new Part(model, id)));

                    // affectedParts builds up across models, and the message set keeps the success
                    // text at most once.
                    if (affectedParts.Any())
                    {
                        successMessages.Add(Localization.ProceduresAddClassificationHelpToolTipSucceeded);
                    }
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                }

                // Checked after each model, whether it succeeded or threw; remaining models are
                // skipped and the result is flagged canceled.
                if (await isCanceledWithYield())
                {
                    isCanceled = true;
                    break;
                }
            }

            // Types are queried over every grouped model, including models that were skipped or
            // canceled.
            var types = await IfcQueryUtils.GetTypes(guidsPerModel);

            // The description names the classification code. The success messages are joined with
            // commas, and the errors and exceptions gathered above are returned.
            return new ProcedureExecutionResult(
                $"{Localization.ProceduresAddedClassificationCode} {input.ClassificationCode.Name}",
                types,
                string.Join(", ", successMessages),
                errors,
                exceptions, isCanceled);
        }
    }


   public partial class AddLayerInput : ProcedureInput
    {
        /// <summary>
        /// The key the hit point is stored under; its property reads the value as a struct, since
        /// GetObject only handles reference types.
        /// </summary>
        public const string PointOnProductName = "Point on product";
        public GeometryTableQuery.HitWithPath? PointOnProduct
        {
            get => GetStruct<GeometryTableQuery.HitWithPath>(PointOnProductName);
            set => Set(PointOnProductName, value, ModifiedBy.Procedure);
        }
        
        /// <summary>
        /// Key names for the other add-layer parameters; like the one above, they are used as
        /// dictionary keys, so they must match exactly.
        /// </summary>
        public const string ThicknessName = "Thickness";
        public const string MaterialName = "Material";
        public const string MinimalOpeningName = "Minimal opening size";
    }
}
