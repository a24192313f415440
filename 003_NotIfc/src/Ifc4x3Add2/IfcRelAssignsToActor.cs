/*
 * Represents an actor assignment relationship stored in an IfcDatabase. It holds a set of related
 * object ids, a relating actor id and an optional acting role, on top of the fields kept by
 * IfcRelAssigns. Items are made by Spawn for new data, by TryRelAssignsToActorFromIfcString when a
 * STEP record is read, or by AddCopyTo when copying into another database, and the public
 * constructor registers each one. ToString writes the record back out. RespawnRelationship
 * rebuilds or deletes it when referenced ids are deprecated, and SameData, ComputeContentHash,
 * DeepHash and DeepEquals compare it with other items either field by field or through the items
 * it references.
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
   public sealed class IfcRelAssignsToActor : IfcRelAssigns
   {
      /// <summary>
      /// Reference to the actor the related objects are assigned to; RespawnRelationship deletes
      /// the relationship when this entry is unset, null or deprecated.
      /// </summary>
      public readonly Entry<IfcId> RelatingActor;
      /// <summary>
      /// Optional reference to a role; when its target is deprecated, RespawnRelationship clears it
      /// rather than deleting the relationship.
      /// </summary>
      public readonly Entry<IfcId> ActingRole;
      public override IfcClassId ClassId() { return IfcClassId.IfcRelAssignsToActor; }
      /// <summary>
      /// Computes the content hash from every field except GlobalId and OwnerHistory before
      /// chaining to the private constructor, and calls AddToDatabase only after the chained body
      /// has assigned RelatingActor and ActingRole, so the item is fully set when registered.
      /// </summary>
      public IfcRelAssignsToActor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingActor_7, Entry<IfcId> actingRole_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingActor_7, actingRole_8, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingActor_7, actingRole_8)) { AddToDatabase(); }
      /// <summary>
      /// Stores the fields and hands the precomputed hash to the base but does not register the
      /// item; every creation in this class goes through the public overload instead.
      /// </summary>
      IfcRelAssignsToActor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingActor_7, Entry<IfcId> actingRole_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash)
      {
         RelatingActor = relatingActor_7;
         ActingRole = actingRole_8;
      }
      public static IfcRelAssignsToActor Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingActor_7, Entry<IfcId> actingRole_8)
      {
         // Refuses a GlobalId that the database already maps to an id, throwing with the guid in
         // the message instead of creating a second item for it.
         if (db.GetIfcIdForGuid(globalId_1).HasValue)
         {
            throw new Exception("IfcRelAssignsToActor.Spawn : database already contains guid " + globalId_1.IfcGuid);
         }
         // The new id is one past the current maximum, e.g. a highest id of 41 gives 42.
         return new IfcRelAssignsToActor(db, new IfcId((db.MaxIfcId()+1)), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingActor_7, actingRole_8);
      }

      /// <summary>
      /// Reads data[1] to data[7] as owner history, name, description, related objects,
      /// related-objects type, relating actor and acting role, in that order; data[0] is not read
      /// here because the guid arrives already parsed as globalId_1.
      /// </summary>
      public static (bool, IfcBase) TryRelAssignsToActorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
      {
         bool ok = true;
         string arg;
         // A position beyond the end of the list is treated as "$", so a short argument list is
         // read without throwing.
         arg = (1 < data.Count) ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ownerHistory_2))
         {
            // On a parse failure the method logs an error, clears ok and substitutes a Null entry,
            // so parsing continues and the item is still built; the caller learns of the failure
            // only from the returned flag.
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         arg = (2 < data.Count) ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> name_3))
         {
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         arg = (3 < data.Count) ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> description_4))
         {
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         arg = (4 < data.Count) ? data[4] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5))
         {
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg);
            // Unlike the id fallbacks, the list fallback carries an empty collection rather than a
            // null value.
            relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
         }
         arg = (5 < data.Count) ? data[5] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<bool> relatedObjectsType_6))
         {
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + arg);
            relatedObjectsType_6 = new Entry<bool>(DataEntry.Null, false);
         }
         arg = (6 < data.Count) ? data[6] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> relatingActor_7))
         {
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            relatingActor_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         arg = (7 < data.Count) ? data[7] : "$";
         if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> actingRole_8))
         {
            ok = false;
            Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssignsToActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
            actingRole_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         // The item is constructed and registered under the given id even when ok is false.
         return (ok, new IfcRelAssignsToActor(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingActor_7, actingRole_8));
      }

      /// <summary>
      /// Writes the id and the entity keyword, then the attributes in the same order the parser
      /// reads them; Name and Description go through SelectToIfcString, which also takes the
      /// database.
      /// </summary>
      public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCRELASSIGNSTOACTOR(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(RelatedObjects) + "," + ImportIO.ToIfcString(RelatedObjectsType) + "," + ImportIO.ToIfcString(RelatingActor) + "," + ImportIO.ToIfcString(ActingRole) + ");"; }

      public override IfcId GetRelatingObjectId()
      {

         // Reads Value without looking at Data; when the parser could not read the actor, it
         // stored IfcId.Null here.
         return RelatingActor.Value;
      }

      public override IEnumerable<IfcId> GetRelatedObjectIds()
      {

         // Yields nothing unless the list is set and non-null, and skips null ids inside it, e.g.
         // a list of #5, null and #7 yields #5 and #7.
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
         // Lists the base class references first, then adds the actor and the role, each only when
         // it is set and not null.
         foreach (var id in base.ReferencedIfcIds()) { yield return id; }
         if ((RelatingActor.Data == DataEntry.Value) && (RelatingActor.Value.IsNull == false))
         {
            yield return RelatingActor.Value;
         }
         if ((ActingRole.Data == DataEntry.Value) && (ActingRole.Value.IsNull == false))
         {
            yield return ActingRole.Value;
         }
      }

      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         // Every reference is translated through map into ids of the target database, while
         // GlobalId and the bool RelatedObjectsType are passed through unchanged.
         var ifcId = IfcId.IfcIdCopy(map);
         var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
         var name_3 = ImportExtensions.IfcIdCopy(Name, map);
         var description_4 = ImportExtensions.IfcIdCopy(Description, map);
         var relatedObjects_5 = ImportExtensions.IfcIdCopy(RelatedObjects, map);
         var relatingActor_7 = ImportExtensions.IfcIdCopy(RelatingActor, map);
         var actingRole_8 = ImportExtensions.IfcIdCopy(ActingRole, map);
         // The constructor registers the copy in other, so the method returns nothing.
         var item = new IfcRelAssignsToActor(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingActor_7, actingRole_8); 
      }
      /// <summary>
      /// Applies the deprecated ids in deprecations to this item. It returns IfcId.Null when the
      /// item was deleted, null when nothing changed, or the id of a rebuilt replacement.
      /// </summary>
      public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
      {
         bool changed = false;
         Entry<ReadOnlyCollection<IfcId>> relatedObjects_5;
         // With no usable related objects the relationship is deleted; an unset, null or empty
         // list deletes it, and so does a list such as {#5,#6} when deprecations holds both #5 and
         // #6.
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
            // A filtered copy is made only when some ids are deprecated; e.g. {#5,#6} with
            // deprecations {#6} becomes {#5} and marks the item as changed.
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
               relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray<IfcId>()));
               changed = true;
            }
         }

         // The actor is required, so an unset, null or deprecated actor deletes the relationship
         // even when the list survived filtering.
         if ((RelatingActor.Data != DataEntry.Value) || (RelatingActor.Value.IsNull) || (deprecations.Contains(RelatingActor.Value)))
         {
            Database.RemoveObject(IfcId);
            return IfcId.Null;
         }
         Entry<IfcId> actingRole_8;
         actingRole_8 = ActingRole;
         // The role is optional, so a removed role is cleared to a Null entry instead of deleting
         // the item.
         if ((ActingRole.Data == DataEntry.Value) && (deprecations.Contains(ActingRole.Value)))
         {
            changed = true;
            actingRole_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
         }
         // An unchanged item stays in place and reports null, which is distinct from the
         // IfcId.Null returned on deletion.
         if (!changed)
         {
            return null;
         }
         // The old object is removed before the replacement is built with the same GlobalId, a
         // fresh id one past the maximum, the filtered list and the possibly cleared role.
         Database.RemoveObject(IfcId);
         return new IfcRelAssignsToActor(Database, new IfcId((Database.MaxIfcId()+1)), GlobalId, OwnerHistory, Name, Description, relatedObjects_5, RelatedObjectsType, RelatingActor, actingRole_8).IfcId;
      }
      /// <summary>
      /// Matches only an item of the same class with equal GlobalId and OwnerHistory, and then
      /// defers to SameContent for the remaining fields.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
         if (item is IfcRelAssignsToActor other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory) { return SameContent(other); }
         return false;
      }
      public override bool SameContent(IIfcBase item)
      {
         // Compares every field except GlobalId and OwnerHistory, which are the same fields
         // ComputeContentHash covers; related objects go through ContentEqualsExpressSet instead
         // of ==, matching the AddExpressSet call in the hash.
         if (item is IfcRelAssignsToActor other && Name == other.Name && Description == other.Description && ImportExtensions.ContentEqualsExpressSet(RelatedObjects, other.RelatedObjects) && RelatedObjectsType == other.RelatedObjectsType && RelatingActor == other.RelatingActor && ActingRole == other.ActingRole) { return true; }
         return false;
      }

      /// <summary>
      /// Feeds the content fields into a CRC-32 in a fixed order and returns its Inverse;
      /// reordering the Add calls changes the resulting value.
      /// </summary>
      static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<bool> relatedObjectsType_6, Entry<IfcId> relatingActor_7, Entry<IfcId> actingRole_8)
      {
         var h = new Crc32();
         h.Add(name_3);
         h.Add(description_4);
         h.AddExpressSet(relatedObjects_5);
         h.Add(relatedObjectsType_6);
         h.Add(relatingActor_7);
         h.Add(actingRole_8);
         return h.Inverse;
      }

      public override IEnumerable<IfcId> AddOnTo()
      {
         // Returns no ids, so this relationship names no item it is an add-on to.
         return Enumerable.Empty<IfcId>();
      }
      /// <summary>
      /// Hashes each referencing field with the deep helpers, which receive Database and addOns,
      /// and adds the bool RelatedObjectsType as it is. It then adds a set hash of the add-on list
      /// stored under this IfcId, which is null when addOns is null or has no entry for this id.
      /// </summary>
      public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var h = new Crc32();
         h.AddDeepHash(Database, Name, addOns);
         h.AddDeepHash(Database, Description, addOns);
         h.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
         h.Add(RelatedObjectsType);
         h.AddDeepHash(Database, RelatingActor, addOns);
         h.AddDeepHash(Database, ActingRole, addOns);
         List<IfcId>? thisAddOns;
         if (addOns != null)
         {
            if (!addOns.TryGetValue(IfcId, out var hack123))
            {
               thisAddOns = null;
            }
            else
            {
               thisAddOns = hack123;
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
         // Checks the fields in the same order DeepHash hashes them and stops at the first
         // mismatch; each side is resolved in its own database, so the two items can come from
         // different databases.
         if (item is not IfcRelAssignsToActor other) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
         if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, other.Database, other.RelatedObjects, itemAddOns)) { return false; }
         if (RelatedObjectsType != other.RelatedObjectsType) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, RelatingActor, thisAddOns, other.Database, other.RelatingActor, itemAddOns)) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, ActingRole, thisAddOns, other.Database, other.ActingRole, itemAddOns)) { return false; }
         List<IfcId>? thisAddOnTo;
         // Takes this item's add-on list from thisAddOns and the other item's list from
         // itemAddOns, each null when the map or the key is missing, and ends by comparing the two
         // lists as sets.
         if (thisAddOns != null)
         {
            if (!thisAddOns.TryGetValue(IfcId, out var hack314))
            {
               thisAddOnTo = null;
            }
            else
            {
               thisAddOnTo = hack314;
            }
         }
         else
         {
            thisAddOnTo = null;
         }
         List<IfcId>? addOnTo = null;
         if ((itemAddOns != null) && (itemAddOns.TryGetValue(other.IfcId, out var hack324)))
         {
            addOnTo = hack324;
         }
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnTo, thisAddOns, other.Database, addOnTo, itemAddOns, true);
      }
   }
}
