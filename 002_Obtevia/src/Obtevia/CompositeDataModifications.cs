/*
 * Serializes a tree of data modifications in the same indexed layout as conflicts. Subclasses
 * report their non-empty children by index, and Serialize writes the count and then an index plus
 * payload for each child. Nested composites are awaited in place, so subclasses that add
 * asynchronous data still write in stream order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public abstract class CompositeDataModifications : IDataModification
    {
        /// <summary>
        /// Any is true as soon as one non-empty child exists, and it re-runs NonEmptyModifications
        /// on every call.
        /// </summary>
        public bool Any => NonEmptyModifications().Any();

        public abstract IEnumerable<(int, IDataModification)> NonEmptyModifications();

        public virtual async Task Serialize(BinaryWriter writer)
        {
            // The array snapshot keeps the written length in step with the entries that follow it.
            var nonEmptyModifications = NonEmptyModifications().ToArray();
            writer.Write(nonEmptyModifications.Length);
            foreach (var (index, modification) in nonEmptyModifications)
            {
                writer.Write(index);
                if(modification is CompositeDataModifications composite)
                {
                    // This is awaited before the next index is written, so the output stays
                    // sequential. Because the call is virtual, a
                    // CompositeDataModificationsWithData child appends its own data after its
                    // children.
                    await composite.Serialize(writer);
                }
                else if(modification is AddRemoveChange<QGuid> qGuidModifications)
                {
                    qGuidModifications.Serialize(writer);
                }
                else if(modification is MicroIfc.DeclarationTable.DeclarationTableModifications objectModifications)
                {
                    objectModifications.Serialize(writer);
                }
                else if(modification is MicroIfc.RelationTable.RelationTableModifications relationModifications)
                {
                    relationModifications.Serialize(writer);
                }
                else if(modification is MicroIfc.PropertyTable.PropertyTableModifications propertyDifference)
                {
                    propertyDifference.Serialize(writer);
                }
                else if (modification is BooleanModification booleanModification)
                {
                    booleanModification.Serialize(writer);
                }
            }
        }
    }
}
