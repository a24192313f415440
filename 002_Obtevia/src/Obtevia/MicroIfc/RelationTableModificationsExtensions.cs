/*
 * Presents a relation table as though a pending diff had already been applied, without changing
 * the table. Existing keys that the diff mentions are dropped, then the diff's additions are
 * appended, so a key with a non-addition entry in the diff disappears from the result. A null diff
 * yields the table exactly as stored. The second overload keeps only relations that involve one
 * guid and reports each one from that guid's side.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obtevia.MicroIfc
{
    public static class RelationTableModificationsExtensions
    {
        public static IEnumerable<RelationTable.RelationKey> GetEnumeratorAsUpdated(this RelationTable.RelationTableState table, RelationTable.RelationTableModifications diff)
        {
            if (diff == null) return table.GetEnumerator();
            // Any key present in the diff is excluded, whatever its modification type; added keys
            // come back through the next line.
            var updatedExisting = table.GetEnumerator().Where(key => { return !diff.Contains(key, out var _); });
            var added = diff.GetEnumerator().Where(pair => pair.Item2 == ModificationEnum.Addition).Select(pair => pair.Item1);
            return updatedExisting.Concat(added);
        }

        public static IEnumerable<(QGuid Second, RelationTable.GuidRelationEnum Relation)> GetEnumeratorAsUpdated(this RelationTable.RelationTableState table, RelationTable.RelationTableModifications diff, QGuid guid)
        {
            if (diff == null) return table.GetEnumerator(guid);

            // Each per-guid pair is rebuilt into a full RelationKey so it can be matched against
            // the diff's keys.
            var updatedExisting = table.GetEnumerator(guid)
                .Select(pair => { return new RelationTable.RelationKey(pair.Item2, guid, pair.Item1); })
                .Where(key => { return !diff.Contains(key, out var _); });
            // An added key counts if the guid appears on either side of it.
            var addedExisting = diff.GetEnumerator()
                .Where(pair => pair.Item2 == ModificationEnum.Addition)
                .Select(pair => pair.Item1)
                .Where(key => { return key.First == guid || key.Second == guid; });

            return updatedExisting.Concat(addedExisting).Select(key =>
            {
                // Example: for key (A, B, r) and guid B, the result is (A, GetMatching(r)), so the
                // relation reads from B's side.
                return key.First == guid
                    ? (key.Second, key.Relation)
                    : (key.First, RelationTable.GetMatching(key.Relation));
            });
        }
    }
}
