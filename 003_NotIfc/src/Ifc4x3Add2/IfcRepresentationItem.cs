/*
 * Abstract base for representation items, which contribute no references of their own but can find
 * the layer assignments and styled items that point at them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2 {
  public abstract class IfcRepresentationItem : IfcBase, IIfcLayeredItem {
    protected IfcRepresentationItem(IfcDatabase database, IfcId id, uint contentHash)
      : base(database, id, contentHash) {
    }//IfcRepresentationItem
    /// <summary>
    /// Contributes no ids at this level.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      yield break;
    }//ReferencedIfcIds
    public IEnumerable<IfcPresentationLayerAssignment> LayerAssignment {
      get {
        // Scans all layer assignments on each enumeration and keeps those whose set, non-null
        // AssignedItems contains this id.
        return Database.GetAllEntitiesOfType(IfcClassId.IfcPresentationLayerAssignment).Select(x => (IfcPresentationLayerAssignment)x).Where(x => x.AssignedItems.Data == DataEntry.Value && x.AssignedItems.Value != null && x.AssignedItems.Value.Contains(IfcId));
      }
    } //LayerAssignment
    public IEnumerable<IfcStyledItem> StyledByItem {
      get {
        // Keeps styled items whose Item is set and equals this id.
        return Database.GetAllEntitiesOfType(IfcClassId.IfcStyledItem).Select(x => (IfcStyledItem)x).Where(x => x.Item.Data == DataEntry.Value && x.Item.Value == IfcId);
      }
    } //StyledByItem
  }//IfcRepresentationItem
} //NotIfc.Ifc4x3Add2
