/*
 * Maps external keys to integer item ids and resolves those ids through the injected library's
 * GetItem, so the mapping stores only ids and never holds items. Keys are written and read through
 * an ISerializer, in JSON as ExternalId/ItemId objects or in binary as a count followed by key/id
 * pairs. Registering or unregistering a key first hands any item it currently resolves to
 * GarbageCallBack, then updates the dictionary, then raises MappingModification. The static
 * Compare builds an added/removed/changed diff between two mappings, and GetConflicts takes two
 * such diffs and returns the keys the two sides changed incompatibly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obtevia.MeshModel;
using Obtevia.Utils;


#nullable disable
namespace Obtevia.Library
{
    public class LibraryMapping<Key, ItemType, HolderType> where ItemType : LibraryItem where HolderType : ILibraryHolder
    {
        /// <summary>
        /// Raised after the dictionary has changed: Add for a key that was new, Change for a key
        /// that was overwritten, and Remove only when a key was actually present.
        /// </summary>
        public event Action<ModificationType, Key> MappingModification;
        /// <summary>
        /// Called with the key and the item it resolved to, just before that mapping is overwritten
        /// or removed; skipped when GetItem returns null for the key.
        /// </summary>
        public Action<Key, ItemType> GarbageCallBack { get; set; }

        /// <summary>
        /// Several keys may map to the same id, so every reverse lookup by item scans the values.
        /// </summary>
        readonly Dictionary<Key, int> _mapping = new();
        readonly LibraryBase<ItemType,HolderType> _library;
        readonly ISerializer<Key> _keySerialization;



        public LibraryMapping(LibraryBase<ItemType,HolderType> library,ISerializer<Key> keySerialization)
        {
            _library = library;
            _keySerialization = keySerialization;
        }

        /// <summary>
        /// A null token leaves the mapping untouched. Entries are merged into the existing
        /// contents, a repeated key keeps its last ItemId, and no MappingModification events are
        /// raised.
        /// </summary>
        public void ReadfromJson(JToken token)
        {
            if (token == null)
            {
                return;
            }

            foreach (var item in token.AsEnumerable())
            {
                var serializedId = _keySerialization.FromJson(item["ExternalId"]);
                var itemId = item.Value<int>("ItemId");
                
                _mapping[serializedId] = itemId;
            }
        }
        
        /// <summary>
        /// The format must match SerializeBinary: an Int32 count, then for each entry the key as
        /// written by the serializer, then an Int32 id. Existing entries are kept or overwritten,
        /// never cleared, and no events fire.
        /// </summary>
        public void ReadBinary(BinaryReader reader)
        {
            var count = reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var serializedId = _keySerialization.FromBinary(reader);
                var itemId = reader.ReadInt32();
                _mapping[serializedId] = itemId;
            }
        }
        
        public JArray SerializeJson()
        {
            var arr = new JArray();
            foreach (var (serializedId, itemId) in _mapping)
            {
                arr.Add(new JObject() { { "ExternalId", _keySerialization.ToJson(serializedId) }, { "ItemId", itemId } });
            }

            return arr;
        }
        
        public void SerializeBinary(BinaryWriter writer)
        {
            writer.Write(_mapping.Count);
            foreach (var (serializedId, itemId) in _mapping)
            {
                _keySerialization.ToBinary(serializedId,writer);
                writer.Write(itemId);
            }
        }

        /// <summary>
        /// Returns null for an unmapped key; otherwise returns whatever the library gives for the
        /// stored id.
        /// </summary>
        public ItemType GetItem(Key externalReferenceId)
        {
            if (_mapping.TryGetValue(externalReferenceId, out var id))
            {
                return _library.GetItem(id);
            }

            return null;
        }

        public void RegisterExternalReference(ItemType item, Key externalReferenceId)
        {
            // Captured before the overwrite so the event can tell Add from Change.
            bool hadKey = _mapping.ContainsKey(externalReferenceId);
            // The callback also fires when the same item is registered again under its current
            // key.
            if (GarbageCallBack != null)
            {
                var oldItem = GetItem(externalReferenceId);
                if (oldItem != null)
                {
                    GarbageCallBack(externalReferenceId,oldItem);
                }
            }
            _mapping[externalReferenceId] = item.Id;
            if (hadKey)
            {
                MappingModification?.Invoke(ModificationType.Change, externalReferenceId);
            }
            else
            {
                MappingModification?.Invoke(ModificationType.Add, externalReferenceId);   
            }
        }

        /// <summary>
        /// The callback runs before the removal so it can still read the old item; the Remove event
        /// fires only if the key existed.
        /// </summary>
        public void UnregisterExternalReference(Key externalReferenceId)
        {
            if (GarbageCallBack != null)
            {
                var item = GetItem(externalReferenceId);
                if (item != null)
                {
                    GarbageCallBack(externalReferenceId,item);
                }
            }
            if(_mapping.Remove(externalReferenceId))
            {
                MappingModification?.Invoke(ModificationType.Remove, externalReferenceId);
            }
        }

        /// <summary>
        /// Returns the live key collection, so changing the mapping while a caller enumerates it
        /// throws InvalidOperationException.
        /// </summary>
        public IEnumerable<Key> GetExternalReferenceIds()
        {
            return _mapping.Keys;
        }

        /// <summary>
        /// Linear scan over all mapped ids, so the cost grows with the size of the mapping.
        /// </summary>
        public bool IsMapped(ItemType item)
        {
            return _mapping.Values.Contains(item.Id);

        }

        /// <summary>
        /// Collects every key that points at the item's id; returns an empty list when none do.
        /// </summary>
        public List<Key> GetExternalReferenceIds(ItemType item)
        {
            var res = new List<Key>();
            foreach (var (externalId,itemId) in _mapping)
            {
                if (itemId == item.Id)
                {
                    res.Add(externalId);
                }
            }
            return res;
        }
        public IEnumerable<int> GetMappedIds()
        {
            return _mapping.Values;

        }

        /// <summary>
        /// Resolves each id lazily, one result per key, so an item mapped under two keys is yielded
        /// twice.
        /// </summary>
        public IEnumerable<ItemType> GetMapped()
        {
            return _mapping.Values.Select(i => _library.GetItem(i));
        }


        /// <summary>
        /// The same instance on both sides yields an empty diff. Example: parent {a→1, b→2} and
        /// derived {b→3, c→1} give added [c], deleted [a], and changed [b] unless the items for ids
        /// 2 and 3 are Equal.
        /// </summary>
        public static AddRemoveChange<Key> Compare(LibraryMapping<Key, ItemType, HolderType> parent,
            LibraryMapping<Key, ItemType, HolderType> derived)
        {
            if (parent == derived)
            {
                return AddRemoveChange<Key>.Empty();
            }

            var added = derived.GetExternalReferenceIds().Except(parent.GetExternalReferenceIds()).ToList();
            var deleted = parent.GetExternalReferenceIds().Except(derived.GetExternalReferenceIds()).ToList();

            var intersection = parent.GetExternalReferenceIds().Intersect(derived.GetExternalReferenceIds());
            var changed = new List<Key>();
            foreach (var key in intersection)
            {
                // Compares the resolved items with Equals rather than their ids, so two different
                // ids whose items are Equal count as unchanged.
                if (!((parent.GetItem(key)).Equals(derived.GetItem(key))))
                {
                    changed.Add(key);
                }
            }

            return new AddRemoveChange<Key>(added, deleted, changed);
        }

        /// <summary>
        /// A key conflicts when one side added or changed it and the other removed it, or when both
        /// sides set it to items that are not Equal. Example: side 1 changes k and removes m while
        /// side 2 changes m and also changes k to an equal item; only m is reported.
        /// </summary>
        public static List<Key> GetConflicts(AddRemoveChange<Key> modifications1,
            LibraryMapping<Key, ItemType, HolderType> mapping1,
            AddRemoveChange<Key> modifications2,
            LibraryMapping<Key, ItemType, HolderType> mapping2)
        {
            {
                var add1 = modifications1.AddedOrChanged;
                var add2 = modifications2.AddedOrChanged;

                //Added/Changed or deleted conflicts
                var res = add1.Intersect(modifications2.Removed).ToList();
                res.AddRange(add2.Intersect(modifications1.Removed));

                //changed to different values
                var addedandChangedIntersection = add1.Intersect(add2);
                foreach (var id in addedandChangedIntersection)
                {
                    if (!((mapping1.GetItem(id)).Equals(mapping2.GetItem(id))))
                    {
                        res.Add(id);
                    }
                }

                return res;
            }
        }
    }
}
