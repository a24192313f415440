namespace NotIfc.Ifc2x3
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using Obtevia;
	using NotIfc;

	// IFC2X3 EXPRESS Schema - IfcEnergyConversionDeviceType

	/// <summary>
	/// IFC2X3 EXPRESS Schema - IfcEnergyConversionDeviceType
	/// </summary>
	public abstract class IfcEnergyConversionDeviceType : IfcDistributionFlowElementType
	{
		/// <summary>
		/// This abstract type adds no fields and passes every argument, including the precomputed
		/// hash, through to its base.
		/// </summary>
		protected IfcEnergyConversionDeviceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
		}
		#region Generated for Database iteration

		/// <summary>
		/// Enumerate direct use references. May enumerate the same object twice. May enumerate objects not in database.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			// This type adds no references of its own; only the base type's references are
			// yielded.
			foreach (var id in base.ReferencedIfcIds()) yield return id;
		}
		#endregion Code gen for Database iteration
	}
}
