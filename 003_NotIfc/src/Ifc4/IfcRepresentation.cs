using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
	/// <summary>
	/// Identifies an element-based representation within a project 
	/// according to ISO/IEC 10303-43. represents the shape aspect(s) of individual building elements
	/// </summary>
	public abstract class IfcRepresentation : IfcBase, IIfcLayeredItem
	{
		// ---------- ATTRIBUTES - Declarations ----------

		public readonly Entry<IfcId> ContextOfItems; 

		// Context within which this representation has been defined

		public readonly Entry<IfcId> RepresentationIdentifier; 

		// An identifier for this particular representation, 'Body', 'FootPrint', 'FacetationModel', 'Layout' are common uses

		public readonly Entry<IfcId> RepresentationType;

		/// <summary>
		/// Null list elements are dropped in ReferencedIfcIds, so the collection may carry null
		/// ids; the collection itself may also be null even when Data is Value.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Items; 

		// A collection of representation items constituting the content (definition) of the representation


		// ---------- CONSTRUCTOR ----------

		protected IfcRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> items_4, UInt32 contentHash)
			: base(database, id, contentHash)
		{
			ContextOfItems = contextOfItems_1;
			RepresentationIdentifier = representationIdentifier_2;
			RepresentationType = representationType_3;
			Items = items_4;
		}

		// ---------- DEPENDENCIES ----------

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{

			// Only entries whose Data is Value can hold a reference; an entry with any other Data
			// is skipped whatever its Value field holds.
			if (ContextOfItems.Data == DataEntry.Value)
			{
				var data = ContextOfItems.Value;
				// A Value entry can still carry a null id, which must not be reported as a
				// dependency.
				if (!data.IsNull)
					yield return ContextOfItems.Value;
			}


			if (RepresentationIdentifier.Data == DataEntry.Value)
			{
				var data = RepresentationIdentifier.Value;
				if (!data.IsNull)
					yield return RepresentationIdentifier.Value;
			}


			if (RepresentationType.Data == DataEntry.Value)
			{
				var data = RepresentationType.Value;
				if (!data.IsNull)
					yield return RepresentationType.Value;
			}


			// Both checks are needed: Data can be Value while the list itself is null, and
			// iterating it would throw.
			if (Items.Data == DataEntry.Value && Items.Value != null) // null was set during import for unexpected $
			{
				var items = Items.Value.Where(id => !id.IsNull);
				foreach (var item in items)
					yield return item;
			}


		}

		// ---------- DEPENDENCY - INVERSE ATTRIBUTES ----------

		/// <summary>
		/// Inverse: enables the representation maps to be used in more than one representation of a product definition shape (shareing).
		/// For IfcRepresentationMap, RepresentationMap[IfcShapeRepresentation](0:1) : IFC2x Edition 2 addition, 
		/// this represents the usage of mapping source and mapping target within this representation. 
		/// Only one IfcRepresentationMap can be used at each IfcShapeRepresentation.
		/// </summary>
		public IEnumerable<IfcRepresentationMap> RepresentationMap =>
			Database.GetAllEntitiesOfType(IfcClassId.IfcRepresentationMap).Select(x => (IfcRepresentationMap)x)
			.Where(x => x.MappedRepresentation.Data == DataEntry.Value && x.MappedRepresentation.Value == IfcId);

		/// <summary>
		/// Each access scans every layer assignment in the database, so the cost grows with model
		/// size; cache the result if it is read in a loop.
		/// </summary>
		public IEnumerable<IfcPresentationLayerAssignment> LayerAssignments =>
			Database.GetAllEntitiesOfType(IfcClassId.IfcPresentationLayerAssignment).Select(x => (IfcPresentationLayerAssignment)x)
			.Where(x => x.AssignedItems.Data == DataEntry.Value && x.AssignedItems.Value != null && x.AssignedItems.Value.Contains(IfcId));

		/// <summary>
		/// Inverse: Collects a set of representations that is used by the product to represent its shape.
		/// </summary>
		public IEnumerable<IfcProductRepresentation> OfProductRepresentation =>
			Database.GetAllEntitiesOfType(IfcClassId.IfcProductRepresentation).Select(x => (IfcProductRepresentation)x)
			.Where(x => x.Representations.Data == DataEntry.Value && x.Representations.Value != null && x.Representations.Value.Contains(IfcId));

		
	}
}
