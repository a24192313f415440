/*
 * Abstract base for flow controller type entities that adds no attributes of its own; its only
 * constructor is protected and forwards every inherited attribute and a precomputed content hash
 * to the base without adding the object to the database.
 */
using System.Collections.Generic;
using System;
using Obtevia;
namespace NotIfc.Ifc2x3
{
	using IfcIds = System.Collections.Generic.IEnumerable<IfcId>;
	
	/// <summary>
	/// IfcFlowControllerType
	/// 
	/// NotIfc attributes:
	/// (specified)      GlobalId
	/// (specified)      OwnerHistory
	/// (optional)       Name
	/// (optional)       Description
	/// (optional)       ApplicableOccurrence
	/// (optional)       HasPropertySets
	/// (optional)       RepresentationMaps
	/// (optional)       Tag
	/// (optional)       ElementType
	/// </summary>
	public abstract class IfcFlowControllerType : IfcDistributionFlowElementType
	{
		protected IfcFlowControllerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash)
				: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
		}

		/// <summary>
		/// Adds no references beyond the base's, since the class holds no fields.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			 return base.ReferencedIfcIds();
		}
	}
}
