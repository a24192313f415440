using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Abstract parent for all facility parts
    /// </summary>
    public abstract class IfcFacilityPart : IfcSpatialStructureElement
    {
        #region MEMBERS

        /// <summary>
        /// Usage type of the facility part
        /// </summary>
        public readonly Entry<IfcFacilityUsageEnum> UsageType;
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Full constructor
        /// </summary>
        /// <param name="database">IfcDatabase that will contain the created facility part</param>
        protected IfcFacilityPart(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcFacilityUsageEnum> usageType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash)
        {
            // UsageType is the only attribute added at this level. The content hash arrives
            // already computed by the concrete subclass, which must include UsageType in it.
            UsageType = usageType_10;
        }

        #endregion

        #region OTHER

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        #endregion
    }
}
