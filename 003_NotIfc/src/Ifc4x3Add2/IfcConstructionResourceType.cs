/*
 * Abstract base for construction resource types that adds the optional BaseCosts set and
 * BaseQuantity reference to the attributes of IfcTypeResource. Its protected constructor forwards
 * the first eleven attributes and the content hash to the base and keeps the two new entries.
 * ReferencedIfcIds appends their ids after those of the base.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2 {

#nullable disable
    public abstract class IfcConstructionResourceType : IfcTypeResource {

        /// <summary>
        /// BaseCosts: OPTIONAL SET [0:?] OF IfcAppliedValue;
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> BaseCosts;

        /// <summary>
        /// BaseQuantity: OPTIONAL IfcPhysicalQuantity;
        /// </summary>
        public readonly Entry<IfcId> BaseQuantity;

        protected IfcConstructionResourceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, contentHash) {
            BaseCosts = baseCosts_10;
            BaseQuantity = baseQuantity_11;
        }

        /// <summary>
        /// Only entries in the Value state count. Null ids and a null BaseCosts collection are
        /// skipped, so an empty or unset set yields nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var item in base.ReferencedIfcIds()) {
                yield return item;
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
