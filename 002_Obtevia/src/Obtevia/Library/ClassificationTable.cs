/*
 * Keeps an in-memory table of classification codes, classification libraries and a many-to-many
 * mapping between external reference guids and code ids, and reads and writes it as binary or as a
 * JSON object. Both loaders fill the code and library dictionaries first, then read the mapping,
 * and only then build the parent-to-child index; every later add or remove keeps that index in
 * step. Editing goes through protected members that the mutable subclass makes public.
 * ApplyModification replays added, removed and changed guids from another table, copying the codes
 * it needs, and then prunes codes and libraries that nothing refers to.
 */
using Obtevia.Quantities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Obtevia.Utils;

namespace Obtevia.Library
{
    /// <summary>
    /// Holds classification codes, their libraries and their assignment to external references.
    /// <see cref="MutableClassificationTable"/> exposes the editing operations publicly.
    /// </summary>
    public class ClassificationTable : ClassificationTableBase, IBinarySerializable, IAsyncBinarySerializable, IClassificationCodeHolder
    {
        /// <summary>
        /// Both readers reject only versions above Current, so any stored value up to Current is
        /// accepted.
        /// </summary>
        public enum FileVersion : ushort
        {
            InitialCreation = 4,

            Current = InitialCreation
        }
        
        public const string FILE_NAME = "ClassificationTable.bin";
        public const ushort CURRENT_FILE_VERSION = (ushort) FileVersion.Current;
        /// <summary>
        /// Codes keyed by their own id; CreateClassificationCode relies on this key to return an
        /// existing code instead of making a duplicate.
        /// </summary>
        private readonly Dictionary<LibraryDataId, ClassificationCode> _classifications = new Dictionary<LibraryDataId, ClassificationCode>();
        /// <summary>
        /// Links code ids to external reference guids, in both directions, as the GetItems and
        /// GetExternalReferenceIds calls show; it is the only record of which codes are in use.
        /// </summary>
        private readonly LibraryMultiMapping _mapping = new LibraryMultiMapping();
        private readonly Dictionary<LibraryDataId, ClassificationLibrary> _libraries = new Dictionary<LibraryDataId, ClassificationLibrary>();
        /// <summary>
        /// Derived index from parent id to direct children, rebuilt after loading and updated on
        /// each add or remove; top-level codes never appear as children here.
        /// </summary>
        private readonly Dictionary<LibraryDataId, List<ClassificationCode>> _parentToChildMapping = new Dictionary<LibraryDataId, List<ClassificationCode>>();

        /// <summary>
        /// Both usings dispose the provider's stream once Read has consumed it.
        /// </summary>
        public static async Task<ClassificationTable> Load(ModelDataProvider modelDataProvider)
        {
            using var stream = await modelDataProvider.Classifications();
            using var reader = new BinaryReader(stream);
            return Read(reader);
        }
        
        /// <summary>
        /// The JSON root must be an object holding FileVersion and Data.
        /// </summary>
        public static ClassificationTable LoadFromJson(Stream jsonStream)
        {
            using var jsonReader = new Newtonsoft.Json.JsonTextReader(new StreamReader(jsonStream));
            return LoadFromJObject(JToken.ReadFrom(jsonReader) as JObject);
        }
        
        private static ClassificationTable LoadFromJObject(JObject jObject)
        {   
            // A missing FileVersion is rejected just like a version newer than the current one.
            if (!jObject.TryGetValue("FileVersion", out var fileVersionToken) || CURRENT_FILE_VERSION < (ushort)fileVersionToken)
            {
                throw new InvalidDataException($"{FILE_NAME} has no valid file version.");
            }

            // Data must contain ClassificationItems, Libraries and Mapping, the keys that ToJson
            // writes.
            var data = jObject.GetValue("Data") as JObject;

            var table = new ClassificationTable();

            // Codes are created with the new table as their owner so they can later resolve
            // parents and libraries through it.
            foreach (var item in (JArray) data["ClassificationItems"])
            {
                var classificationCode = ClassificationCode.Create(item, table);
                table._classifications[classificationCode.Id] = classificationCode;
            }

            foreach (var library in (JArray) data["Libraries"])
            {
                var libraryData = ClassificationLibrary.Deserialize(library, table);
                table._libraries[libraryData.Id] = libraryData;
            }
            
            // The index is built only after all codes are present, so a child listed before its
            // parent is still indexed.
            table._mapping.Read(data["Mapping"]);
            table.InitParentToChildMapping();
            return table;
        }
        
