using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
  /// <summary>
  /// Auto generated IFC 4.3 add2
  /// ENTITY IfcStyleModel
  /// ABSTRACT SUPERTYPE OF (IfcStyledRepresentation)
  /// SUBTYPE OF (IfcRepresentation);
  /// </summary>
  public abstract class IfcStyleModel : IfcRepresentation {
    /// <summary>
    /// Adds no fields; it passes the representation fields and content hash straight up.
    /// </summary>
    protected IfcStyleModel(IfcDatabase database, IfcId id, Entry<IfcId> contextOfItems_1, Entry<IfcId> representationIdentifier_2, Entry<IfcId> representationType_3, Entry<ReadOnlyCollection<IfcId>> items_4, uint contentHash) : base(database, id, contextOfItems_1, representationIdentifier_2, representationType_3, items_4, contentHash) {
    }

    /// <summary>
    /// Contributes no references of its own beyond the parent representation.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }
  }
}
