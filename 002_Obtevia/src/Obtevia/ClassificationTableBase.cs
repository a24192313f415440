/*
 * Gives classification tables a way to copy themselves into a new mutable table, keeping only the
 * entries selected by a filter of QGuid keys.
 */
using System.Collections.Generic;

namespace Obtevia
{
    public abstract class ClassificationTableBase : MasterDataSegment<ClassificationTableModifications>
    {
        public Library.MutableClassificationTable FilteredClone(IEnumerable<QGuid> filter)
        {
            // The cast through object gives null when this instance is not a
            // Library.ClassificationTable.
            var source = (object)this as Library.ClassificationTable;
            var clone = new Library.MutableClassificationTable();
            clone.ImportFrom(source, filter, false);
            return clone;
        }
    }



}
