/*
 * Abstract base adding no attributes to IfcRepresentation; its constructor and ReferencedIfcIds
 * simply pass through to the base.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

using NotIfc;
using System;

namespace NotIfc.Ifc4x3Add2 {
  public abstract class IfcShapeModel : IfcRepresentation {
    protected IfcShapeModel(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4, uint contentHash) : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash) {
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Lazy inverse lookup: each enumeration scans all IfcShapeAspect objects and keeps those whose
    /// ShapeRepresentations contains this id.
    /// </summary>
    public IEnumerable<IfcShapeAspect> OfShapeAspect => Database.GetAllEntitiesOfType(IfcClassId.IfcShapeAspect).Select(x => (IfcShapeAspect) x).Where(x => x.ShapeRepresentations.Data == DataEntry.Value && x.ShapeRepresentations.Value != null && x.ShapeRepresentations.Value.Contains(IfcId));
  }
}
