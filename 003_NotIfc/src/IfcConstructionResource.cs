/*
 * Abstract base that stores four resource attributes on top of IfcResource, three of them
 * references and one an enumeration. Subclass constructors pass these values and a precomputed
 * content hash through its constructor. It extends the referenced-id enumeration for dependency
 * tracking.
 */
using NotIfc.Ifc2x3;
using Obtevia;
using System.Collections.Generic;
namespace NotIfc
{
    namespace Ifc2x3
    {
        public abstract class IfcConstructionResource : IfcResource
        {
            #region attributes
            public readonly Entry<IfcId> ResourceIdentifier;
            public readonly Entry<IfcId> ResourceGroup;
            public readonly Entry<IfcResourceConsumptionEnum> ResourceConsumption;
            public readonly Entry<IfcId> BaseQuantity;
            #endregion
            #region constructors
            protected IfcConstructionResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> resourceIdentifier_6, Entry<IfcId> resourceGroup_7, Entry<IfcResourceConsumptionEnum> resourceConsumption_8, Entry<IfcId> baseQuantity_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
            {
                ResourceIdentifier = resourceIdentifier_6;
                ResourceGroup = resourceGroup_7;
                ResourceConsumption = resourceConsumption_8;
                BaseQuantity = baseQuantity_9;
            }
            #endregion
            #region IIfcBase_functions
            /// <summary>
            /// Yields the base ids first. It then adds ResourceIdentifier, ResourceGroup and
            /// BaseQuantity, each only when its entry holds a value whose id is not null.
            /// ResourceConsumption is an enum, so it is never yielded.
            /// </summary>
            public override IEnumerable<IfcId> ReferencedIfcIds()
            {
                foreach (var item in base.ReferencedIfcIds())
                {
                    yield return item;
                }
                if (ResourceIdentifier.Data == DataEntry.Value) { if (!ResourceIdentifier.Value.IsNull) { yield return ResourceIdentifier.Value; } }
                if (ResourceGroup.Data == DataEntry.Value) { if (!ResourceGroup.Value.IsNull) { yield return ResourceGroup.Value; } }
                if (BaseQuantity.Data == DataEntry.Value) { if (!BaseQuantity.Value.IsNull) { yield return BaseQuantity.Value; } }
            }
            #endregion
        }
    }
}