        /// <summary>
        /// Fresh-table binary entry point; the subclass hides it so it can return a mutable
        /// instance.
        /// </summary>
        public static ClassificationTable Read(BinaryReader reader)
        {
            var value = new ClassificationTable();
            value.Deserialize(reader);
            
            return value;
        }

        /// <summary>
        /// Section order here (items, libraries, mapping) differs from the binary layout, but JSON
        /// lookups are by key, so order is not significant.
        /// </summary>
        public JObject ToJson()
        {
            return new JObject
            {
                { "FileVersion", CURRENT_FILE_VERSION },
                { "Data", new JObject
                {
                   { "ClassificationItems", new JArray(_classifications.Values.Select(item => item.Serialize())) },
                   { "Libraries", new JArray(_libraries.Values.Select(item => item.Serialize())) },
                   { "Mapping", _mapping.Serialize() }
                } }
            };
        }
        
        /// <summary>
        /// Binary layout: ushort version, int32 code count, codes, mapping, int32 library count,
        /// libraries. Deserialize reads exactly this sequence, so any change must be made on both
        /// sides.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(CURRENT_FILE_VERSION);

            writer.Write(_classifications.Values.Count);
            foreach (ClassificationCode item in _classifications.Values)
            {
                item.Serialize(writer);
            }
            _mapping.SerializeBinary(writer);
            writer.Write(_libraries.Values.Count);
            foreach (var library in _libraries.Values)
            {
                library.Serialize(writer);
            }
        }
        
        /// <summary>
        /// Fills this instance in place and returns it, so Read and the subclass Read can share it.
        /// </summary>
        public ClassificationTable Deserialize(BinaryReader reader)
        {
            // The raw ushort is cast to the enum without a range check; only the upper bound is
            // tested below.
            var fileVersion = (FileVersion)reader.ReadUInt16();
            if (CURRENT_FILE_VERSION < (ushort)fileVersion)
            {
                throw new InvalidDataException($"{FILE_NAME} has no valid file version.");
            }

            var count = reader.ReadInt32();
            for (var i = 0; i < count; ++i)
            {
                var classificationCode = ClassificationCode.Deserialize(reader, this);
                _classifications[classificationCode.Id] = classificationCode;
            }
            // The mapping sits between codes and libraries in the stream, matching Serialize.
            _mapping.ReadBinary(reader);
            var libraryCount = reader.ReadInt32();
            for (var i = 0; i < libraryCount; ++i)
            {
                var libraryData = ClassificationLibrary.Deserialize(reader, this);
                _libraries[libraryData.Id] = libraryData;
            }
            // The parent-to-child index is not stored in the stream and is rebuilt from each
            // code's ParentId.
            InitParentToChildMapping();
            return this;
        }
        
        /// <summary>
        /// The table is staged in its binary form under the classifications path for the given
        /// version.
        /// </summary>
        public void StageSave(IDataStorage storage, string versionId)
        {
            storage.StageDataForWrite(StoragePaths.Classifications(versionId), this.ToByteArray());
        }

        /// <summary>
        /// When children exist, the table's own list is returned, so changing it changes the index;
        /// when none exist, a fresh empty list is returned instead.
        /// </summary>
        public List<ClassificationCode> Children(LibraryDataId id)
        {
            return _parentToChildMapping.GetValueOrDefault(id) ?? new List<ClassificationCode>();
        }

        /// <summary>
        /// Returns the classification with the same id already present in this table, or adds and returns a copy of the given one.
        /// </summary>
        public ClassificationCode AddCopy(ClassificationCode code)
        {
            // Goes through CreateClassificationCode, so when the id already exists the existing
            // code is returned and the given one's fields are ignored.
            var result = CreateClassificationCode(code.Id, code.Name, code.Location, code.Identification, 
                code.Description, code.ParentId, code.MeasureDefinitions, code.LibraryId);

            // The parent chain is copied recursively so the copied code's ParentId resolves in
            // this table; recursion stops at a code without a parent.
            if (code.Parent != null)
            {
                AddCopy(code.Parent);
            }
            if (code.Library != null)
            {
                AddCopy(code.Library);
            }
            // A repeat call is harmless because AddToParentToChildMapping skips codes that are
            // already listed.
            AddToParentToChildMapping(result);
            return result;
        }
        /// <summary>
        /// Unlike codes, a library with an existing id is replaced by a new instance rather than
        /// reused.
        /// </summary>
        public ClassificationLibrary AddCopy(ClassificationLibrary library)
        {
            return CreateLibrary(library.Id, library.Name, library.Source, library.Edition, library.EditionDate,
                library.Description, library.Location);
        }

