/*
 * Abstract base for IFC4 construction resource entities that stores Usage, BaseCosts and
 * BaseQuantity on top of IfcResource and lists their ids for reference walks. The protected
 * constructor sets these fields once and passes the remaining attributes, with the precomputed
 * content hash, up to IfcResource.
 */
using System.Linq;
using ImportIO = global::ImportIO;

namespace NotIfc.Ifc4 {
#pragma warning disable
    public abstract class IfcConstructionResource : IfcResource {
        /// <summary>ENTITY IfcConstructionResource</summary>
        public readonly Entry<IfcId> Usage;

        /// <summary>ENTITY IfcConstructionResource</summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> BaseCosts;

        /// <summary>ENTITY IfcConstructionResource</summary>
        public readonly Entry<IfcId> BaseQuantity;

        protected IfcConstructionResource(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, contentHash) {
            Usage = usage_8;
            BaseCosts = baseCosts_9;
            BaseQuantity = baseQuantity_10;
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var referencedIfcId in base.ReferencedIfcIds()) yield return referencedIfcId;
            // These ids come after those of the base class. An entry whose Data is not Value is
            // skipped, as are a null BaseCosts collection and any null ids inside it.
            if (Usage.Data == DataEntry.Value) { IfcId e = Usage.Value; if (!e.IsNull) yield return Usage.Value; }
            if (BaseCosts.Data == DataEntry.Value && BaseCosts.Value != null) foreach (var id in BaseCosts.Value.Where(id=>!id.IsNull)) { yield return id; }
            if (BaseQuantity.Data == DataEntry.Value) { IfcId e = BaseQuantity.Value; if (!e.IsNull) yield return BaseQuantity.Value; }
        }
    }
#pragma warning restore
}
