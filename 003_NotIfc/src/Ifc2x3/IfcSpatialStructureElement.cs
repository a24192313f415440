/*
 * Base for IFC2x3 spatial structure elements, adding LongName and CompositionType to the product
 * attributes and exposing three inverse relationships. The inverses are not stored: each property
 * scans every relationship of its type in the database and keeps those pointing at this element's
 * IfcId. Results therefore reflect the database at each enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	using Obtevia;
	using Messages = Obtevia.Messages;

	public abstract class IfcSpatialStructureElement : IfcProduct
	{
		public readonly Entry<IfcId> LongName;
		public readonly Entry<IfcElementCompositionEnum> CompositionType;
		protected IfcSpatialStructureElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
		{
			this.LongName = longName_8;
			this.CompositionType = compositionType_9;
		}
		/// <summary>
		/// LongName joins the inherited references only when it is set and holds a non-null id.
		/// CompositionType is an enum and adds nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var _id in base.ReferencedIfcIds())
				yield return _id;
			if (LongName.Data == DataEntry.Value)
			{
				var _value = (IfcId)LongName.Value;
				if (!_value.IsNull)
					yield return LongName.Value;
			}
		}
		public IEnumerable<IfcRelReferencedInSpatialStructure> ReferencesElements
		{
			// The query is lazy, so every enumeration re-scans all relationships of this type.
			get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelReferencedInSpatialStructure).Select(x => (IfcRelReferencedInSpatialStructure)x).Where(x => (x.RelatingStructure.Data == DataEntry.Value && x.RelatingStructure.Value == IfcId)); }
		}
		public IEnumerable<IfcRelServicesBuildings> ServicedBySystems
		{
			// Matches when this element's IfcId is in the relationship's RelatedBuildings
			// collection; unset or null collections are skipped.
			get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelServicesBuildings).Select(x => (IfcRelServicesBuildings)x).Where(x => (x.RelatedBuildings.Data == DataEntry.Value && x.RelatedBuildings.Value != null && x.RelatedBuildings.Value.Contains(IfcId))); }
		}
		public IEnumerable<IfcRelContainedInSpatialStructure> ContainsElements
		{
			get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure).Select(x => (IfcRelContainedInSpatialStructure)x).Where(x => (x.RelatingStructure.Data == DataEntry.Value && x.RelatingStructure.Value == IfcId)); }
		}
	}
}