        /// <summary>
        /// measurementCodes and libraryId are optional; libraryId defaults to the default
        /// LibraryDataId.
        /// </summary>
        protected ClassificationCode CreateClassificationCode(LibraryDataId id, string name, string location, string identification, string description, LibraryDataId parentId, List<MeasureDefinitionItem> measurementCodes = null, LibraryDataId libraryId = default)
        {
            // Idempotent on id: for a duplicate id the stored code wins, even if the other
            // arguments differ.
            if (_classifications.TryGetValue(id, out var existing_code))
            {
                return existing_code;
            }
            var code = new ClassificationCode(this, id, name, location, identification, description, parentId, measurementCodes, libraryId);
            _classifications[id] = code;
            AddToParentToChildMapping(code);
            return code;
        }

        protected bool RemoveClassificationCode(ClassificationCode classification)
        {
            // A code still assigned to any external reference is kept, and false reports the
            // refusal.
            if (_mapping.IsMapped(classification.Id))
            {
                return false;
            }
            // Only leaves can be removed, so removing a parent first requires removing its
            // children.
            if (classification.Children.Any())
            {
                return false;
            }
            _classifications.Remove(classification.Id);
            RemoveFromParentToChildMapping(classification);
            return true;
        }
        
        public ClassificationCode GetClassificationCode(LibraryDataId id)
        {
            return _classifications.TryGetValue(id, out var item) ? item : null;
        }
        
        /// <summary>
        /// Returns all the classification codes that are not children of any other classification code 
        /// </summary>
        public List<ClassificationCode> TopLevelItems
        {
            get
            {
                // Selects codes whose ParentId is null; this is a new list built from a full scan
                // on each access.
                return _classifications.Values.Where(item => item.ParentId.IsNull).ToList();
            }
        }

        public List<ClassificationCode> GetClassifications(QGuid externalReferenceGuid)
        {
            // Each mapped id is looked up in this table; an id with no code here yields a null
            // entry.
            return _mapping.GetItems(externalReferenceGuid).Select(GetClassificationCode).ToList();
        }

        public Dictionary<ClassificationCode, HashSet<QGuid>> GetAllClassifications()
        {
            return GetClassificationCodes().ToDictionary(item => item, item => _mapping.GetExternalReferenceIds(item.Id));
        }

        public IEnumerable<QGuid> GetExternalReferenceGuids()
        {
            return _mapping.GetExternalReferenceIds();
        }

        public IEnumerable<ClassificationCode> GetClassificationCodes() => _classifications.Values;

        public ClassificationLibrary GetLibrary(LibraryDataId id) => _libraries.TryGetValue(id, out var item) ? item : null;
        public IEnumerable<ClassificationLibrary> Libraries => _libraries.Values;

        /// <summary>
        /// No check that the code belongs to this table; only its id is recorded in the mapping.
        /// </summary>
        protected void AssignClassification(ClassificationCode code, QGuid externalReferenceGuid)
        {
            _mapping.RegisterExternalReference(code.Id, externalReferenceGuid);
        }
        
        protected void DetachAllClassifications(QGuid externalReferenceGuid)
        {
            _mapping.UnRegisterAllExternalReferences(externalReferenceGuid);
        }

        protected bool DetachClassification(ClassificationCode code, QGuid externalReferenceGuid)
        {
            return _mapping.UnregisterExternalReference(code.Id, externalReferenceGuid);
        }

        /// <summary>
        /// Assigning by id replaces any library already stored under the same id.
        /// </summary>
        private ClassificationLibrary CreateLibrary(LibraryDataId id, string name, string source, string edition, string editionDate, string description, string location)
        {
            var library = new ClassificationLibrary(id, name, source, edition, editionDate, description, location, this);
            _libraries[library.Id] = library;
            return library;
        }

