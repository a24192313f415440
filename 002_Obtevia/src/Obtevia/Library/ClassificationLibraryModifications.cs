/*
 * Bundles a set of changes to classification data: new or changed libraries and codes in a table,
 * plus Guids of deleted libraries and deleted codes. Binary reading and writing keep the order
 * table, then deleted libraries, then deleted items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obtevia.Utils;

namespace Obtevia.Library
{
    public class ClassificationLibraryModifications: IBinarySerializable
    {
        public readonly ClassificationLibraryTable Data = new ClassificationLibraryTable();
        public readonly List<Guid> DeletedLibraries = new List<Guid>();
        public readonly List<Guid> DeletedItems = new List<Guid>();

        public ClassificationLibraryModifications() { }

        public ClassificationLibraryModifications(ClassificationLibraryTable classificationLibraryTable, List<Guid> deletedLibraries, List<Guid> deletedItems)
        {
            Data = classificationLibraryTable;
            DeletedLibraries = deletedLibraries;
            DeletedItems = deletedItems;
        }

        /// <summary>
        /// True when there is anything to apply: any library or code in Data, or any deletion.
        /// </summary>
        public bool Any => Data.Libraries.Any() || Data.GetClassificationCodes().Any() || DeletedLibraries.Any() || DeletedItems.Any();

        public static ClassificationLibraryModifications Deserialize(BinaryReader reader)
        {
            // Arguments are read in the same order Serialize writes them.
            return new ClassificationLibraryModifications(
                ClassificationLibraryTable.Read(reader),
                SerializationUtils.ReadSystemGuidList(reader) ,
                SerializationUtils.ReadSystemGuidList(reader));
        }

        public void Serialize(BinaryWriter writer)
        {
            Data.Serialize(writer);
            // Each Guid list is written as its count followed by its entries.
            writer.Write(DeletedLibraries.Count);
            foreach (var item in DeletedLibraries)
            {
                SerializationUtils.WriteSystemGuid(item, writer);
            }
            writer.Write(DeletedItems.Count);
            foreach (var item in DeletedItems)
            {
                SerializationUtils.WriteSystemGuid(item, writer);
            }
        }
    }
}
