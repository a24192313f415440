/*
 * Stores library items of one type by integer Id and rebuilds them from JSON or a binary stream
 * through two factory delegates supplied by the owner. The factories receive this table, the
 * item's Id and its optional external Guid. An item reaches the table through
 * LibraryItem.OnConstructionComplete, which finalizes it and calls AddItem, so the read loops only
 * check Finalized. AddItem tracks the highest Id for GetNextId and raises ItemAdded and
 * ItemRemoved, and a lazily built reverse map answers GetEquivalentItem by item equality.
 */
using Newtonsoft.Json.Linq;
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obtevia.Library
{
    public class LibraryBase<T, H> : ILibraryBase where T : LibraryItem where H : ILibraryHolder
    {
        public H Holder => _holder;
        private readonly H _holder;
        private readonly Dictionary<int, T> _items = new Dictionary<int, T>();
        private readonly Func<LibraryBase<T, H>, int, Guid?, JToken, T> _itemCreator;
        private readonly Func<LibraryBase<T, H>, int, Guid?, BinaryReader, T> _itemCreatorBinary;
        /// <summary>
        /// This starts at -1 so the first id handed out is 0. It is never lowered on removal, so
        /// GetNextId does not hand out a removed id again.
        /// </summary>
        private int _maxId = -1;

        /// <summary>
        /// This stays null until GetEquivalentItem first runs, and AddItem and RemoveItem only
        /// maintain it once it exists. Keys use the items' own Equals and GetHashCode.
        /// </summary>
        private Dictionary<T,int> _itemToId;

        public event Action<T> ItemAdded;
        public event Action<T> ItemRemoved;

        public LibraryBase(Func<LibraryBase<T, H>, int, Guid?, JToken, T> itemCreatorJson, Func<LibraryBase<T, H>, int, Guid?, BinaryReader, T> itemCreatorBinary, H holder)
        {
            _itemCreator = itemCreatorJson;
            _itemCreatorBinary = itemCreatorBinary;
            _holder = holder;
        }

        public void ReadfromJson(JToken token)
        {
            if(token == null)
            {
                return;
            }

            foreach (var child in token.AsEnumerable())
            {
                var id = child.Value<int>("Id");
                var externalIdRaw = child.Value<string>("ExternalId");
                // A missing ExternalId gives null. Otherwise the text goes to Guid.Parse unless
                // IsNullOrEmpty holds, and Guid.Parse throws on text that is not a Guid.
                var externalId = externalIdRaw?.IsNullOrEmpty() ?? true ? (Guid?)null : Guid.Parse(externalIdRaw);
                if (!_itemCreator(this, id, externalId, child).Finalized)
                {
                    throw new ArgumentException("Created a LibraryItem that is not finalized!");
                }
            }
        }

        public void ReadBinary(BinaryReader reader)
        {
            var count = reader.ReadInt32();
            for(int i = 0; i < count; i++)
            {
                var id = reader.ReadInt32();
                Guid? externalId = null;
                // The per-item layout is the one LibraryItem.SerializeBinary writes: Id, a flag
                // for the external Guid, and the Guid when the flag is set. The factory reads the
                // rest.
                if(reader.ReadBoolean())
                {
                    externalId = reader.ReadSystemGuid();
                }

                if (!_itemCreatorBinary(this, id, externalId, reader).Finalized)
                {
                    throw new ArgumentException("Created a LibraryItem that is not finalized!");
                }
            }
        }

        public JArray SerializeJson()
        {
            var result = new JArray();
            foreach (var item in _items.Values)
            {
                result.Add(item.Serialize());
            }
            return result;
        }

        public void SerializeBinary(BinaryWriter writer)
        {
            writer.Write(_items.Count);
            foreach (var item in _items.Values)
            {
                item.SerializeBinary(writer);
            }
        }

        public int GetNextId()
        {
            return _maxId + 1;
        }

        private void AddItem(T item)
        {
            if(item == null)  
            {
                return;
            }

            // An item with the same Id replaces the stored one, and ItemRemoved fires for the old
            // item before ItemAdded fires for the new one.
            if(_items.TryGetValue(item.Id, out var removedEntry))
            {
                ItemRemoved?.Invoke(removedEntry);
            }

            _items[item.Id] = item;

            if (_itemToId != null)
            {
                if(removedEntry != null)
                {
                    _itemToId.Remove(removedEntry);
                }
                _itemToId[item] = item.Id;
            }

            if (item.Id > _maxId)
            {
                _maxId = item.Id;
            }

            ItemAdded?.Invoke(item);
        }

        public void AddItem(LibraryItem item)
        {
            // A null item fails this type test too, so it throws here instead of being ignored as
            // in the typed overload.
            if(item is T concrete)
            {
                AddItem(concrete);
            }
            else
            {
                throw new ArgumentException();
            }
        }

        public void RemoveItem(T item)
        {
            if (item == null)
            {
                return;
            }

            if (_itemToId != null)
            {
                _itemToId.Remove(item);
            }

            // This removes whatever is stored under item.Id, and ItemRemoved is raised even if
            // that Id was not present.
            _items.Remove(item.Id);

            ItemRemoved?.Invoke(item);
        }

        public T GetItem(int id)
        {
            if (_items.TryGetValue(id, out var item))
            {
                return item;
            }
            return default(T);
        }

        public IEnumerable<T> GetItems()
        {
            return _items.Values;
        }

        public T GetEquivalentItem(T externalItem)
        {
            if (_itemToId == null)
            {
                _itemToId = new Dictionary<T, int>();
                foreach(var kvp in _items)
                {
                    // Keep the first found id as the default id
                    if (!_itemToId.TryGetValue(kvp.Value, out var _))
                    {
                        _itemToId[kvp.Value] = kvp.Key;
                    }
                }
            }
            if (_itemToId.TryGetValue(externalItem, out var key)) {
                return GetItem(key);
            }
            else
            {
                return default;
            }
        }

        /// <summary>
        /// Except compares by the items' Equals and GetHashCode, not by Id, and drops duplicates.
        /// Example: parent {a, b} and derived {b, c} give added [c] and removed [a].
        /// </summary>
        public static (List<T> added, List<T> removed) Compare(LibraryBase<T, H> parent, LibraryBase<T, H> derived)
        {
            if (object.ReferenceEquals(parent, derived))
            {
                return (new List<T>(), new List<T>());
            }

            var parentItems = parent.GetItems();
            var derivedItems = derived.GetItems();

            var added = derivedItems.Except(parentItems).ToList();
            var removed = parentItems.Except(derivedItems).ToList();

            return (added, removed);
        }
    }
}
