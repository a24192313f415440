/*
 * Holds a tree of conflict sets whose subclasses report only their non-empty children, each tagged
 * with an integer index; Any and Serialize both walk that list. Serialize writes the child count,
 * then each child's index and payload. It recurses into nested composites and sends each known
 * leaf conflict type to the serializer that matches its key type.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obtevia
{
    public abstract class CompositeConflicts : IConflicts
    {
        public bool Any => NonEmptyConflicts().Any();

        public abstract IEnumerable<(int, IConflicts)> NonEmptyConflicts();

        public virtual void Serialize(BinaryWriter writer)
        {
            // The list is snapshotted into an array so the count written first matches the entries
            // written after it, and NonEmptyConflicts is enumerated only once.
            var nonEmptyConflicts = NonEmptyConflicts().ToArray();
            writer.Write(nonEmptyConflicts.Length);
            foreach (var (index, conflict) in nonEmptyConflicts)
            {
                writer.Write(index);
                // Only the types matched in this chain write a payload after their index.
                if (conflict is CompositeConflicts composite)
                {
                    composite.Serialize(writer);
                }
                else if (conflict is Conflicts<QGuid> qGuidConflicts)
                {
                    qGuidConflicts.Serialize(writer, QGuidSerializer.Instance);
                }
                else if (conflict is Conflicts<MicroIfc.RelationTable.RelationKey> relationKeyConflicts)
                {
                    relationKeyConflicts.Serialize(writer, MicroIfc.RelationTable.RelationKeySerializer.Instance);
                }
                else if (conflict is Conflicts<(QGuid, MicroIfc.FullPropertyPathId)> propertyConflict)
                {
                    propertyConflict.Serialize(writer, MicroIfc.PropertyTable.PropertySerializer.Instance);
                }
                else if (conflict is BooleanConflict booleanConflict)
                {
                    booleanConflict.Serialize(writer);
                }
            }
        }
    }
}
