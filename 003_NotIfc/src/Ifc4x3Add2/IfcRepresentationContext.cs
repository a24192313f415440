/*
 * Abstract base for representation contexts with two optional label references. ReferencedIfcIds
 * yields each one that is set and non-null, and RepresentationsInContext finds the representations
 * that name this context.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2 {
  public abstract class IfcRepresentationContext : IfcBase {
    public readonly Entry<IfcId> ContextIdentifier;//Label optional.
    public readonly Entry<IfcId> ContextType;//Label optional.
    protected IfcRepresentationContext(IfcDatabase database, IfcId id, Entry<IfcId> contextIdentifier_1, Entry<IfcId> contextType_2, uint contentHash)
      : base(database, id, contentHash) {
      ContextIdentifier = contextIdentifier_1;
      ContextType = contextType_2;
    }//IfcRepresentationContext
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      if (ContextIdentifier.Data == DataEntry.Value) {
        IfcId id = ContextIdentifier.Value;
        if (!id.IsNull) {
          yield return ContextIdentifier.Value;
        }
      }
      if (ContextType.Data == DataEntry.Value) {
        IfcId id = ContextType.Value;
        if (!id.IsNull) {
          yield return ContextType.Value;
        }
      }
    }//ReferencedIfcIds
    public IEnumerable<IfcRepresentation> RepresentationsInContext {
      get {
        // Scans every IfcRepresentation on each enumeration and keeps those whose ContextOfItems
        // is set and equals this id; an unset context never matches.
        return Database.GetAllEntitiesOfType(IfcClassId.IfcRepresentation).Select(x => (IfcRepresentation)x).Where(x => x.ContextOfItems.Data == DataEntry.Value && x.ContextOfItems.Value == IfcId);
      }
    } //RepresentationsInContext
  }//IfcRepresentationContext
} //NotIfc.Ifc4x3Add2
