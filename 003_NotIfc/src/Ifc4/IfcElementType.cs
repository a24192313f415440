/*
 * Abstract base for element type records: it adds one ElementType reference to the type product
 * fields, while subclasses supply the content hash.
 */
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4 {
public abstract class IfcElementType : IfcTypeProduct {
    public readonly Entry<IfcId> ElementType;

    protected IfcElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, contentHash) {
        this.ElementType = elementType_9;
    }

    /// <summary>
    /// Extends the base references with ElementType, but only when the entry holds a value that is
    /// not the null id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        foreach (var id in base.ReferencedIfcIds()) { yield return id; }
        if (ElementType.Data == DataEntry.Value && !ElementType.Value.IsNull) { yield return ElementType.Value; }
    }
}
}
