using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

// Auto generated code, do not edit
namespace NotIfc.Ifc4
{
    /// <summary>
	/// Specifies a type of a flow storage device.
	///
	/// NOTE  The [IfcFlowStorageDeviceTypeEnum](lexical/IfcFlowStorageDeviceTypeEnum.htm) defines a list of standard types for flow storage devices (e.g. tank).
	/// </summary>
	public abstract class IfcFlowStorageDeviceType : IfcDistributionFlowElementType
	{
        protected IfcFlowStorageDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash)
            :
            base(database,
		 id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
		}
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}		
	}
}
