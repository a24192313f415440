/*
 * Base for material tables that can produce a mutable copy containing only the entries whose GUIDs
 * are in the filter.
 */
using System.Collections.Generic;
using Obtevia.Library;

namespace Obtevia {
    public abstract class MaterialTableBase : MasterDataSegment<MaterialTableModifications> {
        public MutableMaterialTable FilteredClone(IEnumerable<QGuid> filter) {
            var table = this as MaterialTable;
            var clone = new MutableMaterialTable();
            clone.ImportFrom(table, filter, false);
            return clone;
        }
    }
}
