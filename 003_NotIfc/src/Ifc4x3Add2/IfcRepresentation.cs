/*
 * Abstract base for representations, holding an optional context, identifier and type reference
 * plus a set of item references. ReferencedIfcIds lists whichever of these are set and non-null.
 * Three inverse properties find the entities that point back at this representation by scanning
 * every entity of one class in the database each time they are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2 {
  public abstract class IfcRepresentation : IfcBase, IIfcLayeredItem {
    public readonly Entry<IfcId> ContextOfItems;//IfcRepresentationContext optional.
    public readonly Entry<IfcId> RepresentationIdentifier;//Label optional.
    public readonly Entry<IfcId> RepresentationType;//Label optional.
    /// <summary>
    /// Code here accepts a set entry whose collection is null and treats it as having no items.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Items;//SET[1:?]<IfcRepresentationItem>
    protected IfcRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4, uint contentHash)
      : base(database, id, contentHash) {
      ContextOfItems = contextOfItems_1;
      RepresentationIdentifier = representationIdentifier_2;
      RepresentationType = representationType_3;
      Items = items_4;
    }//IfcRepresentation
    /// <summary>
    /// Yields the context, identifier and type in that order, then the items in stored order,
    /// skipping null ids and unset entries.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      if (ContextOfItems.Data == DataEntry.Value) {
        IfcId id = ContextOfItems.Value;
        if (!id.IsNull) {
          yield return ContextOfItems.Value;
        }
      }
      if (RepresentationIdentifier.Data == DataEntry.Value) {
        IfcId id = RepresentationIdentifier.Value;
        if (!id.IsNull) {
          yield return RepresentationIdentifier.Value;
        }
      }
      if (RepresentationType.Data == DataEntry.Value) {
        IfcId id = RepresentationType.Value;
        if (!id.IsNull) {
          yield return RepresentationType.Value;
        }
      }
      if (Items.Data == DataEntry.Value && Items.Value != null) {
        foreach (IfcId id in Items.Value.Where(id => !id.IsNull)) {
          yield return id;
        }
      }
    }//ReferencedIfcIds
    /// <summary>
    /// Lazily filters all IfcRepresentationMap objects whose set MappedRepresentation equals this
    /// id; every enumeration rescans the whole class.
    /// </summary>
    public IEnumerable<IfcRepresentationMap> RepresentationMap {
      get {
        return Database.GetAllEntitiesOfType(IfcClassId.IfcRepresentationMap).Select(x => (IfcRepresentationMap)x).Where(x => x.MappedRepresentation.Data == DataEntry.Value && x.MappedRepresentation.Value == IfcId);
      }
    } //RepresentationMap
    public IEnumerable<IfcPresentationLayerAssignment> LayerAssignments {
      get {
        // Matches a layer assignment when its set, non-null AssignedItems collection contains this
        // id.
        return Database.GetAllEntitiesOfType(IfcClassId.IfcPresentationLayerAssignment).Select(x => (IfcPresentationLayerAssignment)x).Where(x => x.AssignedItems.Data == DataEntry.Value && x.AssignedItems.Value != null && x.AssignedItems.Value.Contains(IfcId));
      }
    } //LayerAssignments
    public IEnumerable<IfcProductRepresentation> OfProductRepresentation {
      get {
        // Matches a product representation whose set, non-null Representations list contains this
        // id; the scan repeats on every enumeration.
        return Database.GetAllEntitiesOfType(IfcClassId.IfcProductRepresentation).Select(x => (IfcProductRepresentation)x).Where(x => x.Representations.Data == DataEntry.Value && x.Representations.Value != null && x.Representations.Value.Contains(IfcId));
      }
    } //OfProductRepresentation
  }//IfcRepresentation
} //NotIfc.Ifc4x3Add2
