/*
 * Bundles a planning table of new or changed tasks with a list of deleted item ids, and writes
 * both to and reads both from a binary stream. Serialize writes the table, then the deletion
 * count, then each id, and Deserialize reads them back in that same order.
 */
using Obtevia.MicroIfc;
using Obtevia.ProductPredicates;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obtevia.Utils;

namespace Obtevia.Library
{
    public class PlanningLibraryModifications : IBinarySerializable
    {
        public readonly PlanningLibraryTable Data;
        public readonly List<LibraryDataId> DeletedItemsList;
        /// <summary>
        /// Exposes the same list as a plain sequence; nothing is copied.
        /// </summary>
        public IEnumerable<LibraryDataId> DeletedItems => DeletedItemsList;

        public PlanningLibraryModifications(PlanningLibraryTable data, List<LibraryDataId> deletedItems)
        {
            this.Data = data;
            this.DeletedItemsList = deletedItems;
        }

        /// <summary>
        /// PlanningLibraryTable.ApplyModification returns early when this is false.
        /// </summary>
        public bool Any => Data.Tasks.Any() || DeletedItemsList.Any();

        public static PlanningLibraryModifications Deserialize(BinaryReader reader)
        {
            var data = PlanningLibraryTable.Read(reader);
            var deletedCount = reader.ReadInt32();
            // The count read from the stream is the initial capacity, so a negative count makes
            // the List constructor throw.
            var deletedItems = new List<LibraryDataId>(deletedCount);
            for (var i = 0; i < deletedCount; i++)
                deletedItems.Add(LibraryDataId.Deserialize(reader));

            return new PlanningLibraryModifications(data, deletedItems);
        }

        public void Serialize(BinaryWriter writer)
        {
            Data.Serialize(writer);
            writer.Write(DeletedItemsList.Count);
            foreach (var item in DeletedItemsList)
                item.Serialize(writer);
        }
    }
}
