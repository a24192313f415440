/*
 * Represents a control assignment relationship stored in an IfcDatabase. It holds a set of related
 * object ids and one relating control id, added to the fields IfcRelAssigns keeps. Items come from
 * Spawn, from TryRelAssignsToControlFromIfcString while a STEP record is read, or from AddCopyTo
 * when copying between databases, and the public constructor registers each one. ToString writes
 * the record back out. RespawnRelationship deletes or rebuilds it when referenced ids are
 * deprecated, and the equality and hashing members compare it with other items either directly or
 * through the items it references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
   [SuppressMessage("Microsoft.Performance", "CA1812:Avoid uninstantiated internal classes", Justification = "Instantiated using reflection.")]
   public sealed class IfcRelAssignsToControl : IfcRelAssigns
   {
      /// <summary>
      /// Reference to the control the related objects are assigned to; it is required, and
      /// RespawnRelationship deletes the relationship when it is unset, null or deprecated.
      /// </summary>
      public readonly Entry<IfcId> RelatingControl;
      public override IfcClassId ClassId() { return IfcClassId.IfcRelAssignsToControl; }
      /// <summary>
      /// Hashes every field except GlobalId and OwnerHistory, chains to the private constructor,
      /// and calls AddToDatabase only once RelatingControl has been assigned.
      /// </summary>
      public IfcRelAssignsToControl(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingControl_7) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7)) { AddToDatabase(); }
      /// <summary>
      /// Stores the fields and passes the hash to the base without registering the item; the
      /// creation paths in this class use the public overload.
      /// </summary>
      IfcRelAssignsToControl(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingControl_7, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash)
      {
         RelatingControl = relatingControl_7;
      }
      public static IfcRelAssignsToControl Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingControl_7)
      {
         // Throws instead of creating a second item for a GlobalId the database already knows.
         if (db.GetIfcIdForGuid(globalId_1).HasValue)
         {
            throw new Exception("IfcRelAssignsToControl.Spawn : database already contains guid " + globalId_1.IfcGuid);
         }
         // The new id is one past the current maximum, so with ids up to 99 the item becomes 100.
         return new IfcRelAssignsToControl(db, new IfcId((db.MaxIfcId()+1)), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7);
      }

      /// <summary>
      /// Reads data[1] to data[6] as owner history, name, description, related objects,
      /// related-objects type and relating control; data[0] is skipped because the guid comes in
      /// already parsed.
      /// </summary>
      public static (bool, IfcBase) TryRelAssignsToControlFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
      {
         bool ok = true;
         string arg;
         // An index past the end of the list reads as "$", so missing trailing arguments do not
         // throw.
         arg = (1 < data.Count) ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ownerHistory_2))
         {
            // A failed parse logs an error, clears ok and falls back to a Null entry, so every
            // later argument is still parsed and the item is still built.
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToControl " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         arg = (2 < data.Count) ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> name_3))
         {
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToControl " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         arg = (3 < data.Count) ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> description_4))
         {
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToControl " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         arg = (4 < data.Count) ? data[4] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
         {
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToControl " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
            // The list fallback carries an empty collection rather than a null value.
            relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
         }
         arg = (5 < data.Count) ? data[5] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<bool> relatedObjectsType_6))
         {
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToControl " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + arg);
            relatedObjectsType_6 = new Entry<bool>(DataEntry.Null, false);
         }
         arg = (6 < data.Count) ? data[6] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> relatingControl_7))
         {
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToControl " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            relatingControl_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         // The item is constructed and registered under the given id even when ok is false; the
         // flag is the caller's only sign of a failure.
         return (ok, new IfcRelAssignsToControl(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingControl_7));
      }

      /// <summary>
      /// Writes the attributes in the same order the parser reads them; Name and Description are
      /// written through SelectToIfcString with the database.
      /// </summary>
      public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCRELASSIGNSTOCONTROL(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(RelatedObjects) + "," + ImportIO.ToIfcString(RelatedObjectsType) + "," + ImportIO.ToIfcString(RelatingControl) + ");"; }

      public override IfcId GetRelatingObjectId()
      {

         // Reads Value without checking Data; when parsing the control failed, this holds
         // IfcId.Null.
         return RelatingControl.Value;
      }

      public override IEnumerable<IfcId> GetRelatedObjectIds()
      {

         // Yields nothing for an unset or null list and skips null ids inside a set list.
         if ((RelatedObjects.Data == DataEntry.Value) && (RelatedObjects.Value != null))
         {
            foreach (var id in RelatedObjects.Value.Where(id => id.IsNull == false))
            {
               yield return id;
            }
         }

      }


      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         // Returns the base class references, then the control when it is set and not null.
         foreach (var id in base.ReferencedIfcIds()) { yield return id; }
         if ((RelatingControl.Data == DataEntry.Value) && (RelatingControl.Value.IsNull == false))
         {
            yield return RelatingControl.Value;
         }
      }

      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         // Each reference is mapped to ids of the target database, while GlobalId and the bool
         // RelatedObjectsType are carried over as they are.
         var ifcId = IfcId.IfcIdCopy(map);
         var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
         var name_3 = ImportExtensions.IfcIdCopy(Name, map);
         var description_4 = ImportExtensions.IfcIdCopy(Description, map);
         var relatedObjects_5 = ImportExtensions.IfcIdCopy(RelatedObjects, map);
         var relatingControl_7 = ImportExtensions.IfcIdCopy(RelatingControl, map);
         // The constructor adds the copy to other; nothing is returned.
         var item = new IfcRelAssignsToControl(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingControl_7); 
      }
      /// <summary>
      /// Applies the deprecated ids in deprecations to this item and returns IfcId.Null when it was
      /// deleted, null when it is unchanged, or the id of the rebuilt item.
      /// </summary>
      public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
      {
         bool changed = false;
         Entry<ReadOnlyCollection<IfcId>> relatedObjects_5;
         // An unset, null, empty or fully deprecated list deletes the relationship; e.g. {#3} with
         // deprecations {#3} leaves nothing, so the item is removed.
         if ((RelatedObjects.Data != DataEntry.Value)
         || (RelatedObjects.Value == null)
         || (RelatedObjects.Value.Count == 0)
         || RelatedObjects.Value.All(id => deprecations.Contains(id)))
         {
            Database.RemoveObject(IfcId);
            return IfcId.Null;
         }
         else
         {
            relatedObjects_5 = RelatedObjects;
            // Only a partly deprecated list is rebuilt; e.g. {#3,#4,#8} with deprecations {#4}
            // becomes {#3,#8} and marks the item as changed.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
               relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray<IfcId>()));
               changed = true;
            }
         }

         // A missing or deprecated control deletes the relationship even when related objects
         // remain.
         if ((RelatingControl.Data != DataEntry.Value) || (RelatingControl.Value.IsNull) || (deprecations.Contains(RelatingControl.Value)))
         {
            Database.RemoveObject(IfcId);
            return IfcId.Null;
         }
         // When no id was filtered out, the item stays as it is and null is returned, which
         // differs from the IfcId.Null returned on deletion.
         if (!changed)
         {
            return null;
         }
         // The old object is removed first; the replacement keeps GlobalId and the other fields
         // but takes the filtered list and an id one past the maximum.
         Database.RemoveObject(IfcId);
         return new IfcRelAssignsToControl(Database, new IfcId((Database.MaxIfcId()+1)), GlobalId, OwnerHistory, Name, Description, relatedObjects_5, RelatedObjectsType, RelatingControl).IfcId;
      }
      public override bool SameData(IIfcBase item)
      {
         // Matches only an IfcRelAssignsToControl with equal GlobalId and OwnerHistory, then
         // checks the remaining fields through SameContent.
         if (item is IfcRelAssignsToControl other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory) { return SameContent(other); }
         return false;
      }
      public override bool SameContent(IIfcBase item)
      {
         // Compares the same fields ComputeContentHash covers, with related objects compared
         // through ContentEqualsExpressSet instead of ==.
         if (item is IfcRelAssignsToControl other && Name == other.Name && Description == other.Description && ImportExtensions.ContentEqualsExpressSet(RelatedObjects, other.RelatedObjects) && RelatedObjectsType == other.RelatedObjectsType && RelatingControl == other.RelatingControl) { return true; }
         return false;
      }

      /// <summary>
      /// Adds the content fields to a CRC-32 in a fixed order and returns its Inverse; changing the
      /// order of the Add calls changes the result.
      /// </summary>
      static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingControl_7)
      {
         var h = new Crc32();
         h.Add(name_3);
         h.Add(description_4);
         h.AddExpressSet(relatedObjects_5);
         h.Add(relatedObjectsType_6);
         h.Add(relatingControl_7);
         return h.Inverse;
      }

      public override IEnumerable<IfcId> AddOnTo()
      {
         // Returns no ids, so this relationship is an add-on to no other item.
         return Enumerable.Empty<IfcId>();
      }
      /// <summary>
      /// Hashes the referencing fields through the deep helpers and the bool RelatedObjectsType
      /// directly, then adds a set hash of this item's add-on list, which is null when addOns is
      /// null or lacks this IfcId.
      /// </summary>
      public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var h = new Crc32();
         h.AddDeepHash(Database, Name, addOns);
         h.AddDeepHash(Database, Description, addOns);
         h.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
         h.Add(RelatedObjectsType);
         h.AddDeepHash(Database, RelatingControl, addOns);
         List<IfcId>? thisAddOns;
         if (addOns != null)
         {
            if (!addOns.TryGetValue(IfcId, out var hack159))
            {
               thisAddOns = null;
            }
            else
            {
               thisAddOns = hack159;
            }
         }
         else
         {
            thisAddOns = null;
         }
         h.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
         return h.Inverse;
      }
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         // Compares the fields in DeepHash's order and returns false at the first difference; each
         // side is resolved in its own database.
         if (item is not IfcRelAssignsToControl other) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
         if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns)) { return false; }
         if (RelatedObjectsType != other.RelatedObjectsType) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, RelatingControl, thisAddOns, other.Database, other.RelatingControl, itemAddOns)) { return false; }
         List<IfcId>? thisAddOnTo;
         // Fetches each side's add-on list from its own map, using null when the map or the key is
         // missing, and compares the two lists as sets for the final result.
         if (thisAddOns != null)
         {
            if (!thisAddOns.TryGetValue(IfcId, out var hack323))
            {
               thisAddOnTo = null;
            }
            else
            {
               thisAddOnTo = hack323;
            }
         }
         else
         {
            thisAddOnTo = null;
         }
         List<IfcId>? addOnTo = null;
         if ((itemAddOns != null) && (itemAddOns.TryGetValue(other.IfcId, out var hack333)))
         {
            addOnTo = hack333;
         }
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnTo, thisAddOns, other.Database, addOnTo, itemAddOns, true);
      }
   }
}
