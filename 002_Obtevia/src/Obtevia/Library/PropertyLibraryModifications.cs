/*
 * Carries a property library table of added or changed sets and properties, plus guid lists of
 * deleted sets and deleted properties. It is written as table, deleted sets, deleted properties.
 */
using Obtevia.MicroIfc;
using Obtevia.Utils;
using System;
using System.Collections.Generic;
using System.IO;

namespace Obtevia.Library
{
    public class PropertyLibraryModifications : IBinarySerializable
    {
        public readonly PropertyLibraryTable PropertyLibraryTable;
        public readonly List<Guid> DeletedPropertySets;
        public readonly List<Guid> DeletedProperties;

        /// <summary>
        /// Outside code can get an instance only through Deserialize or a subclass.
        /// </summary>
        protected PropertyLibraryModifications(PropertyLibraryTable propertyLibraryTable, List<Guid> deletedPropertySets, List<Guid> deletedProperties)
        {
            PropertyLibraryTable = propertyLibraryTable;
            this.DeletedPropertySets = deletedPropertySets;
            this.DeletedProperties = deletedProperties;
        }

        public static PropertyLibraryModifications Deserialize(BinaryReader reader)
        {
            // C# evaluates arguments left to right, so the table is read before the two guid
            // lists, matching the order Serialize writes.
            return new PropertyLibraryModifications(PropertyLibraryTable.Deserialize(reader),
                reader.ReadSystemGuidList(), reader.ReadSystemGuidList());
        }

        public void Serialize(BinaryWriter writer)
        {
            PropertyLibraryTable.Serialize(writer);
            DeletedPropertySets.WriteGuidList(writer);
            DeletedProperties.WriteGuidList(writer);
        }
    }
}
