/*
 * Abstract base for relationships that link one relating object to a collection of related
 * objects. It stores both entries and leaves AddToDatabase to subclass constructors. It also
 * extends the inherited ReferencedIfcIds with these two references.
 */
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
   public abstract class IfcRelDecomposes : IfcRelationship
   {
      public readonly Entry<IfcId> RelatingObject;
      public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;

      protected IfcRelDecomposes(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingObject_5, Entry<ReadOnlyCollection<IfcId>> relatedObjects_6, uint contentHash)
         : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
      {
         RelatingObject = relatingObject_5;
         RelatedObjects = relatedObjects_6;
      }

      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         // Adds the relating object and then the non-null related ids, each only when its entry
         // holds DataEntry.Value and, for the collection, a non-null value.
         foreach (var found in base.ReferencedIfcIds()) yield return found;
         if (RelatingObject.Data == DataEntry.Value) { var val = RelatingObject.Value; if (!val.IsNull) yield return RelatingObject.Value; }
         if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
         {
            foreach (var found in RelatedObjects.Value.Where(id => !id.IsNull)) yield return found;
         }
         yield break;
      }
   }
}
