/*
 * Maps external QGuid references to library item ids and keeps a reverse index from each item to
 * the set of references pointing at it. The mapping loads from JSON, where item numbers are
 * translated through a caller-supplied id map, or from a binary stream, and is written back in
 * both forms. RegisterExternalReference and UnregisterExternalReference keep both dictionaries in
 * step. Compare derives added, removed and retargeted references between two mappings, and
 * GetConflicts matches two such change sets against each other.
 */
using Newtonsoft.Json.Linq;
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obtevia.Library
{
    public class LibraryMapping
    {
        public void ReadfromJson(JToken token, Dictionary<int, LibraryDataId> idMap)
        {
            if (token == null)
            {
                return;
            }

            foreach (var child in token.AsEnumerable())
            {
                var externalId = QGuidSerializer.Instance.FromJson(child.Value<string>("ExternalId"));
                // idMap must hold every ItemId in the input, since the indexer throws
                // KeyNotFoundException for a missing one. If an ExternalId repeats, _mapping keeps
                // the last ItemId read.
                var itemId = idMap[child.Value<int>("ItemId")];
                _mapping[externalId] = itemId;
                if (_reverseMapping.TryGetValue(itemId, out var entry))
                {
                    entry.Add(externalId);
                }
                else
                {
                    _reverseMapping[itemId] = new HashSet<QGuid>() { externalId };
                }
            }
        }

        public void ReadBinary(BinaryReader reader)
        {
            var count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // Each entry is a QGuid followed by a LibraryDataId, the order in which
                // SerializeBinary writes them.
                var externalId = QGuid.ReadFrom(reader);
                var itemId = LibraryDataId.Deserialize(reader);
                _mapping[externalId] = itemId;
                if (_reverseMapping.TryGetValue(itemId, out var entry))
                {
                    entry.Add(externalId);
                }
                else
                {
                    _reverseMapping[itemId] = new HashSet<QGuid>() { externalId };
                }
            }
        }

        public JArray SerializeJson()
        {
            var result = new JArray();
            foreach (var (externalId, itemId) in _mapping)
            {
                result.Add(new JObject()
                {
                    { "ExternalId", QGuidSerializer.Instance.ToJson(externalId) },
                    { "ItemId", itemId.Serialize() },
                });
            }
            return result;
        }

        public void SerializeBinary(BinaryWriter writer)
        {
            writer.Write(_mapping.Count);
            foreach (var (externalId, itemId) in _mapping)
            {
                externalId.WriteTo(writer);
                itemId.Serialize(writer);
            }
        }

        public LibraryDataId GetItem(QGuid externalReferenceId)
        {
            if (!_mapping.TryGetValue(externalReferenceId, out var itemId))
            {
                // An unmapped reference gives a new default LibraryDataId instead of throwing.
                return new LibraryDataId();
            }
            return itemId;

        }

        /// <summary>
        /// Register an external identifier
        /// </summary>
        /// <returns>always true</returns>
        public bool RegisterExternalReference(LibraryDataId item, QGuid externalReferenceId)
        {
            // Re-registering an external id to another item removes it from the old item's reverse
            // set.
            if (_mapping.TryGetValue(externalReferenceId, out var oldItem) && !oldItem.Equals(item)
                && _reverseMapping.TryGetValue(oldItem, out var oldEntry))
            {
                oldEntry.Remove(externalReferenceId);
                if (oldEntry.Count == 0)
                {
                    _reverseMapping.Remove(oldItem);
                }
            }
            // HashSet.Add ignores a repeat, so registering the same pair twice leaves the sets
            // unchanged.
            if(_reverseMapping.TryGetValue(item, out var entry))
            {
                entry.Add(externalReferenceId);
            }
            else
            {
                _reverseMapping[item] = new HashSet<QGuid>() { externalReferenceId };
            }
            _mapping[externalReferenceId] = item;
            return true;
        }

        /// <summary>
        /// Remove the relation between the external reference and an item
        /// </summary>
        /// <returns>true if successful, false if the item was not registered</returns>
        public bool UnregisterExternalReference(QGuid externalReferenceId)
        {
            if(!_mapping.TryGetValue(externalReferenceId, out var item))
            {
                return false;
            }
            if (_reverseMapping.TryGetValue(item, out var entry))
            {
                entry.Remove(externalReferenceId);
                // An item whose last reference goes is dropped from the reverse index, so
                // GetExternalReferenceIds(item) then returns a new empty list.
                if (entry.IsNullOrEmpty())
                {
                    _reverseMapping.Remove(item);
                }
            }
            return _mapping.Remove(externalReferenceId);
        }

        /// <summary>
        /// Get all registered external references
        /// </summary>
        public IEnumerable<QGuid> GetExternalReferenceIds()
        {
            return _mapping.Keys;
        }

        /// <returns>true if previously registered, otherwise false</returns>
        public bool IsMapped(LibraryDataId item)
        {
            // This scans every mapped value, so the cost grows with the number of references.
            return _mapping.Values.Contains(item);
        }

        public List<QGuid> GetExternalReferenceIds(LibraryDataId item)
        {
            if(!_reverseMapping.TryGetValue(item, out var externalReferenceIds))
            {
                return new List<QGuid>();
            }
            // This returns a copy, so the caller may change it without touching the index.
            return externalReferenceIds.ToList();
        }

        public IEnumerable<LibraryDataId> GetMapped()
        {
            return _mapping.Values;
        }

        public static AddRemoveChange<QGuid> Compare(LibraryMapping parent, LibraryMapping derived)
        {
            if (object.ReferenceEquals(parent, derived))
            {
                return AddRemoveChange<QGuid>.Empty();
            }

            var added = derived.GetExternalReferenceIds().Except(parent.GetExternalReferenceIds()).ToList();
            var removed = parent.GetExternalReferenceIds().Except(derived.GetExternalReferenceIds()).ToList();

            var shared = parent.GetExternalReferenceIds().Intersect(derived.GetExternalReferenceIds());
            var modified = new List<QGuid>();
            foreach (var externalReference in shared)
            {
                // A reference present on both sides counts as modified when it points at items
                // that are not Equal. Example: X maps to item 1 in the parent and item 2 in the
                // derived mapping, so X goes into modified, not into added or removed.
                if (!parent.GetItem(externalReference).Equals(derived.GetItem(externalReference)))
                {
                    modified.Add(externalReference);
                }
            }

            return new AddRemoveChange<QGuid>(added, removed, modified);
        }

        public static List<QGuid> GetConflicts(AddRemoveChange<QGuid> modifications1, LibraryMapping mapping1, AddRemoveChange<QGuid> modifications2, LibraryMapping mapping2)
        {
            var addedOrChanged1 = modifications1.AddedOrChanged;
            var addedOrChanged2 = modifications2.AddedOrChanged;

            // A reference conflicts when one side added or retargeted it and the other removed it,
            // or when both added or retargeted it to different items. Both sides pointing it at
            // the same item is not a conflict.
            var conflicts = addedOrChanged1.Intersect(modifications2.Removed).ToList();

            conflicts.AddRange(addedOrChanged2.Intersect(modifications1.Removed));

            var bothModified = addedOrChanged1.Intersect(addedOrChanged2);

            foreach (var externalReference in bothModified)
            {
                if(!mapping1.GetItem(externalReference).Equals(mapping2.GetItem(externalReference)))
                {
                    conflicts.Add(externalReference);
                }
            }

            return conflicts;
        }

        /// <summary>
        /// Each item key in _reverseMapping lists the references mapped to it here.
        /// RegisterExternalReference and UnregisterExternalReference remove an item's entry once
        /// its set becomes empty.
        /// </summary>
        private readonly Dictionary<QGuid, LibraryDataId> _mapping = new Dictionary<QGuid, LibraryDataId>();
        private readonly Dictionary<LibraryDataId, HashSet<QGuid>> _reverseMapping = new Dictionary<LibraryDataId, HashSet<QGuid>>();
    }
}
