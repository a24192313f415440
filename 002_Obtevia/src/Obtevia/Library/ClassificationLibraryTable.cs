/*
 * Keeps an in-memory set of classification codes and classification libraries, each keyed by its
 * Guid, plus an index from a parent code's Guid to the codes under it. Codes and libraries enter
 * through CreateClassificationCode and CreateLibrary, or as copies from another holder through
 * AddCopy. ApplyModification feeds a batch of incoming changes through those same paths before
 * removing deleted entries. The index is updated on every create and remove, and is rebuilt in
 * full after Read because Read fills the dictionaries directly. Removing a library also drops
 * every code whose LibraryId points at it.
 */
using Obtevia.Quantities;
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obtevia.Library
{
    public class ClassificationLibraryTable : IClassificationCodeHolder, IBinarySerializable
    {
        public DateTime LastUpdated { get; private set; }

        private readonly Dictionary<Guid, ClassificationCode> _classifications = new Dictionary<Guid, ClassificationCode>();
        private readonly Dictionary<Guid, ClassificationLibrary> _libraries = new Dictionary<Guid, ClassificationLibrary>();
        /// <summary>
        /// Root codes have no entry here, and a key disappears once its last child is removed, so a
        /// stored list is never empty.
        /// </summary>
        private readonly Dictionary<Guid, List<ClassificationCode>> _parentToChildMapping = new Dictionary<Guid, List<ClassificationCode>>();
        public void ApplyModification(ClassificationLibraryModifications libraryModifications, DateTime timeStamp)
        {
            // The timestamp is recorded even when the batch is empty, so the next update in
            // LibraryContext asks only for changes from this time on.
            LastUpdated = timeStamp;
            if(!libraryModifications.Any)
            {
                return;
            }

            // Additions run before deletions, so an entry that is both supplied and listed as
            // deleted ends up removed.
            foreach(var item in libraryModifications.Data.GetClassificationCodes())
            {
                AddCopy(item);
            }
            foreach(var lib in libraryModifications.Data.Libraries)
            {
                AddCopy(lib);
            }
            
            // Deleting a library also removes its codes, so a code in DeletedItems may already be
            // gone, and RemoveClassificationCode(Guid) then does nothing.
            foreach(var deletedLibraryId in libraryModifications.DeletedLibraries)
            {
                RemoveLibrary(deletedLibraryId);
            }
            foreach(var deletedItem in libraryModifications.DeletedItems)
            {
                RemoveClassificationCode(deletedItem);
            }
        }

        public List<ClassificationCode> Children(ClassificationCode code)
        {
            // When the code has children, this is the index's own list rather than a copy;
            // otherwise it is a fresh empty list.
            return _parentToChildMapping.GetValueOrDefault(code.Id.Guid) ?? new List<ClassificationCode>();
        }
        
        public ClassificationCode AddCopy(ClassificationCode code)
        {
            // The copy gets this table as its holder and replaces any code already stored under
            // the same Guid.
            var copy = CreateClassificationCode(code.Id, code.Name, code.Location, code.Identification, code.Description, code.ParentId, code.MeasureDefinitions, code.LibraryId);
            // Copies the parent chain up to the root, so the copy's ParentId resolves in this
            // table even if the parent was not in the batch.
            if(code.Parent != null)
            {
                AddCopy(code.Parent);
            }

            if (code.Library != null)
            {
                AddCopy(code.Library);
            }

            // CreateClassificationCode has already indexed the copy, so this adds nothing, because
            // the index skips a code it already holds.
            AddToParentToChildMapping(copy);

            return copy;
        }

        public ClassificationLibrary AddCopy(ClassificationLibrary library)
        {
            var copy = CreateLibrary(library.Id, library.Name, library.Source, library.Edition, library.EditionDate, library.Description, library.Location);
            return copy;
        }

        private void RemoveClassificationCode(Guid id)
        {
            var item = GetClassificationCode(id);
            if (item != null)
            {
                RemoveClassificationCode(item);
            }
        }

        public void Clear()
        {
            // Libraries go first because RemoveLibrary also removes their codes, and the second
            // loop catches codes that belong to no stored library. Both loops walk a ToList
            // snapshot because the removals change the dictionaries being enumerated.
            foreach (var lib in Libraries.ToList())
            {
                RemoveLibrary(lib.Id.Guid);
            }
            foreach (var classificationCode in GetClassificationCodes().ToList())
            {
                RemoveClassificationCode(classificationCode);
            }
        }

        public void Serialize(BinaryWriter writer)
        {
            // The layout is the code count, each code, then the library count and each library,
            // and Read expects this order. LastUpdated and the parent index are not written, so
            // Read rebuilds the index and leaves LastUpdated at its default.
            writer.Write(_classifications.Values.Count);
            foreach (var item in _classifications.Values)
            {
                item.Serialize(writer);
            }

            writer.Write(_libraries.Values.Count);
            foreach (var item in _libraries.Values)
            {
                item.Serialize(writer);
            }
        }

        public static ClassificationLibraryTable Read(BinaryReader reader)
        {
            var lib = new ClassificationLibraryTable();
            {
                var count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // Codes are read with the new table as holder before any library exists, and
                    // are stored straight into the dictionary without indexing. If a Guid repeats,
                    // the last one read is kept.
                    var item = ClassificationCode.Deserialize(reader, lib);
                    lib._classifications[item.Id.Guid] = item;
                }
            }
            {
                var count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    var library = ClassificationLibrary.Deserialize(reader, (IClassificationCodeHolder)lib);
                    lib._libraries[library.Id.Guid] = library;
                }
            }

            // This runs after all codes are loaded, so it does not depend on parents coming before
            // children in the stream.
            lib.InitParentToChildMapping();
            return lib;
        }

        public ClassificationCode CreateClassificationCode(LibraryDataId id, string name, string location, string identification, string description, LibraryDataId parentId, List<MeasureDefinitionItem> measurementCodes = null, LibraryDataId libraryId = default)
        {
            var classification = new ClassificationCode(this, id, name, location, identification, description, parentId, measurementCodes, libraryId);
            // An existing entry with the same Guid is overwritten; its old parent index entry is
            // removed first.
            var existing = GetClassificationCode(id.Guid);
            if (existing != null)
            {
                RemoveFromParentToChildMapping(existing);
            }
            _classifications[id.Guid] = classification;

            AddToParentToChildMapping(classification);

            return classification;
        }

        private void RemoveClassificationCode(ClassificationCode classification)
        {
            // Only the code's entry in its parent's list is dropped. Any list keyed by this code's
            // own Guid stays, so Children still returns its former children.
            _classifications.Remove(classification.Id.Guid);

            RemoveFromParentToChildMapping(classification);
        }

        public ClassificationCode GetClassificationCode(Guid id)
        {
            return _classifications.GetValueOrDefault(id);
        }

        /// <returns>All code items in the root level</returns>
        public List<ClassificationCode> TopLevelItems => _classifications.Values.Where(item => item.ParentId.IsNull).ToList();

        /// <returns>All code items with <paramref name="id"/> as parent</returns>
        public List<ClassificationCode> Children(LibraryDataId id)
        {
            return _parentToChildMapping.GetValueOrDefault(id.Guid) ?? new List<ClassificationCode>();
        }

        public ClassificationCode GetClassificationCode(LibraryDataId id)
        {
            return GetClassificationCode(id.Guid);
        }

        public ClassificationLibrary GetLibrary(LibraryDataId id)
        {
            return GetLibrary(id.Guid);
        }

        public IEnumerable<ClassificationCode> GetClassificationCodes()
        {
            return _classifications.Values;
        }

        public ClassificationLibrary GetLibrary(Guid id)
        {
            return _libraries.GetValueOrDefault(id);
        }

        public IEnumerable<ClassificationLibrary> Libraries => _libraries.Values;

        public ClassificationLibrary CreateLibrary(LibraryDataId id, string name, string source, string edition, string editionDate, string description, string location)
        {
            var library = new ClassificationLibrary(id, name, source, edition, editionDate, description, location, this);
            _libraries[library.Id.Guid] = library;
            return library;
        }

        private void RemoveLibrary(Guid id)
        {
            // Codes are removed by their LibraryId even if no library was stored under this Guid.
            // The ToList snapshot lets the loop remove entries from _classifications while
            // iterating.
            _libraries.Remove(id);
            
            foreach(var item in _classifications.Values.ToList().Where(item => item.LibraryId.Guid == id))
            {
                _classifications.Remove(item.Id.Guid);
                RemoveFromParentToChildMapping(item);
            }
        }

        private void InitParentToChildMapping()
        {
            foreach(var classification in _classifications.Values)
            {
                AddToParentToChildMapping(classification);
            }
        }

        private void AddToParentToChildMapping(ClassificationCode classification)
        {
            // Root codes are not indexed, and TopLevelItems finds them by scanning
            // _classifications instead.
            if(classification.ParentId.IsNull)
            {
                return;
            }

            if (!_parentToChildMapping.TryGetValue(classification.ParentId.Guid, out var entry))
            {
                _parentToChildMapping[classification.ParentId.Guid] = new List<ClassificationCode>() { classification };
            }
            else
            {
                // This keeps a code from being listed twice when it is indexed again, as AddCopy
                // does.
                if (!entry.Contains(classification))
                {
                    entry.Add(classification);
                }
            }
        }

        private void RemoveFromParentToChildMapping(ClassificationCode classification)
        {
            if (classification.ParentId.IsNull)
            {
                return;
            }

            var entry = _parentToChildMapping.GetValueOrDefault(classification.ParentId.Guid);
            if (entry == null || !entry.Contains(classification))
            {
                return;
            }

            // Example: parent P lists [A, B], and removing A leaves [B]. Removing B then deletes
            // key P, so Children(P) returns a new empty list.
            if(entry.Count > 1)
            {
                entry.Remove(classification);
            }
            else
            {
                _parentToChildMapping.Remove(classification.ParentId.Guid);
            }
        }
    }
}
