/*
 * Abstract base for IFC4 construction resource type entities that stores BaseCosts and
 * BaseQuantity on top of IfcTypeResource and reports their ids for reference walks. The protected
 * constructor sets both fields once and passes the rest, with the content hash computed by the
 * subclass, up to IfcTypeResource.
 */
using System.Linq;
using ImportIO = global::ImportIO;

namespace NotIfc.Ifc4 {
#pragma warning disable
    public abstract class IfcConstructionResourceType : IfcTypeResource {
        /// <summary>ENTITY IfcConstructionResourceType</summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> BaseCosts;

        /// <summary>ENTITY IfcConstructionResourceType</summary>
        public readonly Entry<IfcId> BaseQuantity;

        protected IfcConstructionResourceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, contentHash) {
            BaseCosts = baseCosts_10;
            BaseQuantity = baseQuantity_11;
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var referencedIfcId in base.ReferencedIfcIds()) yield return referencedIfcId;
            // Runs after the base ids are yielded. Entries whose Data is not Value, a null
            // collection and null ids inside the collection yield nothing.
            if (BaseCosts.Data == DataEntry.Value && BaseCosts.Value != null) foreach (var id in BaseCosts.Value.Where(id=>!id.IsNull)) { yield return id; }
            if (BaseQuantity.Data == DataEntry.Value) { IfcId e = BaseQuantity.Value; if (!e.IsNull) yield return BaseQuantity.Value; }
        }
    }
#pragma warning restore
}
