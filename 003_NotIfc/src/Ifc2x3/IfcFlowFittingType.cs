/*
 * Abstract intermediate type between IfcDistributionFlowElementType and the concrete flow fitting
 * types: its only constructor is protected and passes all nine attributes and the precomputed
 * content hash straight to the base, adding no state of its own.
 */
namespace NotIfc.Ifc2x3
{
    using Obtevia;

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;


    public abstract class IfcFlowFittingType : IfcDistributionFlowElementType
    {
        protected IfcFlowFittingType(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            UInt32 contentHash)
            : base(database, id, 
                  globalId_1, 
                  ownerHistory_2, 
                  name_3, 
                  description_4, 
                  applicableOccurrence_5, 
                  hasPropertySets_6, 
                  representationMaps_7, 
                  tag_8, 
                  elementType_9, 
                  contentHash)
        { }
        /// <summary>
        /// Adds no referenced ids, since this class declares no attributes beyond the base's.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
    }
}
