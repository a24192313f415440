/*
 * Base class for items held in a LibraryBase, each carrying an integer Id, an optional external
 * Guid and a finalized flag. The Id comes from the table's GetNextId, or is given when reading.
 * OnConstructionComplete sets the flag and adds the item to its table, and both serializers refuse
 * items that are not finalized.
 */
using Newtonsoft.Json.Linq;
using Obtevia.Utils;
using System;
using System.IO;

namespace Obtevia.Library
{
    public abstract class LibraryItem
    {
        public readonly int Id;
        public readonly Guid? ExternalId;
        public bool Finalized => _finalized;
        private bool _finalized;
        private ILibraryBase _table;
        protected LibraryItem(ILibraryBase libraryTable, Guid? externalId)
        {
            // GetNextId only moves on once an item is added, so an item must be finalized before
            // the next one is constructed. Otherwise both get the same Id and the later add
            // replaces the earlier one.
            Id = libraryTable.GetNextId();
            ExternalId = externalId;
            _table = libraryTable;
        }

        /// <summary>
        /// An item without an external id, under the table's next id.
        /// </summary>
        protected LibraryItem(ILibraryBase libraryTable) : this(libraryTable, (Guid?)null)
        {
        }

        /// <summary>
        /// An item without an external id, under the given id (when reading).
        /// </summary>
        protected LibraryItem(ILibraryBase libraryTable, int id) : this(libraryTable, id, null)
        {
        }

        protected LibraryItem(ILibraryBase libraryTable, int id, Guid? externalId)
        {
            Id = id;
            ExternalId = externalId;
            _table = libraryTable;
        }

        public static void OnConstructionComplete<T>(T item) where T : LibraryItem
        {
            // This is ignored unless T is the item's exact runtime type. For B deriving from A,
            // OnConstructionComplete<A>(item) does nothing, while OnConstructionComplete<B>(item)
            // finalizes the item and adds it.
            if (item.GetType() != typeof(T))
            {
                return;
            }
            item._finalized = true;
            item._table.AddItem(item);
        }

        public JObject Serialize()
        {
            if (!Finalized)
            {
                throw new ArgumentException("Trying to serialize a LibraryItem that is not finalized!");
            }
            var result = new JObject()
            {
                { "Id", Id },
                { "ExternalId", ExternalId },
            };
            SerializeImpl(result);
            return result;
        }

        protected abstract void SerializeImpl(JObject result);

        public void SerializeBinary(BinaryWriter writer)
        {
            if (!Finalized)
            {
                throw new ArgumentException("Trying to serialize a LibraryItem that is not finalized!");
            }
            writer.Write(Id);
            writer.Write(ExternalId.HasValue);
            ExternalId?.WriteSystemGuid(writer);
            SerializeBinaryImpl(writer);
        }

        protected abstract void SerializeBinaryImpl(BinaryWriter writer);

        /// <summary>
        /// Subclasses define value equality, which LibraryBase uses for GetEquivalentItem and
        /// Compare.
        /// </summary>
        public abstract override bool Equals(object obj);
        public abstract override int GetHashCode();
    }
}
