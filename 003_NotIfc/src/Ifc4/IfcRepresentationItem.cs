using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
	/// <summary>
	/// An item (a standard geometry, a point set or node set, at text, or a complex aggregation of geometric items) 
	/// used in the definition of an IfcProductRepresentation within a specified geometric context
	/// </summary>
	public abstract class IfcRepresentationItem : IfcBase, IIfcLayeredItem
	{
		// ---------- CONSTRUCTOR ----------

		protected IfcRepresentationItem(IfcDatabase database, IfcId id, UInt32 contentHash)
			: base(database, id, contentHash)
		{
		}

		// ---------- DEPENDENCIES ----------

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// A bare item refers to nothing; subclasses with attributes override this to list
			// their own references.
			return Enumerable.Empty<IfcId>();
		}

		// ---------- DEPENDENCY - INVERSE ATTRIBUTES ----------

		/// <summary>
		/// Inverse: is assigned to the representation item either directly within a representation in a product or within a mapped representation of a product type.
		/// For IfcRepresentationItem, LayerAssignment [IfcPresentationLayerAssignment](0:1)
		/// </summary>
		public IEnumerable<IfcPresentationLayerAssignment> LayerAssignment =>
			Database.GetAllEntitiesOfType(IfcClassId.IfcPresentationLayerAssignment).Select(x => (IfcPresentationLayerAssignment)x)
			.Where(x => x.AssignedItems.Data == DataEntry.Value && x.AssignedItems.Value != null && x.AssignedItems.Value.Contains(IfcId));

		/// <summary>
		/// Inverse: Collects the presentation style assigned to this representation item. 
		/// <para>
		/// Examples for presentationstyle assignments are: curves defined by parameter values (with colour symbol), 
		/// text (with font), colour (with colour map image index), etc. This is an optional inverse attribute. 
		/// </para>
		/// For IfcRepresentationItem , StyledByItem [IfcStyledItem](0:1) : IFC 2x Edition
		/// </summary>
		public IEnumerable<IfcStyledItem> StyledByItem =>
			Database.GetAllEntitiesOfType(IfcClassId.IfcStyledItem).Select(x => (IfcStyledItem)x)
			.Where(x => x.Item.Data == DataEntry.Value && x.Item.Value == IfcId);

	}
}