        /// <summary>
        /// Drops every code that is neither mapped nor a parent, then every library whose Items is
        /// empty.
        /// </summary>
        private void RemoveUnreferencedData()
        {
            // A single pass is not enough: removing a leaf drops it from its parent's child list,
            // so on the next pass the parent may qualify. For an unmapped chain A→B, pass one
            // removes B, pass two removes A, and pass three finds nothing and exits.
            while (true)
            {
                var toRemove = _classifications.Values.Where(item => !_mapping.IsMapped(item.Id) && !item.Children.Any()).ToList();
                if (!toRemove.Any())
                {
                    break;
                }
                foreach (var item in toRemove)
                {
                    _classifications.Remove(item.Id);
                    RemoveFromParentToChildMapping(item);
                }
            }
            // ToList copies the values first so entries can be removed from the dictionary while
            // looping.
            foreach (var library in _libraries.Values.ToList())
            {
                if (!library.Items.Any())
                {
                    _libraries.Remove(library.Id);
                }
            }
        }

        public async Task SerializeAsync(BinaryWriter writer)
        {
            Serialize(writer);
        }
        
        /// <summary>
        /// Called after bulk loading; it assumes the index starts empty, as it does on a freshly
        /// constructed table.
        /// </summary>
        private void InitParentToChildMapping()
        {
            foreach (var code in _classifications.Values)
            {
                AddToParentToChildMapping(code);
            }
        }

        /// <summary>
        /// Codes without a parent are skipped, so they appear only through TopLevelItems.
        /// </summary>
        private void AddToParentToChildMapping(ClassificationCode classification)
        {
            if (classification.ParentId.IsNull)
            {
                return;
            }

            if (!_parentToChildMapping.TryGetValue(classification.ParentId, out var children))
            {
                _parentToChildMapping[classification.ParentId] = new List<ClassificationCode> {classification};
                return;
            }

            // The Contains check keeps the list free of duplicates when the same code is indexed
            // more than once.
            if (!children.Contains(classification))
            {
                children.Add(classification);
            }
        }
        
        /// <summary>
        /// Does nothing for top-level codes or codes missing from the index.
        /// </summary>
        private void RemoveFromParentToChildMapping(ClassificationCode classification)
        {
            if (classification.ParentId.IsNull)
            {
                return;
            }

            var children = _parentToChildMapping.GetValueOrDefault(classification.ParentId);
            if (children is null || !children.Contains(classification))
            {
                return;
            }
            
            // Removing the last child deletes the key rather than leaving an empty list, so
            // Children then returns a fresh empty list.
            if (1 < children.Count)
            {
                children.Remove(classification);
            }
            else
            {
                _parentToChildMapping.Remove(classification.ParentId);
            }
        }

        /// <summary>
        /// Order matters: the inverse is captured before anything changes, removed guids are
        /// cleared, added guids get copies of their codes, changed guids are cleared and then
        /// reassigned, and orphans are pruned last.
        /// </summary>
        public override async Task<ClassificationTableModifications> ApplyModification(ClassificationTableModifications modifications)
        {
            var modificationTable = modifications.ModificationData;
            // Built before any mapping is touched, for guids that are removed or changed.
            var inverseModification = FilteredClone(modifications.ClassificationModifications.RemovedOrChanged);

            // Removed guids lose all their assignments; any codes left orphaned are pruned at the
            // end.
            foreach (var guid in modifications.ClassificationModifications.Removed)
            {
                _mapping.UnRegisterAllExternalReferences(guid);
            }

            // AddCopy brings each code and its parents and library into this table before the guid
            // is linked to the local code.
            foreach (var addGuid in modifications.ClassificationModifications.Added)
            {
                foreach (var code in modificationTable.GetClassifications(addGuid))
                {
                    AssignClassification(AddCopy(code), addGuid);
                }
            }

            foreach (var changedGuid in modifications.ClassificationModifications.Changed)
            {
                // Existing assignments are cleared first, so a changed guid ends up with exactly
                // the codes listed for it in the modification table.
                DetachAllClassifications(changedGuid);
                foreach (var code in modificationTable.GetClassifications(changedGuid))
                {
                    AssignClassification(AddCopy(code), changedGuid);
                }
            }

            RemoveUnreferencedData();
            
            // Pairs the captured prior data with the inverted guid sets, so applying the result
            // should undo this call.
            return new ClassificationTableModifications(inverseModification, modifications.ClassificationModifications.Invert());
        }

        /// <summary>
        /// Conflicts are decided on the two modification tables' mappings only, not on code
        /// contents.
        /// </summary>
        public static Conflicts<QGuid> GetConflicts(
            ClassificationTableModifications modifications1, ClassificationTableModifications modifications2)
        {
            return new Conflicts<QGuid>(LibraryMultiMapping.GetConflicts(modifications1.ClassificationModifications,
                modifications1.ModificationData._mapping,
                modifications2.ClassificationModifications, modifications2.ModificationData._mapping));
        }

