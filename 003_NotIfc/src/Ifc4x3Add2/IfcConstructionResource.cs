/*
 * Abstract base for construction resources that adds three optional attributes, Usage, BaseCosts
 * and BaseQuantity, to those of IfcResource. Derived classes pass these entries and a precomputed
 * content hash through the protected constructor. They inherit ReferencedIfcIds, which yields the
 * base references first and then the new ones.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2 {

#nullable disable
    public abstract class IfcConstructionResource : IfcResource {

        /// <summary>
        /// Usage: OPTIONAL IfcConstructionResourceUsage;
        /// </summary>
        public readonly Entry<IfcId> Usage;

        /// <summary>
        /// BaseCosts: OPTIONAL SET [0:?] OF IfcAppliedValue;
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> BaseCosts;

        /// <summary>
        /// BaseQuantity: OPTIONAL IfcPhysicalQuantity;
        /// </summary>
        public readonly Entry<IfcId> BaseQuantity;

        protected IfcConstructionResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, contentHash) {
            Usage = usage_8;
            BaseCosts = baseCosts_9;
            BaseQuantity = baseQuantity_10;
        }

        /// <summary>
        /// Entries not in the Value state are skipped, as are null ids, so an unset or null
        /// attribute contributes nothing. For BaseCosts, a null collection is skipped too, and only
        /// its non-null ids are yielded.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var item in base.ReferencedIfcIds()) {
                yield return item;
            }
            if (Usage.Data == DataEntry.Value) {
                var id = Usage.Value;
                if (!id.IsNull) {
                    yield return Usage.Value;
                }
            }
            if (BaseCosts.Data == DataEntry.Value && BaseCosts.Value is not null) {
                foreach (var item in BaseCosts.Value.Where(id => !id.IsNull)) {
                    yield return item;
                }
            }
            if (BaseQuantity.Data == DataEntry.Value) {
                var id = BaseQuantity.Value;
                if (!id.IsNull) {
                    yield return BaseQuantity.Value;
                }
            }
        }

    }

}
