/*
 * Keeps a many-to-many relation between QGuid references and LibraryDataId items in two
 * dictionaries of hash sets, so a lookup in either direction is a single dictionary hit. Register,
 * unregister and both readers update the forward and reverse maps together, and the unregister
 * paths drop any set that becomes empty. Compare and GetConflicts follow the same
 * added/removed/changed scheme as the single-valued mapping, but treat a key as changed when its
 * item sets differ according to ScrambledEquals. The mapping persists as JSON objects or as binary
 * records in which each key's item ids are written before the key itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Obtevia.Utils;

namespace Obtevia.Library
{
    public class LibraryMultiMapping
    {
        /// <summary>
        /// Forward map from reference to items. The rule kept by every mutator is that id is in
        /// _mapping[g] exactly when g is in _reverseMapping[id].
        /// </summary>
        readonly Dictionary<QGuid, HashSet<LibraryDataId>> _mapping = new();
        /// <summary>
        /// Reverse map from item to references, kept in step with _mapping so that item-side
        /// queries need no scan.
        /// </summary>
        readonly Dictionary<LibraryDataId, HashSet<QGuid>> _reverseMapping = new();

        /// <summary>
        /// Returns a new list, so callers can modify it freely; an unknown reference yields an
        /// empty list.
        /// </summary>
        public List<LibraryDataId> GetItems(QGuid externalReferenceId)
        {
            if (!_mapping.TryGetValue(externalReferenceId, out var result))
            {
                return new List<LibraryDataId>();
            }

            return result.ToList();
        }

        /// <summary>
        /// When the item is mapped this returns the live internal set, so any change a caller makes
        /// to it alters the reverse map directly; otherwise it returns a fresh empty set.
        /// </summary>
        public HashSet<QGuid> GetMappedGuids(LibraryDataId id)
        {
            if (!_reverseMapping.TryGetValue(id, out var result))
            {
                return new HashSet<QGuid>();
            }

            return result;
        }

        /// <summary>
        /// Registers a reference id for a library item.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="externalReferenceId"></param>
        /// <returns>true when the mapping did not exist before, false otherwise</returns>
        public bool RegisterExternalReference(LibraryDataId item, QGuid externalReferenceId)
        {
            // The reverse side is updated first and unconditionally; HashSet.Add ignores a
            // duplicate, so registering an existing pair again leaves it unchanged.
            if (_reverseMapping.TryGetValue(item, out var refIds))
            {
                refIds.Add(externalReferenceId);
            }
            else
            {
                _reverseMapping[item] = new HashSet<QGuid>() { externalReferenceId };
            }

            if (_mapping.TryGetValue(externalReferenceId, out var itemList))
            {
                // The pair already existed, so this returns false, as the summary states.
                if (itemList.Contains(item))
                {
                    return false;
                }

                itemList.Add(item);
                return true;
            }

            _mapping[externalReferenceId] = new HashSet<LibraryDataId>() { item };
            return true;
        }

        /// <summary>
        /// Returns false for an unknown reference. Otherwise it removes the key, takes the
        /// reference out of each of its items' reverse sets, and deletes any reverse set that
        /// becomes empty.
        /// </summary>
        public bool UnRegisterAllExternalReferences(QGuid externalReferenceId)
        {
            if (!_mapping.TryGetValue(externalReferenceId, out var value))
            {
                return false;
            }

            _mapping.Remove(externalReferenceId);

            foreach (var libraryDataId in value)
            {
                if (_reverseMapping.TryGetValue(libraryDataId, out var references))
                {
                    references.Remove(externalReferenceId);
                    if (references.Count == 0)
                    {
                        _reverseMapping.Remove(libraryDataId);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The reverse side is cleaned even when the reference has no forward entry. The return
        /// value depends only on whether the reference existed, so it is true even if the id was
        /// not in its set.
        /// </summary>
        public bool UnregisterExternalReference(LibraryDataId id, QGuid externalReferenceId)
        {
            if (_reverseMapping.TryGetValue(id, out var references))
            {
                references.Remove(externalReferenceId);
                if (references.Count == 0)
                {
                    _reverseMapping.Remove(id);
                }
            }

            if (!_mapping.TryGetValue(externalReferenceId, out var itemList))
            {
                return false;
            }

            itemList.Remove(id);
            if (itemList.Count == 0)
            {
                _mapping.Remove(externalReferenceId);
            }

            return true;
        }

        /// <summary>
        /// Behaves the same as GetMappedGuids: it hands back the live set or a new empty one.
        /// </summary>
        public HashSet<QGuid> GetExternalReferenceIds(LibraryDataId id)
        {
            if (!_reverseMapping.TryGetValue(id, out var references))
            {
                return new HashSet<QGuid>();
            }

            return references;
        }

        public IEnumerable<QGuid> GetExternalReferenceIds()
        {
            return _mapping.Keys;
        }

        /// <summary>
        /// Correct only because the unregister paths remove emptied reverse sets, so a present key
        /// always means at least one reference.
        /// </summary>
        public bool IsMapped(LibraryDataId id)
        {
            return _reverseMapping.ContainsKey(id);
        }

        /// <summary>
        /// The same instance yields an empty diff. Example: parent {g1→{x}, g2→{y}} and derived
        /// {g2→{y,z}} give added [], deleted [g1], and changed [g2].
        /// </summary>
        public static AddRemoveChange<QGuid> Compare(LibraryMultiMapping parent, LibraryMultiMapping derived)
        {
            if (parent == derived)
            {
                return AddRemoveChange<QGuid>.Empty();
            }

            var added = derived.GetExternalReferenceIds().Except(parent.GetExternalReferenceIds()).ToList();
            var deleted = parent.GetExternalReferenceIds().Except(derived.GetExternalReferenceIds()).ToList();

            var intersection = parent.GetExternalReferenceIds().Intersect(derived.GetExternalReferenceIds());
            var changed = intersection.Where((id) => !parent.GetItems(id).ScrambledEquals(derived.GetItems(id)))
                .ToList();

            return new AddRemoveChange<QGuid>(added, deleted, changed);
        }

        /// <summary>
        /// Reports references that one side added or changed while the other removed them, and
        /// references both sides set to item sets that ScrambledEquals finds different.
        /// </summary>
        public static List<QGuid> GetConflicts(AddRemoveChange<QGuid> modifications1, LibraryMultiMapping mapping1,
            AddRemoveChange<QGuid> modifications2, LibraryMultiMapping mapping2)
        {
            var add1 = modifications1.AddedOrChanged;
            var add2 = modifications2.AddedOrChanged;

            //Added/Changed or deleted conflicts
            var res = add1.Intersect(modifications2.Removed).ToList();
            res.AddRange(add2.Intersect(modifications1.Removed));

            //changed to different references
            res.AddRange(add1.Intersect(add2)
                .Where((id) => !mapping1.GetItems(id).ScrambledEquals(mapping2.GetItems(id))));

            return res;
        }

        /// <summary>
        /// Each element needs an "ExternalId" and an "ItemIds" array. The element's item set
        /// replaces any existing set for that key, and the reverse map is extended from the new
        /// set.
        /// </summary>
        public void Read(JToken token)
        {
            foreach (var item in token)
            {
                var serializedId = QGuidSerializer.Instance.FromJson(item["ExternalId"]);
                var itemId = item["ItemIds"].Select(LibraryDataId.Deserialize).ToHashSet();
                _mapping[serializedId] = itemId;

                foreach (var id in itemId)
                {
                    if (_reverseMapping.TryGetValue(id, out var references))
                    {
                        references.Add(serializedId);
                    }
                    else
                    {
                        _reverseMapping[id] = new HashSet<QGuid>() { serializedId };
                    }
                }
            }
        }

        /// <summary>
        /// Produces one object per reference, holding an ExternalId and an array of serialized item
        /// ids.
        /// </summary>
        public JArray Serialize()
        {
            return new JArray(_mapping.Select<KeyValuePair<QGuid, HashSet<LibraryDataId>>, JObject>(kvp =>
                new JObject()
                {
                    { "ExternalId", QGuidSerializer.Instance.ToJson(kvp.Key) },
                    { "ItemIds", new JArray(kvp.Value.Select((id) => id.Serialize())) },
                }));
        }

        /// <summary>
        /// Each record is read as an Int32 item count, then that many ids, and only then the key.
        /// This order must stay in step with SerializeBinary.
        /// </summary>
        public void ReadBinary(BinaryReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var itemCount = reader.ReadInt32();

                HashSet<LibraryDataId> itemId = new();
                for (int j = 0; j < itemCount; j++)
                {
                    itemId.Add(LibraryDataId.Deserialize(reader));
                }


                var serializedId = QGuid.ReadFrom(reader);

                _mapping[serializedId] = itemId;

                foreach (var id in itemId)
                {
                    if (_reverseMapping.TryGetValue(id, out var references))
                    {
                        references.Add(serializedId);
                    }
                    else
                    {
                        _reverseMapping[id] = new HashSet<QGuid>() { serializedId };
                    }
                }
            }
        }

        /// <summary>
        /// Writes each record with its item count and ids before the key, which is the order
        /// ReadBinary expects.
        /// </summary>
        public void SerializeBinary(BinaryWriter writer)
        {
            writer.Write(_mapping.Count);
            foreach (var (serializedId, itemSet) in _mapping)
            {
                writer.Write(itemSet.Count);
                foreach (var id in itemSet)
                {
                    id.Serialize(writer);
                }

                serializedId.WriteTo(writer);
            }
        }
    }
}
