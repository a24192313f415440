using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

/// IfcDistributionFlowElementType
// Distribution flow elements are particular type of distribution elements. They are delivering building services in the area they have been installed. They are linked to other elements using ports—from which building services can be transported or routed.
// NOTE  IfcDistributionFlowElement may contain zero, one or more ports. These ports are used to connect distribution elements together. A duct, for example, is routed between a fire damper and a diffuser, each of the duct, fire damper and diffuser having ports.
// 
// HISTORY New Entity in IFC2x2
// IFC4 change: reference to a ProductRepresentation has been removed and replaced by RepresentationMaps

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Abstract, so it is never instantiated or parsed directly. Concrete subtypes supply ClassId,
	/// the content hash and registration.
	/// </summary>
	public abstract class IfcDistributionFlowElementType : IfcDistributionElementType
	{

		/// IfcDistributionFlowElementType
		// Distribution flow elements are particular type of distribution elements. They are delivering building services in the area they have been installed. They are linked to other elements using ports—from which building services can be transported or routed.
		// NOTE  IfcDistributionFlowElement may contain zero, one or more ports. These ports are used to connect distribution elements together. A duct, for example, is routed between a fire damper and a diffuser, each of the duct, fire damper and diffuser having ports.
		// 
		// HISTORY New Entity in IFC2x2
		// IFC4 change: reference to a ProductRepresentation has been removed and replaced by RepresentationMaps

		protected IfcDistributionFlowElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash)
		: base(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9, contentHash) { }

		// data section override

		public override IEnumerable<IfcId> ReferencedIfcIds ()
		{
			// No references beyond the inherited ones.
			return base.ReferencedIfcIds();
		}

		// methods section override

	}
}
