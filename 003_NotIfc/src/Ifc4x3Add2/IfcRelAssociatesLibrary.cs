// @file IfcRelAssociatesLibrary.cs

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
   /** Assignment of an external library.
    * Documentation: http://www.buildingsmart-tech.org/ifc/IFC4x3/alpha/html/schema/ifcrelconstraints/lexical/ifcrelassociateslibrary.htm */
   public sealed class IfcRelAssociatesLibrary : IfcRelAssociates // ENTITY IfcRelAssociatesLibrary
   {
      /// <summary>
      /// Reference to the library side of the relationship. Value is only meaningful as an object
      /// id when Data is DataEntry.Value.
      /// </summary>
      public readonly Entry<IfcId> RelatingLibrary; // : IfcLibrarySelect

      public override IfcClassId ClassId() { return IfcClassId.IfcRelAssociatesLibrary; }


      /// <summary>
      /// Public constructor. The hash leaves out GlobalId and OwnerHistory and covers the same
      /// fields that SameContent compares. After the private constructor has stored every field,
      /// the object registers itself in the database.
      /// </summary>
      public IfcRelAssociatesLibrary(IfcDatabase database, IfcId id,
         Obtevia.QGuid globalId_1,
         Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingLibrary_6)
         : this(database, id,
               globalId_1,
               ownerHistory_2, name_3, description_4, relatedObjects_5, relatingLibrary_6,
               ComputeContentHash(name_3, description_4, relatedObjects_5, relatingLibrary_6))
      {
         AddToDatabase();
      }


      /// <summary>
      /// Sets RelatingLibrary and hands the hash to the base class without registering anything.
      /// This lets the public constructor compute the hash before registration.
      /// </summary>
      private IfcRelAssociatesLibrary(IfcDatabase database, IfcId id,
         Obtevia.QGuid globalId_1,
         Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingLibrary_6, uint contentHash)
         : base(database, id,
               globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5,
               contentHash)
      {
         RelatingLibrary = relatingLibrary_6;
      }


      /** Spawn new object in database. */
      public static IfcRelAssociatesLibrary Spawn(IfcDatabase db,
         Obtevia.QGuid globalId_1,
         Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingLibrary_6)
      {
         // Refuses a GlobalId the database already holds. Otherwise the new object takes the next
         // id after the current maximum; for example, a maximum of 99 gives 100.
         if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcRelAssociatesLibrary.Spawn : database already contains guid " + globalId_1.IfcGuid); }
         var obj = new IfcRelAssociatesLibrary(db, new IfcId(db.MaxIfcId() + 1),
               globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingLibrary_6);
         return obj;
      }


      /// <summary>
      /// Parses attributes 1 to 5, with the GlobalId supplied separately. Absent attributes are
      /// read as "$". Each failure is logged and replaced by a Null entry, and parsing carries on,
      /// so one bad field does not stop the rest.
      /// </summary>
      public static (bool, IfcBase) TryRelAssociatesLibraryFromIfcString(IfcDatabase database, IfcId id,
         Obtevia.QGuid globalId_1, List<string> data)
      {
         string str;
         bool parseOk = true;

         str = (1 < data.Count) ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesLibrary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
         str = (2 < data.Count) ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesLibrary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
         str = (3 < data.Count) ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesLibrary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
         str = (4 < data.Count) ? data[4] : "$";
         // A failed related list falls back to the shared empty collection instead of a null
         // Value.
         if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesLibrary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str); relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
         str = (5 < data.Count) ? data[5] : "$";
         if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> relatingLibrary_6)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesLibrary " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str); relatingLibrary_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

         // Even with parseOk false, the public constructor builds the object and adds it to the
         // database. The flag is returned next to it for the caller to act on.
         return (parseOk, new IfcRelAssociatesLibrary(database, id,
         globalId_1,
         ownerHistory_2, name_3, description_4, relatedObjects_5, relatingLibrary_6));
      }


      public override string ToString()
      {
         // The attribute order mirrors the parse indices, so what is written can be parsed back by
         // TryRelAssociatesLibraryFromIfcString.
         return
                 ImportIO.ToIfcString(this.IfcId)
                 + "= IFCRELASSOCIATESLIBRARY("

                 + global::ImportIO.ToIfcString(GlobalId) + ","
                 + ImportIO.ToIfcString(OwnerHistory) + ","
                 + ImportIO.SelectToIfcString(Name, Database) + ","
                 + ImportIO.SelectToIfcString(Description, Database) + ","
                 + ImportIO.SelectToIfcString(RelatedObjects, Database) + ","
                 + ImportIO.SelectToIfcString(RelatingLibrary, Database) + ");";
      }


      // IfcRelationship //

      public override IfcId GetRelatingObjectId() { return RelatingLibrary.Value; }
      /// <summary>
      /// Produces only non-null ids, and nothing at all when RelatedObjects is unset or its list is
      /// null.
      /// </summary>
      public override IEnumerable<IfcId> GetRelatedObjectIds()
      {
         if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
         {
            foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull)) { yield return id; }
         }
      }


      /// <summary>
      /// Includes the library reference only when it is set and not a null id, after whatever the
      /// base class reports.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         foreach (var id in base.ReferencedIfcIds()) { yield return id; }
         if (RelatingLibrary.Data == DataEntry.Value)
         {
            var value = RelatingLibrary.Value;
            if (!(value).IsNull) { yield return RelatingLibrary.Value; }
         }
      }


      /// <summary>
      /// Every id is remapped through map into the other database, while GlobalId is carried over
      /// as is. The public constructor handles registration of the copy.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         IfcId copyId = SharedExtensions.IfcIdCopy(this.IfcId, map);
         Entry<IfcId> ownerHistory_2copy = OwnerHistory.IfcIdCopy(map);
         Entry<IfcId> name_3copy = Name.IfcIdCopy(map);
         Entry<IfcId> description_4copy = Description.IfcIdCopy(map);
         Entry<ReadOnlyCollection<IfcId>> relatedObjects_5copy = RelatedObjects.IfcIdCopy(map);
         Entry<IfcId> relatingLibrary_6copy = RelatingLibrary.IfcIdCopy(map);
         var copyObj = new IfcRelAssociatesLibrary(other, copyId,
               GlobalId, ownerHistory_2copy, name_3copy, description_4copy, relatedObjects_5copy, relatingLibrary_6copy);
      }


      /// <summary>
      /// Returns IfcId.Null after deleting the relationship, null when it is unchanged, or the id
      /// of a rebuilt copy. For example, related {#2,#3} with #3 deprecated yields a copy over
      /// {#2}, while a deprecated library deletes it.
      /// </summary>
      public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
      {
         bool toAssign = false;

         // With no usable related objects left, the relationship has nothing to associate and is
         // deleted.
         if (
               RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0
            || RelatedObjects.Value.All(id => deprecations.Contains(id))
            )
         {
            Database.RemoveObject(this.IfcId);
            return IfcId.Null;
         }
         // Keeps the original entry unless some related id is deprecated, in which case a filtered
         // list is built and a replacement is flagged.
         Entry<ReadOnlyCollection<IfcId>> relatedObjects_5copy = RelatedObjects;
         if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
         {
            relatedObjects_5copy = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
            toAssign = true;
         }

         bool relatingValid = false;
         if (RelatingLibrary.Data == DataEntry.Value)
         {
            var value = RelatingLibrary.Value;
            if (!(value).IsNull && !deprecations.Contains(RelatingLibrary.Value))
            {
               relatingValid = true;
            }
         }

         // The library must be present, non-null and not deprecated. Otherwise the relationship is
         // deleted whatever its related list holds.
         if (!relatingValid)
         {
            Database.RemoveObject(this.IfcId);
            return IfcId.Null;
         }

         // Nothing to drop and the library is valid, so null tells the caller that the object
         // stays unchanged.
         if (!toAssign) { return null; }

         // Removes the old object, then creates one with the filtered list under a new id (maximum
         // + 1), keeping the GlobalId and the other fields.
         Database.RemoveObject(this.IfcId);
         var obj = new IfcRelAssociatesLibrary(Database, new IfcId(Database.MaxIfcId() + 1),
               GlobalId, OwnerHistory, Name, Description, relatedObjects_5copy, RelatingLibrary);
         return obj.IfcId;
      }


      /// <summary>
      /// Equal only if GlobalId and OwnerHistory match and SameContent also holds.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
         if (item is IfcRelAssociatesLibrary sameObject)
         {
            if (GlobalId != sameObject.GlobalId) return false;
            if (OwnerHistory != sameObject.OwnerHistory) return false;
            return SameContent(sameObject);
         }
         return false;
      }


      /// <summary>
      /// Compares the hashed fields, with RelatedObjects handled by the set comparison helper,
      /// consistent with the set hashing in ComputeContentHash.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         if (item is IfcRelAssociatesLibrary sameObject)
         {
            if (Name != sameObject.Name) return false;
            if (Description != sameObject.Description) return false;
            if (!RelatedObjects.ContentEqualsExpressSet(sameObject.RelatedObjects)) return false;
            if (RelatingLibrary != sameObject.RelatingLibrary) return false;
            return true;
         }
         return false;
      }


      /// <summary>
      /// Hash over exactly the fields that SameContent compares, with the related list hashed as a
      /// set, so content-equal objects should hash alike.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingLibrary_6)
      {
         var crc = new Obtevia.Crc32();
         crc.Add(name_3);
         crc.Add(description_4);
         crc.AddExpressSet(relatedObjects_5);
         crc.Add(relatingLibrary_6);
         return crc.Inverse;
      }


      /// <summary>
      /// The objects this relationship is attached to: the non-null related ids, or empty when the
      /// list is unset or null.
      /// </summary>
      public override IEnumerable<IfcId> AddOnTo()
      {
         if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
         {
            return RelatedObjects.Value.Where(id => !id.IsNull);
         }
         return System.Linq.Enumerable.Empty<IfcId>();
      }


      /// <summary>
      /// Deep hash. RelatedObjects is skipped when hashed as an add-on, so the objects it is
      /// attached to are not counted. Add-ons stored under this id are combined in, and a missing
      /// dictionary or entry counts as none.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var crc = new Obtevia.Crc32();
         crc.AddDeepHash(Database, Name, addOns);
         crc.AddDeepHash(Database, Description, addOns);
         if (!callAsAddOn) { crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns); }
         crc.AddDeepHash(Database, RelatingLibrary, addOns);
         var thisAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out var value)) ? value : null;
         crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
         return crc.Inverse;
      }


      /// <summary>
      /// Uses the same field order and the same add-on rule as DeepHash. Each side's add-ons are
      /// looked up by its own id in its own dictionary, because the two objects may come from
      /// different databases.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if (item == null) { return false; }
         if (!(item is IfcRelAssociatesLibrary itemObject)) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemObject.Database, itemObject.Name, itemAddOns)) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemObject.Database, itemObject.Description, itemAddOns)) { return false; }
         if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, itemObject.Database, itemObject.RelatedObjects, itemAddOns)) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, RelatingLibrary, thisAddOns, itemObject.Database, itemObject.RelatingLibrary, itemAddOns)) { return false; }
         var thisItemAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisValue)) ? thisValue : null;
         var itemItemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(itemObject.IfcId, out var itemValue)) ? itemValue : null;
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisItemAddOns, thisAddOns, itemObject.Database, itemItemAddOns, itemAddOns, true);
      }
   }
}
