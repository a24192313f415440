/*
 * Holds a model's base tables (geometry, metadata, classification, materials, declarations,
 * relations, properties, units, planning) behind IAsyncValue wrappers, and keeps derived data
 * (geometry cache, spatial tree, snap targets, geometry meshes, LOD tree) in step with edits.
 * ModelMaster either reads each table through a ModelDataProvider or wraps tables passed in as
 * constants, and applies grouped edits table by table. Model adds derived segments, each with a
 * load function and a create fallback. Its ApplyModification first edits the base tables, pairs
 * the input with their results, then updates every segment in a fixed order and awaits each
 * subscribed handler in turn. Part pairs a model instance with a part id as a value key.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Obtevia.Library;
using System.Linq;
using System.Numerics;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;
using Obtevia.MeshModel;

namespace Obtevia {
    public class Model : ModelMaster {
        /// <summary>
        /// Assigned only by the provider constructor, so a Model built from in-memory tables keeps
        /// this null.
        /// </summary>
        public readonly ObjectProvider<MaterialMeshValue> MeshProvider;

        /// <summary>
        /// Not readonly because SetLodTree and SetGeometryMeshes swap in whole new segments; each
        /// is built through CreateLazyDerivedDataSegment so it is tied to this model.
        /// </summary>
        private LazyDerivedDataSegment<GeometryCache> _geometryCache;
        private LazyDerivedDataSegment<SpatialIfcTree> _spatialTree;
        private LazyDerivedDataSegment<SnapTargetsCache> _snapTargetsCache;
        private LazyDerivedDataSegment<GeometryMeshTable> _geometryMeshes;
        private LazyDerivedDataSegment<LodTree> _lodTree;

        /// <summary>
        /// Handlers run one after another, only after every derived segment has been updated; if
        /// one throws, later handlers are skipped and the exception leaves ApplyModification.
        /// </summary>
        public readonly List<Func<BidirectionalModification, Task>> ModificationAppliedEvent = new List<Func<BidirectionalModification, Task>>();

        #region Constructors
        /// <summary>
        /// In-memory path: with no load function every segment is computed from this model's tables
        /// by its create function, so the loading events never fire for derived data; Name is set
        /// to id, which defaults to an empty string.
        /// </summary>
        public Model(DeclarationTableState declarations, RelationTableState relations, PropertyTableState properties, GeometryTable geometry, GeometryMetaDataTable geometryMetaData, ClassificationTable classificationSystem, MaterialTable materials, UnitTable units, bool highEffortUpdate = false, string id = "")
            : base(declarations, relations, properties, geometry, geometryMetaData, classificationSystem, materials, units, id)
        {
            // highEffortUpdate reaches only the geometry cache and snap targets here; the spatial
            // tree always gets false.
            _geometryCache = CreateLazyDerivedDataSegment<GeometryCache>(null, async () => await GeometryCache.Create(this, highEffortUpdate));
            _spatialTree = CreateLazyDerivedDataSegment<SpatialIfcTree>(null, async () => await SpatialIfcTree.Create(this, false));
            _snapTargetsCache = CreateLazyDerivedDataSegment<SnapTargetsCache>(null, async () => await SnapTargetsCache.Create(this, highEffortUpdate));

            // GeometryMeshTable.Create is synchronous; the async lambda only adapts it to
            // Func<Task<T>>.
            _geometryMeshes = CreateLazyDerivedDataSegment<GeometryMeshTable>(null, async () => GeometryMeshTable.Create(this));
            _lodTree = CreateLazyDerivedDataSegment<LodTree>(null, async () => await LodTreeBuilder.Create(this));
        }

        /// <summary>
        /// Provider path: each segment first tries to read stored data and falls back to building
        /// it from the model when that read throws.
        /// </summary>
        public Model(ModelDataProvider modelDataProvider, string name, string id, bool multithreaded, bool highEffortUpdate) : base(modelDataProvider, name, id) {
            _geometryCache = CreateLazyDerivedDataSegment(
                async () => await GeometryCache.Load(modelDataProvider, highEffortUpdate),
                async () => await GeometryCache.Create(this, highEffortUpdate)
            );
            // Load and create are the same call, so the spatial tree is always computed; the
            // loading events still fire around it, and a failure runs the computation a second
            // time.
            _spatialTree = CreateLazyDerivedDataSegment(async () => await SpatialIfcTree.Create(this, false), async () => await SpatialIfcTree.Create(this, false));
            // The load step awaits the base geometry table first, so resolving snap targets also
            // resolves Geometry.
            _snapTargetsCache = CreateLazyDerivedDataSegment(
                async () => await SnapTargetsCache.Load(modelDataProvider, await Geometry.Get(), highEffortUpdate),
                async () => await SnapTargetsCache.Create(this, highEffortUpdate)
            );

            // This one mesh provider is shared by the mesh table and LOD tree loaders; the
            // multithreaded flag applies only to it, the other two stream providers pass false.
            var meshProvider = ObjectProviders.FromStream<MaterialMeshValue>(modelDataProvider.GetMeshDataProvider(), async s => await MeshSerializer.Deserialize(s), multithreaded);
            ObjectProvider<GeometryMeshTable> geometryMeshesProvider = ObjectProviders.FromStream(modelDataProvider.DataProvider, async s => await GeometryMeshTable.Load(s, this, meshProvider), false);
            // Reads the stored mesh table at the provider's geometry-meshes path; if that read
            // throws, the table is rebuilt from the model.
            _geometryMeshes = CreateLazyDerivedDataSegment(async () => await geometryMeshesProvider.GetObject(modelDataProvider.GetGeometryMeshesPath()), async () => GeometryMeshTable.Create(this));
            // With highEffortUpdate the stored LOD tree is never read: the tree is built by
            // LodTreeBuilder, and a failed build is tried once more by the fallback.
            if (!highEffortUpdate) {
                var lodTreeProvider = ObjectProviders.FromStream(modelDataProvider.DataProvider, async s => await LodTree.Load(s, meshProvider, this), false);
                _lodTree = CreateLazyDerivedDataSegment(async () => await lodTreeProvider.GetObject(modelDataProvider.GetLodTreePath()), async () => await LodTreeBuilder.Create(this));
            }
            else {
                _lodTree = CreateLazyDerivedDataSegment(async () => await LodTreeBuilder.Create(this), async () => await LodTreeBuilder.Create(this));
            }

            // Assigned last; the lambdas above capture the local meshProvider, not this field.
            MeshProvider = meshProvider;
        }
        #endregion

        /// <summary>
        /// Passing no load makes LoadOrCreate take its create-only branch; resettable is left at
        /// false for every segment.
        /// </summary>
        private LazyDerivedDataSegment<T> CreateLazyDerivedDataSegment<T>(Func<Task<T>> load = null, Func<Task<T>> create = null) where T : DerivedDataSegment =>
            new LazyDerivedDataSegment<T>(this, LoadOrCreate(load, create));

        #region Properties

        /// <summary>
        /// Each getter awaits its segment, which starts or joins resolving it; the TryGetReady
        /// forms below report only an already available value.
        /// </summary>
        public async ValueTask<GeometryMeshTable> GetGeometryMeshes() => await _geometryMeshes.Get();
        public async ValueTask<LodTree> GetLodTree() => await _lodTree.Get();
        public async ValueTask<SpatialIfcTree> GetSpatialTree() => await _spatialTree.Get();
        public async ValueTask<GeometryCache> GetGeometryCache() => await _geometryCache.Get();
        public async ValueTask<SnapTargetsCache> GetSnapTargetsCache() => await _snapTargetsCache.Get();

        /// <summary>
        /// No TryGetReady form is offered for geometry meshes or the LOD tree.
        /// </summary>
        public bool TryGetReadySpatialTree(out SpatialIfcTree value) => _spatialTree.TryGetReadyValue(out value);
        public bool TryGetReadyGeometryCache(out GeometryCache value) => _geometryCache.TryGetReadyValue(out value);
        public bool TryGetReadySnapTargetsCache(out SnapTargetsCache value) => _snapTargetsCache.TryGetReadyValue(out value);

        #endregion

        /// <summary>
        /// Replaces the segment object, not its value, so the previous segment and any work it had
        /// pending are no longer used; later modifications update the new constant segment.
        /// </summary>
        public void SetLodTree(LodTree value) {
            _lodTree = new LazyDerivedDataSegment<LodTree>(this, AsyncValues.CreateConstant(value));
        }

        public void SetGeometryMeshes(GeometryMeshTable value) {
            _geometryMeshes = new LazyDerivedDataSegment<GeometryMeshTable>(this, AsyncValues.CreateConstant(value));
        }


        /// <summary>
        /// Base tables are edited first so every derived segment updates against the new table
        /// state; the segment order is fixed and each update is awaited before the next starts. An
        /// empty modification still reaches each segment, paired with ModelModifications.Empty().
        /// </summary>
        public override async Task<ModelModifications> ApplyModification(ModelModifications modifications) {
            var inverseModificationsWithData = await base.ApplyModification(modifications);
            // Pairs the requested edits with the results returned by the base tables so segments
            // and handlers get both directions.
            var bidirectionalModification = new BidirectionalModification(modifications, inverseModificationsWithData);
            await this._geometryCache.Update(bidirectionalModification, false);
            await this._spatialTree.Update(bidirectionalModification, false);
            await this._snapTargetsCache.Update(bidirectionalModification, false);
            await this._geometryMeshes.Update(bidirectionalModification, false);
            await this._lodTree.Update(bidirectionalModification, false);

            foreach (var ev in ModificationAppliedEvent) {
                await ev(bidirectionalModification);
            }

            return inverseModificationsWithData;
        }
    }

    public class ModelMaster {

        /// <summary>
        /// Builds per-table differences from one model to another; units and planning are not
        /// compared. Only the geometry diff is awaited; the declaration, relation and property
        /// comparisons are called with false and only their first tuple item is kept.
        /// </summary>
        public static async Task<ModelModifications> Modifications(ModelMaster from, ModelMaster to)
        {
            var geometryTableModifications = await GeometryTable.Modifications(await from.GetGeometry(), await to.GetGeometry());
            var geometryMetaDataModifications = GeometryMetaDataTable.Modifications(await from.GetGeometryMetaData(), await to.GetGeometryMetaData());
            var classificiationModifications = ClassificationTable.Modifications(await from.GetClassificationSystem(), await to.GetClassificationSystem());
            var materialsModifications = MaterialTable.Modifications(await from.GetMaterials(), await to.GetMaterials());
            var declarationTableModifications = DeclarationTableModifications.Compare(await from.GetDeclarationTable(), await to.GetDeclarationTable(), false).Item1;
            var relationTableModifications = RelationTableModifications.Compare(await from.GetRelationTable(), await to.GetRelationTable(), false).Item1;
            var propertyTableModifications = PropertyTableState.StateComparison(await from.GetPropertyTable(), await to.GetPropertyTable(), false).Item1;


            return new ModelModifications(geometryTableModifications, geometryMetaDataModifications, classificiationModifications, materialsModifications, 
                declarationTableModifications, relationTableModifications, propertyTableModifications);
        }

        public readonly string Id;
        public readonly string Name;

        /// <summary>
        /// Planning is never read from a provider; both constructors give it a new empty
        /// PlanningTable.
        /// </summary>
        protected readonly IAsyncValue<GeometryTable> Geometry;
        protected readonly IAsyncValue<GeometryMetaDataTable> GeometryMetaData;
        protected readonly IAsyncValue<ClassificationTable> ClassificationSystem;
        protected readonly IAsyncValue<MaterialTable> Materials;
        protected readonly IAsyncValue<DeclarationTableState> IfcDeclarationTable;
        protected readonly IAsyncValue<RelationTableState> IfcRelationTable;
        protected readonly IAsyncValue<PropertyTableState> IfcPropertyTable;
        protected readonly IAsyncValue<UnitTable> Units;
        protected readonly IAsyncValue<PlanningTable> Planning;

        /// <summary>
        /// Raised around each load function inside LoadOrCreate; values built only by a create
        /// function raise neither event.
        /// </summary>
        public event Action LoadingModelDataStarted;
        public event Action LoadingModelDataEnded;

        #region Constructors
        /// <summary>
        /// Each table gets a load function and no create fallback, so a failed load reaches the
        /// caller of the matching getter after LoadingModelDataEnded fires.
        /// </summary>
        public ModelMaster(ModelDataProvider modelDataProvider, string name, string id) {
            Id = id;
            Name = name;

            IfcDeclarationTable = LoadOrCreate(async () => await DeclarationTableState.Load(modelDataProvider));
            IfcRelationTable = LoadOrCreate(async () => await RelationTableState.Load(modelDataProvider));
            IfcPropertyTable = LoadOrCreate(async () => await PropertyTableState.Load(modelDataProvider));
            Geometry = LoadOrCreate(async () => await GeometryTable.Load(modelDataProvider));
            GeometryMetaData = LoadOrCreate(async () => await GeometryMetaDataTable.Load(modelDataProvider));
            ClassificationSystem = LoadOrCreate(async () => await ClassificationTable.Load(modelDataProvider));
            Materials = LoadOrCreate(async () => await MaterialTable.Load(modelDataProvider));
            Units = LoadOrCreate(async () => await UnitTable.Load(modelDataProvider));
            Planning = LoadOrCreate(create: async () => new PlanningTable());
        }

        /// <summary>
        /// Planning starts as a new empty table on this path.
        /// </summary>
        protected ModelMaster(DeclarationTableState declarations, RelationTableState relations, PropertyTableState properties, GeometryTable geometry, GeometryMetaDataTable geometryMetaData, ClassificationTable classificationSystem, MaterialTable materials, UnitTable units, string id = "")
        {
            // Constants, so the TryGetReady methods can report these tables at once.
            IfcDeclarationTable = AsyncValues.CreateConstant(declarations);
            IfcRelationTable = AsyncValues.CreateConstant(relations);
            IfcPropertyTable = AsyncValues.CreateConstant(properties);
            Geometry = AsyncValues.CreateConstant(geometry);
            GeometryMetaData = AsyncValues.CreateConstant(geometryMetaData);
            ClassificationSystem = AsyncValues.CreateConstant(classificationSystem);
            Materials = AsyncValues.CreateConstant(materials);
            Units = AsyncValues.CreateConstant(units);
            Planning = AsyncValues.CreateConstant(new PlanningTable());
            Id = id;
            Name = id;
        }

        /// <summary>
        /// With no load function the value comes only from create; resettable is passed straight to
        /// AsyncValues.CreateFromGenerator.
        /// </summary>
        protected IAsyncValue<T> LoadOrCreate<T>(Func<Task<T>> load = null, Func<Task<T>> create = null, bool resettable = false) {
            if (load == null) {

                // Local function so create is only called when the generator runs, not when the
                // value is set up.
                async Task<T> CreateFunc() => await create();
                return AsyncValues.CreateFromGenerator(CreateFunc, resettable);
            }

            // Wraps load so the loading-started and loading-ended events fire as a pair, even when
            // load throws. If load fails, the value is rebuilt by create. When there is no create,
            // the load exception is passed on to the caller.
            async Task<T> AggregateFunc() {
                try {
                    LoadingModelDataStarted?.Invoke();
                    var table = await load();
                    LoadingModelDataEnded?.Invoke();
                    return table;
                }
                catch (Exception e) {
                    LoadingModelDataEnded?.Invoke();
                    if (create != null) {
                        // An exception from create is not caught here and goes to the caller after
                        // LoadingModelDataEnded has already fired.
                        return await create();
                    }

                    // A bare throw keeps the load's original stack trace.
                    throw;
                }
            }
            return AsyncValues.CreateFromGenerator(AggregateFunc, resettable);
        }
        #endregion

        #region Modification

        /// <summary>
        /// Bundles the separate sets into one ModelModifications and calls the virtual overload, so
        /// on a Model the override runs and derived data is updated too.
        /// </summary>
        public async Task<ModelModifications> ApplyModification(
            GeometryTableModifications geometryTableModifications = null,
            GeometryMetaDataModifications geometryMetaDataModifications = null,
            ClassificationTableModifications classificationTableModifications = null,
            MaterialTableModifications materialTableModifications = null,
            DeclarationTableModifications declarationTableModifications = null,
            RelationTableModifications relationTableModifications = null,
            PropertyTableModifications propertyTableModifications = null) {
            return await ApplyModification(new ModelModifications(geometryTableModifications, geometryMetaDataModifications, classificationTableModifications, materialTableModifications, 
                declarationTableModifications, relationTableModifications, propertyTableModifications));
        }

        /// <summary>
        /// Only tables whose modification set reports Any are fetched and edited, in the fixed
        /// order geometry, metadata, classification, materials, declarations, relations,
        /// properties, each awaited in turn. Units and planning cannot be edited here.
        /// </summary>
        public virtual async Task<ModelModifications> ApplyModification(ModelModifications modifications) {
            if (modifications.Any) {
                GeometryTableModifications geometryModifications = null;
                GeometryMetaDataModifications geometryMetaDataModifications = null;
                ClassificationTableModifications classificationTableModifications = null;
                MaterialTableModifications materialTableModifications = null;
                DeclarationTableModifications declarationTableModifications = null;
                RelationTableModifications relationTableModifications = null;
                PropertyTableModifications propertyTableModifications = null;

                // Example: if only PropertyTableModifications.Any is true, only the property table
                // is resolved and edited, and the returned ModelModifications holds null for the
                // other six slots.
                if (modifications.GeometryTableModifications.Any) geometryModifications = await (await GetGeometry()).ApplyModification(modifications.GeometryTableModifications);
                if (modifications.GeometryMetaDataModifications.Any) geometryMetaDataModifications = await (await GetGeometryMetaData()).ApplyModification(modifications.GeometryMetaDataModifications);
                if (modifications.ClassificationModifications.Any) classificationTableModifications = await (await GetClassificationSystem()).ApplyModification(modifications.ClassificationModifications);
                if (modifications.MaterialModifications.Any) materialTableModifications = await (await GetMaterials()).ApplyModification(modifications.MaterialModifications);
                if (modifications.DeclarationTableModifications.Any) declarationTableModifications = await (await GetDeclarationTable()).ApplyModification(modifications.DeclarationTableModifications);
                if (modifications.RelationTableModifications.Any) relationTableModifications = await (await GetRelationTable()).ApplyModification(modifications.RelationTableModifications);
                if (modifications.PropertyTableModifications.Any) propertyTableModifications = await (await GetPropertyTable()).ApplyModification(modifications.PropertyTableModifications);

                return new ModelModifications(geometryModifications, geometryMetaDataModifications, classificationTableModifications, materialTableModifications, 
                    declarationTableModifications, relationTableModifications, propertyTableModifications);
            }

            // With nothing to apply no table is resolved, so no load is triggered.
            return ModelModifications.Empty();
        }

        #endregion

        /// <summary>
        /// Getters await the base values; on a provider-built model the first call can trigger a
        /// load and the loading events.
        /// </summary>
        public async ValueTask<GeometryTable> GetGeometry() => await Geometry.Get();
        public async ValueTask<ClassificationTable> GetClassificationSystem() => await ClassificationSystem.Get();
        public async ValueTask<MaterialTable> GetMaterials() => await Materials.Get();
        public async ValueTask<GeometryMetaDataTable> GetGeometryMetaData() => await GeometryMetaData.Get();
        public async ValueTask<UnitTable> GetUnits() => await Units.Get();
        public async ValueTask<DeclarationTableState> GetDeclarationTable() => await IfcDeclarationTable.Get();
        public async ValueTask<RelationTableState> GetRelationTable() => await IfcRelationTable.Get();
        public async ValueTask<PropertyTableState> GetPropertyTable() => await IfcPropertyTable.Get();
        public async ValueTask<PlanningTable> GetPlanningTable() => await Planning.Get();

        /// <summary>
        /// Report a table only if it is already available, without waiting for a load.
        /// </summary>
        public bool TryGetReadyGeometry(out GeometryTable value) => Geometry.TryGetReadyValue(out value);
        public bool TryGetReadyGeometryMetaData(out GeometryMetaDataTable value) => GeometryMetaData.TryGetReadyValue(out value);
        public bool TryGetReadyClassificationSystem(out ClassificationTable value) => ClassificationSystem.TryGetReadyValue(out value);
        public bool TryGetReadyMaterials(out MaterialTable value) => Materials.TryGetReadyValue(out value);
        public bool TryGetReadyDeclarationTable(out DeclarationTableState value) => IfcDeclarationTable.TryGetReadyValue(out value);
        public bool TryGetReadyRelationTable(out RelationTableState value) => IfcRelationTable.TryGetReadyValue(out value);
        public bool TryGetReadyPropertyTable(out PropertyTableState value) => IfcPropertyTable.TryGetReadyValue(out value);
    }

    /// <summary>
    /// Value key for one part of one model; neither Model nor ModelMaster overrides Equals, so two
    /// Parts match only when they hold the same Model instance and equal PartId values.
    /// </summary>
    public struct Part : IEquatable<Part> {
        public readonly Model Model;
        public readonly QGuid PartId;

        public Part(Model model, QGuid partId) {
            Model = model;
            PartId = partId;
        }

        public override bool Equals(object obj) {
            if (obj is Part other) {
                return EqualityComparer<Model>.Default.Equals(Model, other.Model) && PartId == other.PartId;
            }

            return false;
        }

        public bool Equals(Part other) {
            return EqualityComparer<Model>.Default.Equals(Model, other.Model) && PartId == other.PartId;
        }

        /// <summary>
        /// Combines the same two fields that Equals compares, keeping equal Parts on equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode() {
            return HashCode.Combine(Model, PartId);
        }

        /// <summary>
        /// Joins the model name and part id with no separator; on default(Part) Model is null and
        /// this throws NullReferenceException.
        /// </summary>
        public override string ToString() => this.Model.Name + PartId.ToString();
    }
}
