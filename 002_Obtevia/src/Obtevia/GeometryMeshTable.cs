/*
 * Keeps, for each part of a model, its bounds in global metres and a reference into a shared list
 * of meshes, together with the transformation that places the mesh. Missing entries are computed
 * lazily. The geometry is tessellated recursively at an accuracy tied to the model's unit, then
 * cached, moved to global metres and split into its untransformed mesh value and a transformation.
 * Each new mesh value is stored once in an indexed list, with a reverse mapping so that equal
 * values met again share an index, and a thumbnail is picked at that point. Load and StageSave use
 * the same binary layout; full meshes are kept in separate storage and fetched by file name when
 * needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Obtevia.SystemNumericsExtensions;
using Obtevia.MeshModel;
using Obtevia.Utils;
using OblaVio.BrepVariants;
using Teltazo.SolidsSharp.Core;

namespace Obtevia;

public class GeometryMeshTable : DerivedDataSegment
{
    public const string FILE_NAME = "GeometryMeshTable.bin";
    public const ushort CURRENT_FILE_VERSION = 1;

    private readonly ModelMaster _owner;
    /// <summary>
    /// Lazily derived from the owner's geometry table on first Get. It maps model units to global
    /// metres.
    /// </summary>
    private readonly ISettableAsyncValue<Transformation> _toMeterGlobal;
    /// <summary>
    /// Per-part cache of bounds, filled by GetBounds or Load and removed by
    /// ClearExternalReferenceCache.
    /// </summary>
    private Dictionary<QGuid, Vector3Bounds> _bounds = new();
    /// <summary>
    /// Per-part index into _indexedMaterialMeshValues plus placement. Index -1 marks a part with no
    /// mesh.
    /// </summary>
    private Dictionary<QGuid, IndexedMeshTransformation> _meshes = new();
    private List<IndexedMeshValue> _indexedMaterialMeshValues = new();
    /// <summary>
    /// Finds the index of a mesh value that is already stored. Only GetIndexedMeshTransformation
    /// fills it, so after Load it starts empty.
    /// </summary>
    private Dictionary<MaterialMeshValue, int> _indexedMaterialMeshValuesReverseMapping = new();
    /// <summary>
    /// Tessellation results keyed by geometry and rounded accuracy. Null results are cached too, so
    /// a geometry without a mesh is not tessellated again.
    /// </summary>
    private Dictionary<(GeometryTable.Geometry, float), MaterialMesh> _geometriesMeshCache = new();

    public GeometryMeshTable(ModelMaster owner)
    {
        _owner = owner;
        _toMeterGlobal = AsyncValues.CreateSettable(async () =>
        {
            var geometry = await _owner.GetGeometry();
            return CalculateToMeterGlobal(geometry.GlobalTranslation, geometry.OneMeter);
        });
    }

    /// <summary>
    /// Used by Load. The reverse mapping and the tessellation cache start empty here.
    /// </summary>
    private GeometryMeshTable(ModelMaster owner, Dictionary<QGuid, Vector3Bounds> bounds,
        Dictionary<QGuid, IndexedMeshTransformation> meshes, List<IndexedMeshValue> indexedMaterialMeshValues) :
        this(owner) =>
        (_bounds, _meshes, _indexedMaterialMeshValues) = (bounds, meshes, indexedMaterialMeshValues);

    /// <summary>
    /// Throws InvalidCastException when the model is not a ModelMaster.
    /// </summary>
    public static GeometryMeshTable Create(Model model) => new((ModelMaster)model);

    /// <summary>
    /// From the geometry table's model frame to global meters: the table maps global meters to
    /// its frame by scaling with oneMeter and then moving by minus the global translation, so the
    /// way back adds the translation and divides by oneMeter.
    /// </summary>
    private static Transformation CalculateToMeterGlobal(IwVector3d globalTranslation, double oneMeter) =>
        new(Rotation.Identity, new Vector3Double(globalTranslation.x / oneMeter, globalTranslation.y / oneMeter, globalTranslation.z / oneMeter), 1.0 / oneMeter);

    public override async Task Update(Model model, BidirectionalModification bidirectionalModification)
    {
        var modelMaster = (ModelMaster)model;
    }

    /// <summary>
    /// Expects a ushort version, an int part count, and for each part its guid, bounds, mesh index
    /// and transformation, followed by the mesh value list. This is the order StageSave writes. A
    /// wrong version throws InvalidDataException.
    /// </summary>
    public static async Task<GeometryMeshTable> Load(Stream geomMeshTableStream, ModelMaster owner,
        ObjectProvider<MaterialMeshValue> meshProvider)
    {
        using var reader = new BinaryReader(geomMeshTableStream);
        var fileVersion = reader.ReadUInt16();
        if (fileVersion != GeometryMeshTable.CURRENT_FILE_VERSION)
            throw new InvalidDataException($"{FILE_NAME} has no valid file version.");

        Dictionary<QGuid, Vector3Bounds> bounds = new();
        Dictionary<QGuid, IndexedMeshTransformation> meshes = new();

        List<IndexedMeshValue> indexedMaterialMeshValues = new();

        void ReadMeshTable(out Vector3Bounds vector3Bounds, out IndexedMeshTransformation indexedMeshTransformation)
        {
            vector3Bounds = reader.ReadVector3Bounds();
            var index = reader.ReadInt32();
            var transformation = Transformation.Read(reader);

            indexedMeshTransformation = new IndexedMeshTransformation(index, transformation);
        }

        async Task ReadCompositeMeshParts()
        {
            var indexedMaterialMeshValuesCount = reader.ReadInt32();
            for (var i = 0; i < indexedMaterialMeshValuesCount; ++i)
            {
                var thumbnail = await MaterialMeshValue.Read(reader);
                // The scale is read for every entry, but the full-mesh branch below uses the
                // constructor that sets it to 1.
                var thumbnailInvScale = reader.ReadInt32();
                var fileNameData = ImmutableByteArrayStorage.PathInfo.ReadFrom(reader);
                // A PathInfo number of zero or less marks an entry whose thumbnail is itself the
                // full mesh. StageSave writes (0, -1) for these entries.
                if (fileNameData.Number <= 0)
                {
                    indexedMaterialMeshValues.Add(new IndexedMeshValue(thumbnail));
                    continue;
                }

                // Otherwise the full mesh is not read here. It is fetched from meshProvider under
                // "<name>.msh" on the first Get.
                var fileName = $"{fileNameData.FileNameWithoutExtension}.msh";
                indexedMaterialMeshValues.Add(new IndexedMeshValue(thumbnailInvScale, thumbnail,
                    AsyncValues.CreateFromGenerator(async () => await meshProvider.GetObject(fileName!), true), fileName));
            }
        }

        // A zero or negative count reads no parts. A repeated guid overwrites the earlier entry.
        for (var i = reader.ReadInt32(); i > 0; i--)
        {
            var guid = reader.ReadQGuid();

            ReadMeshTable(out var meshBounds, out var meshTransformation);
            bounds[guid] = meshBounds;
            meshes[guid] = meshTransformation;
        }

        await ReadCompositeMeshParts();
        return new GeometryMeshTable(owner, bounds, meshes, indexedMaterialMeshValues);
    }

    /// <summary>
    /// Pairs an index into _indexedMaterialMeshValues (-1 for no mesh) with the transformation that
    /// places that mesh for one part.
    /// </summary>
    private struct IndexedMeshTransformation
    {
        public readonly int Index;
        public readonly Transformation Transformation;

        public IndexedMeshTransformation(int index, Transformation transformation) =>
            (Index, Transformation) = (index, transformation);
    }

    /// <summary>
    /// One shared mesh entry. Thumbnail is either the full mesh or a halved copy, and it is scaled
    /// back up by ThumbnailInvScale. Mesh gives the full mesh, either as a constant or loaded by
    /// FileName.
    /// </summary>
    private struct IndexedMeshValue
    {
        public bool ThumbnailIsFullMesh;
        public readonly string? FileName;
        public readonly IAsyncValue<MaterialMeshValue> Mesh;
        public readonly MaterialMeshValue Thumbnail;
        public readonly int ThumbnailInvScale;

        /// <summary>
        /// Used by Load for meshes kept in separate storage.
        /// </summary>
        public IndexedMeshValue(int thumbnailInvScale, MaterialMeshValue thumbnail,
            IAsyncValue<MaterialMeshValue> mesh, string? fileName) =>
            (ThumbnailIsFullMesh, FileName, Thumbnail, Mesh, ThumbnailInvScale) =
            (false, fileName, thumbnail, mesh, thumbnailInvScale);

        /// <summary>
        /// Used for meshes computed in memory whose thumbnail is a reduced copy. FileName stays
        /// null.
        /// </summary>
        public IndexedMeshValue(int thumbnailInvScale, MaterialMeshValue thumbnail, MaterialMeshValue meshValue) =>
            (ThumbnailIsFullMesh, FileName, Thumbnail, Mesh, ThumbnailInvScale) =
            (false, null, thumbnail, AsyncValues.CreateConstant(meshValue), thumbnailInvScale);

        /// <summary>
        /// The thumbnail is the full mesh itself, at scale 1.
        /// </summary>
        public IndexedMeshValue(MaterialMeshValue meshValue) =>
            (ThumbnailIsFullMesh, FileName, Thumbnail, Mesh, ThumbnailInvScale) =
            (true, null, meshValue, AsyncValues.CreateConstant(meshValue), 1);
    }

    /// <summary>
    /// Writes the guids in parts, not every cached guid. The list of mesh values is written whole,
    /// including entries that no listed part uses.
    /// </summary>
    public async Task StageSave(IDataStorage storage, string versionId, ImmutableByteArrayStorage meshesStorage,
        IList<QGuid> parts)
    {
        using var stream = new MemoryStream();
        using var writer = new BinaryWriter(stream);

        // Calling GetBounds and GetIndexedMeshTransformation can compute entries that are missing,
        // including new entries in the mesh value list.
        async Task WriteMesh(QGuid guid)
        {
            var bounds = await GetBounds(guid);
            writer.Write(bounds);

            var indexedTransformation = await GetIndexedMeshTransformation(guid);

            writer.Write(indexedTransformation.Index);
            indexedTransformation.Transformation.Write(writer);
        }

        async Task WriteCompositeMeshParts()
        {
            // Mesh values are written after the parts loop, because that loop can add to this
            // list. Writing them earlier could leave saved indices pointing past the written
            // entries.
            writer.Write(_indexedMaterialMeshValues.Count);
            foreach (var indexedMaterialMeshValue in _indexedMaterialMeshValues)
            {
                indexedMaterialMeshValue.Thumbnail.WriteBinary(writer);
                writer.Write(indexedMaterialMeshValue.ThumbnailInvScale);

                if (indexedMaterialMeshValue.ThumbnailIsFullMesh)
                {
                    var emptyFileNameData = new ImmutableByteArrayStorage.PathInfo(0U, -1); //No mesh in the storage
                    emptyFileNameData.WriteTo(writer);
                    continue;
                }

                // A mesh loaded from storage is fetched and saved again through meshesStorage. The
                // PathInfo returned is what Load uses to rebuild the file name.
                var mesh = await indexedMaterialMeshValue.Mesh.Get();
                ImmutableByteArrayStorage.PathInfo fileNameData;
                using (var meshStream = new MemoryStream())
                {
                    MeshSerializer.Serialize(mesh, meshStream);
                    var meshBytes = meshStream.ToArray();
                    fileNameData = await meshesStorage.Save(meshBytes);
                }

                fileNameData.WriteTo(writer);
            }
        }

        writer.Write(CURRENT_FILE_VERSION);

        writer.Write(parts.Count);
        foreach (var part in parts)
        {
            writer.Write(part);
            await WriteMesh(part);
        }

        await WriteCompositeMeshParts();

        // Only stages the bytes under the version's geometry mesh path. No write happens here.
        storage.StageDataForWrite(StoragePaths.GeometryMeshes(versionId), stream.ToArray());
    }

    /// <summary>
    /// Clears the cache of the given geometry collection.
    /// Subsequent calls to methods of this instance which need the data of the given geometry collection reload that
    /// data from the repository. Because this repository might have newer data for the geometry collection than before,
    /// these methods might return new values than before.
    /// </summary>
    /// <param name="geometryCollectionGuid">The guid of the geometry collection whose data to clear.</param>
    /// <remarks>For internal use only!</remarks>
    public void ClearExternalReferenceCache(QGuid geometryCollectionGuid)
    {
        // Only the per-part entries are dropped. Stored mesh values and the tessellation cache
        // stay, so a recomputed part can reuse them.
        _bounds.Remove(geometryCollectionGuid);
        _meshes.Remove(geometryCollectionGuid);
    }

    internal bool HasCachedMesh(QGuid geometryCollectionGuid) =>
        _meshes.ContainsKey(geometryCollectionGuid);

    internal bool HasCachedBounds(QGuid geometryCollectionGuid) =>
        _bounds.ContainsKey(geometryCollectionGuid);

    /// <summary>
    ///     Returns whether the given part has a mesh.
    /// </summary>
    /// <param name="geometryCollectionGuid">The guid of the geometry collection to test the existence of a mesh for.</param>
    /// <returns>Whether the given part has a mesh.</returns>
    public async Task<bool> HasMesh(QGuid geometryCollectionGuid) =>
        await GetMesh(geometryCollectionGuid) != null;

    /// <summary>
    /// Returns whether the given part has an embedded mesh.
    /// </summary>
    /// <param name="geometryCollectionGuid">The guid of the geometry collection to test the existence of an
    /// embedded mesh for.</param>
    /// <returns>Whether the given part has an embedded mesh.</returns>
    public async Task<bool> HasEmbeddedMesh(QGuid geometryCollectionGuid)
    {
        var thumbnail = await GetThumbnail(geometryCollectionGuid);
        return thumbnail != null && thumbnail.Mesh != null;
    }

    /// <returns>The bounds of the geometry collection part's mesh.</returns>
    public async Task<Vector3Bounds> GetBounds(QGuid geometryCollectionGuid)
    {
        // Bounds come from the same tessellation that GetIndexedMeshTransformation uses, at
        // AccuracyFor, and not from the stored mesh value. Both share _geometriesMeshCache, so the
        // geometry is tessellated once.
        if (!_bounds.TryGetValue(geometryCollectionGuid, out _))
        {
            var geometryTable = await _owner.GetGeometry();
            var geometry = geometryTable.GetGeometry(geometryCollectionGuid);

            var mesh = geometry == null
                ? null
                : await GetMesh(geometry, AccuracyFor(geometryTable));

            // The bounds are those of the mesh in global metres, as GetMesh gives it. A part
            // without a mesh gets zero-size bounds at the origin, and that result is cached like
            // any other.
            _bounds[geometryCollectionGuid] = MaterialMesh.Transform(mesh, await _toMeterGlobal.Get())?.Bounds ?? new Vector3Bounds(Vector3Double.Zero, Vector3Double.Zero);
        }

        return _bounds[geometryCollectionGuid];
    }

    /// <summary>
    /// True only when the part is cached, has a mesh and its full mesh is already resolved. Nothing
    /// is computed or loaded.
    /// </summary>
    public bool MeshInMemory(QGuid geometryCollectionGuid) =>
        _meshes.TryGetValue(geometryCollectionGuid, out var indexedTransformation) &&
        indexedTransformation.Index != -1 &&
        _indexedMaterialMeshValues[indexedTransformation.Index].Mesh.TryGetReadyValue(out _);

    /// <summary>
    /// Computes the entry the first time it is asked for and caches it, including the no-mesh
    /// result -1.
    /// </summary>
    private async Task<IndexedMeshTransformation> GetIndexedMeshTransformation(QGuid geometryCollectionGuid)
    {
        if (!_meshes.TryGetValue(geometryCollectionGuid, out var indexedTransformation))
        {
            var geometryTable = await _owner.GetGeometry();
            var geometry = geometryTable.GetGeometry(geometryCollectionGuid);
            var mesh = geometry == null
                ? null
                : await GetMesh(geometry, AccuracyFor(geometryTable));

            if (mesh != null)
            {
                var transformation = Transformation.Identity;

                MaterialMeshValue? materialMeshValue = null;
                // When the moved mesh is a transformation over a mesh value, the value and its
                // transformation are kept apart. Parts with equal mesh values at different
                // placements can then share one list entry.
                var transformedMesh = MaterialMesh.Transform(mesh, await _toMeterGlobal.Get());
                if (transformedMesh is MaterialMeshTransformation transformedTransformedMesh)
                {
                    transformation = transformedTransformedMesh.Transformation;
                    if (transformedTransformedMesh.Mesh is MaterialMeshValue valueMesh)
                    {
                        materialMeshValue = valueMesh;
                    }
                }
                else if (transformedMesh is MaterialMeshValue valueMesh)
                {
                    materialMeshValue = valueMesh;
                }

                if (!_indexedMaterialMeshValuesReverseMapping.TryGetValue(materialMeshValue, out var index))
                {
                    _indexedMaterialMeshValuesReverseMapping[materialMeshValue] = index =
                        _indexedMaterialMeshValues.Count();

                    var meshComplexity = materialMeshValue.Complexity;
                    // Thumbnail target grows less than linearly. For complexity 10000 it is 200 +
                    // 10000^0.7 ≈ 831.
                    var targetComplexity = 200 + Math.Pow(meshComplexity, 0.7);
                    var thumbnailMesh = materialMeshValue;
                    int scaleThumbnail = 1;
                    int scale = 1;
                    // Halves the mesh until it meets the target, keeping the least complex copy
                    // and its doubling factor. The loop stops once the placement scale times the
                    // factor exceeds 0.1. With Scale 0.001 it stops when the factor reaches 128,
                    // so at most six halvings are made. With an identity placement (Scale 1) it
                    // stops before any halving.
                    for (var temp = thumbnailMesh; temp.Complexity > targetComplexity;)
                    {
                        scale *= 2;
                        if (transformation.Scale * scale > 0.1f)
                        {
                            break;
                        }

                        temp = temp.Half();
                        if (temp == null || temp.Complexity <= 0)
                        {
                            break;
                        }

                        if (temp.Complexity < thumbnailMesh.Complexity)
                        {
                            thumbnailMesh = temp;
                            scaleThumbnail = scale;
                        }
                    }

                    // A separate thumbnail is kept only if it is less than half the full
                    // complexity. Otherwise the full mesh serves as its own thumbnail.
                    if (materialMeshValue.Complexity > thumbnailMesh.Complexity * 2)
                        _indexedMaterialMeshValues.Add(new IndexedMeshValue(scaleThumbnail, thumbnailMesh,
                            materialMeshValue));
                    else
                        _indexedMaterialMeshValues.Add(new IndexedMeshValue(materialMeshValue));
                }

                indexedTransformation = _meshes[geometryCollectionGuid] =
                    new IndexedMeshTransformation(index, transformation);
            }
            else
            {
                indexedTransformation = _meshes[geometryCollectionGuid] =
                    new IndexedMeshTransformation(-1, Transformation.Identity);
            }
        }

        return indexedTransformation;
    }

    /// <returns>The mesh of the geometry collection part.</returns>
    public async Task<MaterialMesh?> GetMesh(QGuid geometryCollectionGuid)
    {
        var result = await GetIndexedMeshTransformation(geometryCollectionGuid);
        if (result.Index == -1) return null;
        return MaterialMesh.Transform(await _indexedMaterialMeshValues[result.Index].Mesh.Get(), result.Transformation);
    }

    /// <summary>
    /// Reads only the cache. It is null for parts not yet computed, parts without a mesh and meshes
    /// that were computed in memory.
    /// </summary>
    internal async Task<string?> GetFileName(QGuid geometryCollectionGuid) =>
        !_meshes.TryGetValue(geometryCollectionGuid, out var indexedTransformation)
            ? null
            : indexedTransformation.Index == -1
                ? null
                : _indexedMaterialMeshValues[indexedTransformation.Index].FileName;

    public async Task<Thumbnail?> GetThumbnail(QGuid geometryCollectionGuid)
    {
        var result = await GetIndexedMeshTransformation(geometryCollectionGuid);

        if (result.Index == -1) return null;

        return new Thumbnail()
        {
            Mesh = MaterialMesh.Transform(
                MaterialMesh.Transform(_indexedMaterialMeshValues[result.Index].Thumbnail,
                    new Transformation(Rotation.Identity, Vector3Double.Zero, _indexedMaterialMeshValues[result.Index].ThumbnailInvScale)),
                result.Transformation),
            IsOriginal = _indexedMaterialMeshValues[result.Index].ThumbnailIsFullMesh
        };
    }

    #region Default properties automatically calculated from the database

    /// <summary>
    /// Accuracy is the tolerance in the geometry's own units. Composite parts are tessellated at
    /// the same accuracy and merged, skipping nulls; a composite with no meshes gives null.
    /// </summary>
    private async Task<MaterialMesh?> GetMesh(GeometryTable.Geometry geometry, float meshAccuracy)
    {
        var key = (geometry, meshAccuracy);
        MaterialMesh? result;
        if (!_geometriesMeshCache.TryGetValue(key, out result))
        {
            if (geometry is GeometryTable.CompositeGeometry compositeGeometry)
            {
                var meshList = new List<MaterialMesh?>();
                foreach (var part in compositeGeometry.Composition)
                {
                    var mesh = await GetMesh(part, meshAccuracy);
                    if (mesh != null)
                        meshList.Add(mesh);
                }

                if (meshList.Any()) result = MaterialMesh.Merge(meshList, false);
            }
            else if (geometry is GeometryTable.TransformedGeometry transformedGeometry)
            {
                var transformation = Conversion.ToTransformation(transformedGeometry.Transformation);
                // The child is tessellated at an accuracy scaled into its own frame, so that after
                // the transformation it meets the parent's accuracy. Rounding limits how many
                // cache keys exist.
                var childMeshAccuracy = TransformedAccuracy(meshAccuracy, (float)transformation.Scale);
                var mesh = await GetMesh(transformedGeometry.Geometry, childMeshAccuracy);
                if (mesh != null)
                    result = MaterialMesh.Transform(mesh, transformation);
            }
            else if (geometry is GeometryTable.BrepGeometry brepGeometry)
            {
                var brep = await brepGeometry.GetBrep();
                result = await BrepTessellationHelper.CreateMesh(Std.Enumerate(new[] { brep }), meshAccuracy, true);
            }
            else
            {
                result = await BrepTessellationHelper.CreateMesh(await geometry.GetInstancedBreps(), meshAccuracy, true);
            }

            _geometriesMeshCache[key] = result;
        }

        return result;
    }

    /// <summary>
    /// Half a millimetre in model units. For OneMeter 1000 the result is 0.5.
    /// </summary>
    public static float AccuracyFor(GeometryTable geometryTable) =>
        (float)(0.0005f * geometryTable.OneMeter);

    public static float TransformedAccuracy(float baseAccuracy, float transformScale) =>
        RoundAccuracy(baseAccuracy / Math.Abs(transformScale));

    /// <summary>
    /// Rounds down to a power of two. Below 1 it gives the largest power of two not above the
    /// input, capped at 0.5, so 0.3 gives 0.25 and 0.7 gives 0.5. Above 1 it gives the largest
    /// power of two strictly below the input, so 3 gives 2 and 2 gives 1. Exactly 1 gives 1.
    /// </summary>
    private static float RoundAccuracy(float meshAccuracy)
    {
        if (meshAccuracy < 1)
        {
            var result = 0.5f;
            while (result > meshAccuracy)
            {
                result /= 2;
            }

            return result;
        }

        if (meshAccuracy > 1)
        {
            var result = 1f;
            while (result * 2 < meshAccuracy)
            {
                result *= 2;
            }

            return result;
        }

        return 1;
    }

    #endregion

    public class Thumbnail
    {
        public MaterialMesh? Mesh { get; set; }
        public bool IsOriginal { get; set; }
    }
}
