/*
 * Keeps materials, layer sets made of materials, and material libraries, each keyed by
 * LibraryDataId, plus two LibraryMapping instances that link material ids and layer set ids to
 * external QGuid references. The binary form is a version number followed by the three
 * collections, each preceded by its count, with each mapping written right after its own items;
 * ReadAndFill reads them back in the same order. A merge diffs each side's mappings against a
 * shared parent with Modifications and stops at any conflict from GetConflicts. Otherwise
 * ApplyModification copies the added or changed items from a filtered clone of the source,
 * registers their guids, prunes what is no longer referenced, and returns the inverse change.
 * Layer sets store only material ids and resolve them against their holder each time they are
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Obtevia.MeshModel;
using Obtevia.Utils;

namespace Obtevia.Library {
    public class MaterialTable : MaterialTableBase, IBinarySerializable, IAsyncBinarySerializable, IMaterialHolder {
        public const string FILE_NAME = "MaterialTable.bin";
        public const ushort CURRENT_FILE_VERSION = 1;

        /// <summary>
        /// Keyed by each material's own Id. Assigning through the indexer means a later item with
        /// the same id replaces the earlier one, both when reading and when adding.
        /// </summary>
        private readonly Dictionary<LibraryDataId, Material> _materials = new();
        /// <summary>
        /// Links material ids to external QGuid references. While a material is mapped,
        /// RemoveMaterial refuses to remove it.
        /// </summary>
        private readonly LibraryMapping _materialMapping = new();
        private readonly Dictionary<LibraryDataId, MaterialLayerSet> _materialLayerSets = new();
        private readonly LibraryMapping _layerSetMapping = new();
        /// <summary>
        /// Within this class, entries are added only when a binary table is read. They are written
        /// back unchanged by Serialize.
        /// </summary>
        private readonly Dictionary<LibraryDataId, MaterialLibrary> _libraries = new();

        public IEnumerable<Material> Materials => _materials.Values;

        public IEnumerable<MaterialLayerSet> MaterialLayerSets => _materialLayerSets.Values;

        /// <summary>
        /// Read runs synchronously inside the using scope, so the reader and the stream are
        /// disposed only after the whole table has been filled.
        /// </summary>
        public static async Task<MaterialTable> Load(ModelDataProvider modelDataProvider) {
            using var stream = await modelDataProvider.Materials();
            using var reader = new BinaryReader(stream);
            return Read(reader);
        }

        public static MaterialTable Read(BinaryReader reader) => new MaterialTable().ReadAndFill(reader);

        /// <summary>
        /// Layout: ushort version, then Int32 count and materials, then the material mapping, then
        /// Int32 count and layer sets, then the layer set mapping, then Int32 count and libraries.
        /// ReadAndFill must read in exactly this order.
        /// </summary>
        public void Serialize(BinaryWriter writer) {
            writer.Write(CURRENT_FILE_VERSION);

            writer.Write(_materials.Count);
            foreach (var material in _materials.Values) {
                material.Serialize(writer);
            }

            _materialMapping.SerializeBinary(writer);

            writer.Write(_materialLayerSets.Count);
            foreach (var layerSet in _materialLayerSets.Values) {
                layerSet.Serialize(writer);
            }

            _layerSetMapping.SerializeBinary(writer);

            writer.Write(_libraries.Values.Count);
            foreach (var library in _libraries.Values) {
                library.Serialize(writer);
            }
        }

        protected MaterialTable ReadAndFill(BinaryReader reader) {
            // Only version 1 is accepted. Any other value throws before anything else is read,
            // which leaves the table empty.
            if (reader.ReadUInt16() != CURRENT_FILE_VERSION) {
                throw new InvalidDataException("MaterialTable.bin has no valid file version.");
            }

            var materialCount = reader.ReadInt32();
            for (var i = 0; i < materialCount; i++) {
                // Materials are created with this table as their holder. If the stream repeats an
                // id, the last occurrence wins.
                var material = Material.CreateBinary(this, reader);
                _materials[material.Id] = material;
            }

            _materialMapping.ReadBinary(reader);

            var materialLayerSetCount = reader.ReadInt32();
            for (var i = 0; i < materialLayerSetCount; i++) {
                // Layer sets hold only material ids and resolve them lazily through
                // MaterialLayers. The material-first order therefore matters only for matching the
                // stream layout.
                var layerSet = MaterialLayerSet.CreateBinary(this, reader);
                _materialLayerSets[layerSet.Id] = layerSet;
            }

            _layerSetMapping.ReadBinary(reader);

            var libraryCount = reader.ReadInt32();
            for (var i = 0; i < libraryCount; i++) {
                var library = MaterialLibrary.Deserialize(reader, this);
                _libraries[library.Id] = library;
            }

            return this;
        }
        /// <summary>
        /// Stages the whole table's bytes under the materials path for the given version id.
        /// </summary>
        public void StageSave(IDataStorage storage, string versionId) {
            storage.StageDataForWrite(StoragePaths.Materials(versionId), this.ToByteArray());
        }

        /// <summary>
        /// Rejects a null id. An existing entry with the same id is overwritten, and
        /// ApplyModification relies on this when AddCopyTo brings in a changed material. The
        /// mapping is not touched, so callers register guids separately through AssignMaterial.
        /// </summary>
        protected Material AddMaterial(LibraryDataId id, string name, string description, string category, Color color, string function,
            LibraryDataId classificationId, LibraryDataId libraryId) {
            if (id.IsNull) {
                throw new ArgumentNullException(nameof(id));
            }

            var material = new Material(this, id, name, description, category, color, function, classificationId, libraryId);
            _materials[material.Id] = material;

            return material;
        }

        /// <summary>
        /// Returns false and keeps the material if any external reference is mapped to it, or if
        /// any layer set has a layer whose resolved material Equals it. Material.Equals compares
        /// id, library id and content.
        /// </summary>
        public bool RemoveMaterial(Material material) {
            if (_materialMapping.IsMapped(material.Id)) {
                return false;
            }

            if (_materialLayerSets.Values.Any(layerSet => layerSet.MaterialLayers.Any(ml => ml.Material.Equals(material)))) {
                return false;
            }

            _materials.Remove(material.Id);

            return true;
        }

        /// <summary>
        /// Only each layer's material id, thickness and ventilation flag are kept. The materials
        /// themselves must already be in this table for MaterialLayers to resolve them. A set with
        /// the same id is overwritten.
        /// </summary>
        protected MaterialLayerSet AddMaterialLayerSet(LibraryDataId id, string name, string description,
            LibraryDataId classificationId, List<MaterialLayer> materialLayers, MaterialLayerSet replaced = null) {
            var layerSet = new MaterialLayerSet(this, id, name, description, classificationId,
                materialLayers.Select(l => new MaterialLayerSet.LayerProperties(l.Material.Id, l.ThicknessInMeter, l.IsVentilated)).ToList());
            _materialLayerSets[layerSet.Id] = layerSet;

            return layerSet;
        }

        /// <summary>
        /// Only the layer set mapping is checked here. An unmapped set is removed even though
        /// materials it used stay behind.
        /// </summary>
        public bool RemoveMaterialLayerSet(MaterialLayerSet layerSet) {
            if (_layerSetMapping.IsMapped(layerSet.Id)) {
                return false;
            }

            _materialLayerSets.Remove(layerSet.Id);

            return true;
        }

        /// <summary>
        /// Finds the first material with the same name, description, category, color, function and
        /// classification, ignoring Id and LibraryId. Returns null when none matches.
        /// </summary>
        public Material GetEquivalentMaterial(Material material) => _materials.Values.FirstOrDefault(material.ContentEquals);

        
        public IEnumerable<QGuid> GetGuidsWithMaterialLayerSet(MaterialLayerSet materialLayerSet) => _layerSetMapping.GetExternalReferenceIds(materialLayerSet.Id);
        
        /// <summary>
        /// Collects the guids mapped to every layer set that contains the material, compared by
        /// Material.Equals, and then the guids mapped directly to the material.
        /// </summary>
        public IEnumerable<QGuid> GetGuidsWithMaterial(Material material) {
            var guids = new List<QGuid>();

            guids.AddRange(
                _materialLayerSets.Values.Where(layerSet => layerSet.MaterialLayers.Select(layer => layer.Material).Contains(material))
                    .SelectMany(layerset => _layerSetMapping.GetExternalReferenceIds(layerset.Id)));
            guids.AddRange(_materialMapping.GetExternalReferenceIds(material.Id));

            return guids;
        }

        /// <summary>
        /// These lookups by item id return null when the id is absent.
        /// </summary>
        public MaterialLayerSet GetMaterialLayerSet(LibraryDataId id) => _materialLayerSets.GetValueOrDefault(id);
        public Material GetMaterial(LibraryDataId id) => _materials.GetValueOrDefault(id);

        /// <summary>
        /// These lookups first resolve the guid to an item id through the matching mapping, then
        /// look that id up in the dictionary.
        /// </summary>
        public MaterialLayerSet GetMaterialLayerSet(QGuid guid) => _materialLayerSets.GetValueOrDefault(_layerSetMapping.GetItem(guid));
        public Material GetMaterial(QGuid guid) => _materials.GetValueOrDefault(_materialMapping.GetItem(guid));

        /// <summary>
        /// This only registers the mapping. It does not check that the material is stored in this
        /// table.
        /// </summary>
        protected void AssignMaterial(Material material, QGuid externalReferenceGuid) {
            _materialMapping.RegisterExternalReference(material.Id, externalReferenceGuid);
        }

        protected void AssignMaterialLayerSet(MaterialLayerSet materialLayerSet, QGuid externalReferenceGuid) {
            _layerSetMapping.RegisterExternalReference(materialLayerSet.Id, externalReferenceGuid);
        }

        protected void DetachMaterial(QGuid externalReferenceGuid) {
            _materialMapping.UnregisterExternalReference(externalReferenceGuid);
        }

        protected void DetachMaterialLayerSet(QGuid externalReferenceGuid) {
            _layerSetMapping.UnregisterExternalReference(externalReferenceGuid);
        }

        /// <summary>
        /// Returns guids from the material mapping only. Layer set guids are not included.
        /// </summary>
        public IEnumerable<QGuid> GetExternalReferenceIds() => _materialMapping.GetExternalReferenceIds();

        /// <summary>
        /// No awaiting happens here; the returned task is already complete once Serialize returns.
        /// </summary>
        public async Task SerializeAsync(BinaryWriter writer) => Serialize(writer);

        /// <summary>
        /// Unmapped layer sets are dropped first, and only then is the set of materials still used
        /// by the remaining layer sets computed. Reversing the order would keep materials whose
        /// only users were just removed. For example, an unmapped set S uses only an unmapped
        /// material M: step one removes S, so M is absent from the hash set and is removed too.
        /// ToList takes a snapshot before removal, because removing from a dictionary while
        /// enumerating it throws.
        /// </summary>
        private void RemoveUnreferencedData() {
            foreach (var set in _materialLayerSets.Values.Where(layerSet => !_layerSetMapping.IsMapped(layerSet.Id)).ToList()) {
                _materialLayerSets.Remove(set.Id);
            }

            var materialLayers = _materialLayerSets.Values.SelectMany(layerSet => layerSet.MaterialLayers.Select(l => l.Material)).ToHashSet();
            foreach (var material in _materials.Values.Where(mat => !_materialMapping.IsMapped(mat.Id) && !materialLayers.Contains(mat)).ToList()) {
                _materials.Remove(material.Id);
            }
        }

        /// <summary>
        /// Both tables are diffed against the shared parent. If there is any conflict it is
        /// returned at once and target is left unchanged. Otherwise only the source's changes are
        /// applied to target, since target's own changes are already in it.
        /// </summary>
        public static async Task<Conflicts<QGuid>> TryMerge(MaterialTable source, MaterialTable target, MaterialTable sharedParent) {
            var sourceMod = Modifications(sharedParent, source);
            var targetMod = Modifications(sharedParent, target);

            var conflicts = GetConflicts(sourceMod, targetMod);
            if (conflicts.Any) {
                return conflicts;
            }

            // The modification data is a clone of source filtered by the guids that source added
            // or changed in either mapping, together with source's two change sets.
            var modification = new MaterialTableModifications(source.FilteredClone(sourceMod.MaterialAssignmentModifications.AddedOrChanged
                .Concat(sourceMod.LayerSetModifications.AddedOrChanged)), sourceMod.MaterialAssignmentModifications, sourceMod.LayerSetModifications);

            await target.ApplyModification(modification);
            return Conflicts<QGuid>.Empty();
        }

        /// <summary>
        /// The inverse result must capture the items being replaced, so oldData is cloned before
        /// any change, filtered by the removed or changed guids. Removed guids are then
        /// unregistered, added or changed ones are copied in and registered, and the result is
        /// pruned. The returned modification pairs that old data with both change sets inverted.
        /// </summary>
        public override async Task<MaterialTableModifications> ApplyModification(MaterialTableModifications modifications) {
            var otherTable = modifications.ModificationData;
            var oldData = this.FilteredClone(modifications.MaterialAssignmentModifications.RemovedOrChanged.Concat(modifications.LayerSetModifications.RemovedOrChanged));

            foreach (var guid in modifications.MaterialAssignmentModifications.Removed) {
                _materialMapping.UnregisterExternalReference(guid);
            }

            foreach (var guid in modifications.LayerSetModifications.Removed) {
                _layerSetMapping.UnregisterExternalReference(guid);
            }

            foreach (var guid in modifications.MaterialAssignmentModifications.AddedOrChanged) {
                // The copy keeps the source material's Id, so a changed material overwrites the
                // entry with that id instead of creating a second one.
                var copy = otherTable.GetMaterial(guid).AddCopyTo(this);
                AssignMaterial(copy, guid);
            }

            foreach (var guid in modifications.LayerSetModifications.AddedOrChanged) {
                // AddCopyTo on a layer set also copies in any of its materials that this table
                // lacks, so the layers resolve afterwards.
                var copy = otherTable.GetMaterialLayerSet(guid).AddCopyTo(this);
                AssignMaterialLayerSet(copy, guid);
            }

            // Pruning runs last so that items dropped by unregistering, or replaced by new
            // assignments, disappear together.
            RemoveUnreferencedData();
            return new MaterialTableModifications(oldData, modifications.MaterialAssignmentModifications.Invert(),
                modifications.LayerSetModifications.Invert());
        }

        /// <summary>
        /// Material conflicts and layer set conflicts are computed separately, each from both
        /// change sets and the mappings stored in their modification data. They are then joined
        /// into one Conflicts result.
        /// </summary>
        public static Conflicts<QGuid> GetConflicts(MaterialTableModifications modifications1, MaterialTableModifications modifications2) {
            var conflicts = LibraryMapping.GetConflicts(modifications1.MaterialAssignmentModifications, modifications1.ModificationData._materialMapping,
                modifications2.MaterialAssignmentModifications, modifications2.ModificationData._materialMapping).ToList();
            conflicts.AddRange(LibraryMapping.GetConflicts(modifications1.LayerSetModifications, modifications1.ModificationData._layerSetMapping,
                modifications2.LayerSetModifications, modifications2.ModificationData._layerSetMapping));
            return new Conflicts<QGuid>(conflicts);
        }

        /// <summary>
        /// Only the two mappings are compared. The to table is passed as the modification data so
        /// that added or changed guids can later be resolved to items in it.
        /// </summary>
        public static MaterialTableModifications Modifications(MaterialTable from, MaterialTable to) {
            var mat = LibraryMapping.Compare(from._materialMapping, to._materialMapping);
            var mls = LibraryMapping.Compare(from._layerSetMapping, to._layerSetMapping);

            return MaterialTableModifications.CreateFromSource(to, mat, mls);
        }

        /// <summary>
        /// Immutable material record. Null strings become empty strings, so the string fields are
        /// never null.
        /// </summary>
        public class Material {
            public readonly LibraryDataId Id;
            public readonly string Name;
            public readonly string Description;
            public readonly string Category;
            public readonly Color Color;
            public readonly string Function;
            public readonly LibraryDataId ClassificationId;
            public readonly LibraryDataId LibraryId;
            public readonly IMaterialHolder MaterialTable;

            public Material(IMaterialHolder table, LibraryDataId id, string name, string description, string category, Color color,
                string function, LibraryDataId classificationId = default, LibraryDataId libraryId = default) {
                Id = id;
                Name = name ?? "";
                Description = description ?? "";
                Category = category ?? "";
                Color = color;
                ClassificationId = classificationId;
                Function = function ?? "";
                LibraryId = libraryId;
                MaterialTable = table;
            }

            /// <summary>
            /// The JSON Id is not kept; every material gets a fresh user-sourced id. The old int id
            /// is recorded in idMap so that MaterialLayerSet.Create can translate layer references.
            /// Materials must therefore be created before the layer sets that use them.
            /// </summary>
            public static Material Create(MaterialTable table, JToken token, Dictionary<int, LibraryDataId> idMap) {
                var name = token.Value<string>("Name");
                var description = token.Value<string>("Description");
                var category = token.Value<string>("Category");
                var color = new Color(token.Value<int>("Color"));
                var function = token.Value<string>("Function");

                var newId = new LibraryDataId(Source.User, Guid.NewGuid(), default);
                idMap[token.Value<int>("Id")] = newId;
                
                return new Material(table, newId, name, description, category, color, function);
            }

            /// <summary>
            /// Field order must match Serialize(BinaryWriter): id, four strings around the color
            /// int, then classification id and library id.
            /// </summary>
            internal static Material CreateBinary(IMaterialHolder table, BinaryReader reader) {
                var id = LibraryDataId.Deserialize(reader);
                var name = reader.ReadString();
                var description = reader.ReadString();
                var category = reader.ReadString();
                var color = new Color(reader.ReadInt32());
                var function = reader.ReadString();
                var classificationId = LibraryDataId.Deserialize(reader);
                var libraryId = LibraryDataId.Deserialize(reader);
                return new Material(table, id, name, description, category, color, function, classificationId, libraryId);
            }

            public void Serialize(BinaryWriter writer) {
                Id.Serialize(writer);
                writer.Write(Name);
                writer.Write(Description);
                writer.Write(Category);
                writer.Write(Color.AsInt);
                writer.Write(Function);
                ClassificationId.Serialize(writer);
                LibraryId.Serialize(writer);
            }

            /// <summary>
            /// LibraryId is written as null when it is a null id, while ClassificationId is always
            /// serialized.
            /// </summary>
            public JObject Serialize() {
                return new JObject {
                    { "Id", Id.Serialize() },
                    { "Name", Name },
                    { "Description", Description },
                    { "Category", Category },
                    { "Color", Color.AsInt },
                    { "ClassificationId", ClassificationId.Serialize() },
                    { "Function", Function },
                    { "LibraryId", LibraryId.IsNull ? null : LibraryId.Serialize() }
                };
            }

            /// <summary>
            /// Two materials are equal only with the same Id, the same LibraryId and the same
            /// content.
            /// </summary>
            public override bool Equals(object obj) => obj is Material m && Id.Equals(m.Id) && LibraryId.Equals(m.LibraryId) && ContentEquals(m);

            public bool ContentEquals(Material material) => Name == material.Name && Description == material.Description && Category == material.Category
                                                              && EqualityComparer<Color>.Default.Equals(Color, material.Color) && Function == material.Function
                                                              && ClassificationId.Equals(material.ClassificationId);

            /// <summary>
            /// The hash uses content fields only. Equal materials therefore hash alike, and
            /// materials differing only in id share a hash without being equal.
            /// </summary>
            public override int GetHashCode() => HashCode.Combine(Name, Description, Category, Color, ClassificationId, Function);

            /// <summary>
            /// The copy keeps Id and LibraryId, and through AddMaterial it overwrites any entry
            /// with the same id in the other table.
            /// </summary>
            public Material AddCopyTo(MaterialTable otherTable) {
                return otherTable.AddMaterial(Id, Name, Description, Category, Color, Function, ClassificationId, LibraryId);
            }
        }

        /// <summary>
        /// A layer with its material already resolved. IsVentilated is null when no value was
        /// given.
        /// </summary>
        public struct MaterialLayer {
            public readonly Material Material;
            public readonly double ThicknessInMeter;
            public readonly bool? IsVentilated;

            public MaterialLayer(Material material, double thicknessInMeter, bool? isVentilated = null) {
                Material = material;
                ThicknessInMeter = thicknessInMeter;
                IsVentilated = isVentilated;
            }
        }

        /// <summary>
        /// Layer sets keep LayerProperties with material ids rather than Material objects, so a
        /// material replaced in the holder is picked up on the next read.
        /// </summary>
        public class MaterialLayerSet {
            public readonly LibraryDataId Id;
            public readonly string Name;
            public readonly string Description;
            public readonly LibraryDataId ClassificationId;

            public readonly IMaterialHolder MatTable;
            private readonly List<LayerProperties> _materialLayers;

            /// <summary>
            /// Builds a new list on every access, resolving each id through MatTable.GetMaterial.
            /// With a MaterialTable as holder, an id it lacks yields a null Material.
            /// </summary>
            public List<MaterialLayer> MaterialLayers => _materialLayers.Select(l => new MaterialLayer(MatTable.GetMaterial(l.MaterialId), l.ThicknessInMeter, l.IsVentilated)).ToList();

            /// <summary>
            /// Sums the layer thicknesses in meters, giving 0 when there are no layers. Layers of
            /// 0.2 and 0.05 give 0.25.
            /// </summary>
            public double GetTotalThickness() {
                return _materialLayers.Aggregate(0d, (tot, kv) => tot += kv.ThicknessInMeter);
            }

            public readonly struct LayerProperties {
                public readonly LibraryDataId MaterialId;
                public readonly double ThicknessInMeter;
                public readonly bool? IsVentilated;

                public LayerProperties(LibraryDataId materialId, double thicknessInMeter, bool? isVentilated) {
                    MaterialId = materialId;
                    ThicknessInMeter = thicknessInMeter;
                    IsVentilated = isVentilated;
                }

                /// <summary>
                /// Lets Serialize(BinaryWriter) unpack each layer straight in its foreach.
                /// </summary>
                public void Deconstruct(out LibraryDataId materialId, out double thicknessInMeter, out bool? isVentilated) {
                    materialId = MaterialId;
                    thicknessInMeter = ThicknessInMeter;
                    isVentilated = IsVentilated;
                }
            }

            public MaterialLayerSet(MaterialTable table, LibraryDataId id, string name, string description, LibraryDataId classificationId,
                List<LayerProperties> materialLayers) {
                Id = id;
                Name = name ?? "";
                Description = description ?? "";
                ClassificationId = classificationId;

                MatTable = table;
                _materialLayers = materialLayers;
            }

            /// <summary>
            /// Assigns a fresh user-sourced id and records the JSON id mapping. Each layer's int
            /// MaterialId is translated through materialIdMap, whose indexer throws
            /// KeyNotFoundException if that material was not created first. The classification id
            /// is left at its default.
            /// </summary>
            public static MaterialLayerSet Create(MaterialTable table, JToken token, Dictionary<int, LibraryDataId> layerSetIdMap, Dictionary<int, LibraryDataId> materialIdMap) {
                var newId = new LibraryDataId(Source.User, Guid.NewGuid(), default);
                layerSetIdMap[token.Value<int>("Id")] = newId;
                var name = token.Value<string>("Name");
                var description = token.Value<string>("Description");
                var layers = new List<LayerProperties>();
                foreach (var layerToken in token["Layers"].AsEnumerable()) {
                    var matId = materialIdMap[layerToken.Value<int>("MaterialId")];
                    layers.Add(new LayerProperties(matId, layerToken.Value<double>("LayerThickness"), layerToken.Value<bool?>("IsVentilated")));
                }

                return new MaterialLayerSet(table, newId, name, description, default, layers);
            }

            /// <summary>
            /// Reads in the order written by Serialize(BinaryWriter), with the layers after the
            /// layer count.
            /// </summary>
            public static MaterialLayerSet CreateBinary(MaterialTable table, BinaryReader reader) {
                var id = LibraryDataId.Deserialize(reader);
                var name = reader.ReadString();
                var description = reader.ReadString();
                var classificationId = LibraryDataId.Deserialize(reader);

                var layerCount = reader.ReadInt32();
                var layers = new List<LayerProperties>(layerCount);
                for (int i = 0; i < layerCount; i++) {
                    // Arguments are evaluated left to right, which fixes the read order of id,
                    // thickness, presence flag and value. A false flag gives null with no value
                    // byte; true followed by true gives true.
                    layers.Add(new LayerProperties(LibraryDataId.Deserialize(reader), reader.ReadDouble(), reader.ReadBoolean() ? reader.ReadBoolean() : null));
                }

                return new MaterialLayerSet(table, id, name, description, classificationId, layers);
            }

            public JObject Serialize() {
                return new JObject {
                    { "Id", Id.Serialize() },
                    { "Name", Name },
                    { "Description", Description },
                    { "ClassificationId", ClassificationId.Serialize() },
                    { "Layers", new JArray(_materialLayers.Select(layer => new JObject {
                        { "MaterialId", layer.MaterialId.Serialize() },
                        { "LayerThickness", layer.ThicknessInMeter },
                        { "IsVentilated", layer.IsVentilated }
                    }))}
                };
            }

            /// <summary>
            /// Ventilation is written as a presence flag, followed by the value only when one
            /// exists.
            /// </summary>
            public void Serialize(BinaryWriter writer) {
                Id.Serialize(writer);
                writer.Write(Name);
                writer.Write(Description);
                ClassificationId.Serialize(writer);
                writer.Write(_materialLayers.Count);

                foreach (var (materialId, thicknessInMeter, isVentilated) in _materialLayers) {
                    materialId.Serialize(writer);
                    writer.Write(thicknessInMeter);
                    writer.Write(isVentilated.HasValue);
                    if (isVentilated.HasValue) {
                        writer.Write(isVentilated.Value);
                    }
                }
            }

            /// <summary>
            /// Returns the resolved materials in layer order.
            /// </summary>
            public List<Material> GetMaterials() => MaterialLayers.Select(layer => layer.Material).ToList();

            /// <summary>
            /// A material whose id already exists in the other table is reused even if its content
            /// differs; otherwise it is copied in. The set is then added under its own id.
            /// </summary>
            public MaterialLayerSet AddCopyTo(MaterialTable otherTable) {
                var newLayers = MaterialLayers.Select(inputLayer => {
                    var inputMaterial = inputLayer.Material;
                    var addedMat = otherTable._materials.TryGetValue(inputMaterial.Id, out var mat) ? mat : null;
                    return addedMat != null ? new MaterialLayer(addedMat, inputLayer.ThicknessInMeter, inputLayer.IsVentilated) : new MaterialLayer(inputMaterial.AddCopyTo(otherTable), inputLayer.ThicknessInMeter, inputLayer.IsVentilated);
                }).ToList();
                return otherTable.AddMaterialLayerSet(Id, Name, Description, ClassificationId, newLayers);
            }

            /// <summary>
            /// Compares the resolved layers in order using default struct equality, which compares
            /// each layer's Material through Material.Equals.
            /// </summary>
            public override bool Equals(object obj) => obj is MaterialLayerSet s && Id.Equals(s.Id) && Name == s.Name && Description == s.Description && ClassificationId.Equals(s.ClassificationId) && MaterialLayers.SequenceEqual(s.MaterialLayers);

            /// <summary>
            /// Unlike Material, the hash here includes Id, and the layer hash depends on layer
            /// order.
            /// </summary>
            public override int GetHashCode() => HashCode.Combine(Id, Name, Description, ClassificationId, MaterialLayers.GetOrderDependentHashCode());
        }
        
        /// <summary>
        /// Library metadata. Its materials are not stored in it; they are filtered from the holder
        /// by LibraryId on every enumeration.
        /// </summary>
        public class MaterialLibrary {
            public readonly LibraryDataId Id;
            public readonly string Name;
            public readonly string Source;
            public readonly string Edition;
            public readonly string EditionDate;
            public readonly string Description;
            public readonly string Location;

            private readonly IMaterialHolder _holder;

            public IEnumerable<Material> Materials => _holder.Materials.Where(item => item.LibraryId.Equals(Id));

            public MaterialLibrary(LibraryDataId id, string name, string source, string edition, string editionDate, string description,
                string location, IMaterialHolder holder) {
                Id = id;
                Name = name ?? "";
                Source = source ?? "";
                Edition = edition ?? "";
                EditionDate = editionDate ?? "";
                Description = description ?? "";
                Location = location ?? "";
                _holder = holder;
            }

            /// <summary>
            /// Read order matches Serialize(BinaryWriter): id, then six strings.
            /// </summary>
            public static MaterialLibrary Deserialize(BinaryReader reader, IMaterialHolder table) {
                var id = LibraryDataId.Deserialize(reader);
                var name = reader.ReadString();
                var source = reader.ReadString();
                var edition = reader.ReadString();
                var editionDate = reader.ReadString();
                var description = reader.ReadString();
                var location = reader.ReadString();
                return new MaterialLibrary(id, name, source, edition, editionDate, description, location, table);
            }

            public void Serialize(BinaryWriter writer) {
                Id.Serialize(writer);
                writer.Write(Name);
                writer.Write(Source);
                writer.Write(Edition);
                writer.Write(EditionDate);
                writer.Write(Description);
                writer.Write(Location);
            }

            /// <summary>
            /// Every key must be present, because each value is read with ToString on the token the
            /// key returns.
            /// </summary>
            public static MaterialLibrary Deserialize(JToken jToken, MaterialTable table) => new(
                LibraryDataId.Deserialize(jToken["Id"]),
                jToken["Name"].ToString(),
                jToken["Source"].ToString(),
                jToken["Edition"].ToString(),
                jToken["EditionDate"].ToString(),
                jToken["Description"].ToString(),
                jToken["Location"].ToString(),
                table);

            public JObject Serialize() {
                return new JObject {
                    { "Id", Id.Serialize() },
                    { "Name", Name },
                    { "Source", Source },
                    { "Edition", Edition },
                    { "EditionDate", EditionDate },
                    { "Description", Description },
                    { "Location", Location }
                };
            }
        }
    }
}
