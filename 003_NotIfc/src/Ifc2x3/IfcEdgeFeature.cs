/*
 * Abstract base for subtraction features that adds one length entry to the inherited attributes,
 * passing the other attributes and the subclass-supplied content hash to the base constructor.
 */
using System.Collections.Generic;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcEdgeFeature : IfcFeatureElementSubtraction
    {
        public readonly Entry<double> FeatureLength;

        protected IfcEdgeFeature(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> featureLength_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            this.FeatureLength = featureLength_9;
        }

        /// <summary>
        /// FeatureLength holds a number rather than a reference, so the inherited references are
        /// the complete set.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
    }
}
