#pragma warning disable CS1591

using System.Collections.Generic;
using System.Linq;
using ImportIO = NotIfc.ImportIO;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// A feature element is a non-spatial element that results from a shape feature modification. The element is introduced into a model in combination with the IfcRelVoidsElement or the IfcRelProjectsElement relationship class.
    /// </summary>
    public abstract partial class IfcFeatureElement : IfcElement
    {
		/// <summary>
		/// Passes everything through unchanged. A feature element adds no attributes of its own, so
		/// the content hash comes from the concrete subtype.
		/// </summary>
		protected IfcFeatureElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, /* contentHash */ uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) { }

        /// <summary>
        /// Adds no references of its own; the inverse relations below are queried, not stored.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
    }

    /// <summary>
    /// An IfcFeatureElementAddition is an element that describes physical features that are additive to the main body of an element. The geometric representation of the feature is provided by the inherited attribute Representation.
    /// The IfcFeatureElementAddition is associated with the element it is added to through the IfcRelProjectsElement relationship.
    /// </summary>
    public abstract partial class IfcFeatureElementAddition : IfcFeatureElement
    {
		protected IfcFeatureElementAddition(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, /* contentHash */ uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) { }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        // INVERSES
        public System.Collections.Generic.IEnumerable<IfcRelProjectsElement> ProjectsElements => Database.GetAllEntitiesOfType(IfcClassId.IfcRelProjectsElement).Select(x => (IfcRelProjectsElement)x)
            .Where(x => x.RelatedFeatureElement.Data == DataEntry.Value && x.RelatedFeatureElement.Value == IfcId);
    }

    /// <summary>
    /// An IfcFeatureElementSubtraction is an element that describes physical features that leave a void or hole in the main body of an element. The geometric representation of the feature is provided by the inherited attribute Representation.
    /// The IfcFeatureElementSubtraction is associated with the element it cuts through the IfcRelVoidsElement relationship.
    /// </summary>
    public abstract partial class IfcFeatureElementSubtraction : IfcFeatureElement
    {
		protected IfcFeatureElementSubtraction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, /* contentHash */ uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) { }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        // INVERSES
        public System.Collections.Generic.IEnumerable<IfcRelVoidsElement> VoidsElements => Database.GetAllEntitiesOfType(IfcClassId.IfcRelVoidsElement).Select(x => (IfcRelVoidsElement)x)
            .Where(x => x.RelatedOpeningElement.Data == DataEntry.Value && x.RelatedOpeningElement.Value == IfcId);
    }

}