        /// <summary>
        /// Only the mappings are compared; the resulting modifications take their code data from
        /// the target table.
        /// </summary>
        public static ClassificationTableModifications Modifications(ClassificationTable from, ClassificationTable to)
        {
            var mapFrom = LibraryMultiMapping.Compare(from._mapping, to._mapping);
            return ClassificationTableModifications.CreateFromSource(to, mapFrom);
        }
    }

    /// <summary>
    /// Exposes the base table's protected editing operations as public members, hiding the base
    /// members with new.
    /// </summary>
    public class MutableClassificationTable : ClassificationTable
    {
        
        /// <summary>
        /// Hides the base Read so the deserialized table has the mutable type.
        /// </summary>
        public static new MutableClassificationTable Read(BinaryReader reader)
        {
            var value = new MutableClassificationTable();
            value.Deserialize(reader);
            
            return value;
        }
        
        public new ClassificationCode CreateClassificationCode(LibraryDataId id, string name, string location, string identification, string description, LibraryDataId parentId, List<MeasureDefinitionItem> measurementCodes = null, LibraryDataId libraryId = default)
        {
            return base.CreateClassificationCode(id, name, location, identification, description, parentId, measurementCodes, libraryId);
        }

        /// <summary>
        /// Reuses a code whose Source and text fields match and whose measure definitions are equal
        /// in order; parentId and libraryId are not part of the match.
        /// </summary>
        public ClassificationCode GetOrCreateClassificationCode(Source source, string name, string location, string identification, string description, LibraryDataId parentId, List<MeasureDefinitionItem> measurementCodes = null, LibraryDataId libraryId = default)
        {
            // Null arguments are compared as empty strings, and a null measure list as an empty
            // one. This is a linear scan over all codes.
            var code = GetClassificationCodes()
                .FirstOrDefault(item => item.Id.Source == source &&
                                        item.Name == (name ?? string.Empty) &&
                                        item.Location == (location ?? string.Empty) &&
                                        item.Identification == (identification ?? string.Empty) &&
                                        item.Description == (description ?? string.Empty) &&
                                        (item.MeasureDefinitions ?? new List<MeasureDefinitionItem>()).SequenceEqual(measurementCodes ?? new List<MeasureDefinitionItem>()));

            // When no match is found, a new id is built from the source, a fresh Guid and the
            // default DateTime.
            return code ?? CreateClassificationCode(new LibraryDataId(source, Guid.NewGuid(), default(DateTime)), name, location, identification, description, parentId, measurementCodes, libraryId);
        }

        public bool RemoveClassificationCod3(ClassificationCode code)
        {
            return RemoveClassificationCode(code);
        }

        public new void AssignClassification(ClassificationCode code, QGuid externalReferenceGuid)
        {
            base.AssignClassification(code, externalReferenceGuid);
        }
        
        public new void DetachAllClassifications(QGuid externalReferenceGuid)
        {
            base.DetachAllClassifications(externalReferenceGuid);
        }
        
        public new void DetachClassification(ClassificationCode code, QGuid externalReferenceGuid)
        {
            base.DetachClassification(code, externalReferenceGuid);
        }
        
        /// <summary>
        /// Assign all classifications from <paramref name="other"/> for all items that are present in the filter.
        /// </summary>
        /// <param name="other"> The table that contains the classifications to import</param>
        /// <param name="filter"> The guids for which classifications should be imported</param>
        /// <param name="overrideIfPresent">If true classifications will be imported even if they are already present.</param>
        public void ImportFrom(ClassificationTable other, IEnumerable<QGuid> filter, bool overrideIfPresent = false)
        {
            // With overrideIfPresent true, imported codes are added to any existing assignments;
            // nothing is detached first.
            foreach (var guid in filter)
            {
                // By default a guid that already has classifications here is left untouched.
                if (!overrideIfPresent && !GetClassifications(guid).IsNullOrEmpty())
                {
                    continue;
                }
                // Each code is copied with its parent chain and library, so the import works even
                // when this table did not hold those codes before.
                foreach (var classification in other.GetClassifications(guid))
                {
                    AssignClassification(AddCopy(classification), guid);
                }
            }
        }
    }
}
