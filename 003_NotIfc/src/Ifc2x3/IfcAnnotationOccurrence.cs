/*
 * Abstract layer between styled items and the concrete annotation occurrences. It passes item,
 * styles, name and content hash unchanged to IfcStyledItem and adds no fields.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcAnnotationOccurrence : IfcStyledItem
    {
        protected IfcAnnotationOccurrence(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, uint contentHash) : base(database, id, item_1, styles_2, name_3, contentHash)
        { }

        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    }
}
