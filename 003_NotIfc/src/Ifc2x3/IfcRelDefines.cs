/*
 * Abstract base for relationships that hold only a related-objects collection. It stores that
 * collection for subclasses such as IfcRelDefinesByProperties and adds its ids to the inherited
 * ReferencedIfcIds.
 */
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
   public abstract class IfcRelDefines : IfcRelationship
   {
      public readonly Entry<ReadOnlyCollection<IfcId>> RelatedObjects;

      protected IfcRelDefines(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, uint contentHash)
         : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
      {
         RelatedObjects = relatedObjects_5;
      }
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         // Non-null related ids follow the base references, and only when the entry holds a
         // non-null value collection.
         foreach (var found in base.ReferencedIfcIds()) yield return found;
         if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
         {
            foreach (var found in RelatedObjects.Value.Where(id => !id.IsNull)) yield return found;
         }
         yield break;
      }
   }
}
