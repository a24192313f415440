// @file IfcRelAssociatesDocument.cs

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
   /** Assignment of an external document.
    * Documentation: http://www.buildingsmart-tech.org/ifc/IFC4x3/alpha/html/schema/ifcrelconstraints/lexical/ifcrelassociatesdocument.htm */
   public sealed class IfcRelAssociatesDocument : IfcRelAssociates // ENTITY IfcRelAssociatesDocument
   {
      /// <summary>
      /// Reference to the document side of the relationship. Its Data flag says whether a value is
      /// present, and the other methods only treat Value as an object id when Data is
      /// DataEntry.Value.
      /// </summary>
      public readonly Entry<IfcId> RelatingDocument; // : IfcDocumentSelect

      public override IfcClassId ClassId() { return IfcClassId.IfcRelAssociatesDocument; }


      /// <summary>
      /// Creates the object and registers it in the database. The content hash covers only name,
      /// description, related objects and the document, so two relationships that differ only in
      /// GlobalId or OwnerHistory still get the same hash.
      /// </summary>
      public IfcRelAssociatesDocument(IfcDatabase database, IfcId id,
         Obtevia.QGuid globalId_1,
         Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingDocument_6)
         : this(database, id,
               globalId_1,
               ownerHistory_2, name_3, description_4, relatedObjects_5, relatingDocument_6,
               ComputeContentHash(name_3, description_4, relatedObjects_5, relatingDocument_6))
      {
         // Registration runs after the private constructor has set RelatingDocument, so the
         // database only ever sees a fully populated object.
         AddToDatabase();
      }


      /// <summary>
      /// Stores the fields and passes the precomputed content hash to the base class. It does not
      /// register the object in the database, so only the public constructor adds to it.
      /// </summary>
      private IfcRelAssociatesDocument(IfcDatabase database, IfcId id,
         Obtevia.QGuid globalId_1,
         Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingDocument_6, uint contentHash)
         : base(database, id,
               globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5,
               contentHash)
      {
         RelatingDocument = relatingDocument_6;
      }


      /** Spawn new object in database. */
      public static IfcRelAssociatesDocument Spawn(IfcDatabase db,
         Obtevia.QGuid globalId_1,
         Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingDocument_6)
      {
         // A GlobalId may appear only once per database, so a duplicate throws before any object
         // is built. The new id is one above the current maximum; for example, with a maximum of
         // 41 the object gets 42.
         if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcRelAssociatesDocument.Spawn : database already contains guid " + globalId_1.IfcGuid); }
         var obj = new IfcRelAssociatesDocument(db, new IfcId(db.MaxIfcId() + 1),
               globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingDocument_6);
         return obj;
      }


      /// <summary>
      /// Builds an object from already split attribute strings. Index 0 is skipped here because the
      /// GlobalId arrives parsed in globalId_1. Missing trailing attributes are read as "$". A
      /// field that fails to parse is logged, replaced by a Null entry, and the remaining fields
      /// are still parsed.
      /// </summary>
      public static (bool, IfcBase) TryRelAssociatesDocumentFromIfcString(IfcDatabase database, IfcId id,
         Obtevia.QGuid globalId_1, List<string> data)
      {
         string str;
         bool parseOk = true;

         str = (1 < data.Count) ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesDocument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
         str = (2 < data.Count) ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesDocument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
         str = (3 < data.Count) ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesDocument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
         str = (4 < data.Count) ? data[4] : "$";
         // When parsing fails, RelatedObjects gets the shared empty collection rather than a null
         // Value, so code that checks Data and then Value never meets a null list from this path.
         if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesDocument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str); relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
         str = (5 < data.Count) ? data[5] : "$";
         if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<IfcId> relatingDocument_6)) { parseOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesDocument " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str); relatingDocument_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

         // The object is built and added to the database even when parseOk is false. The caller
         // receives the flag alongside the object and decides what to do with it.
         return (parseOk, new IfcRelAssociatesDocument(database, id,
         globalId_1,
         ownerHistory_2, name_3, description_4, relatedObjects_5, relatingDocument_6));
      }


      public override string ToString()
      {
         // Writes the attributes in the same order that the parser reads indices 1 to 5, so the
         // output can be read back by TryRelAssociatesDocumentFromIfcString.
         return
                 ImportIO.ToIfcString(this.IfcId)
                 + "= IFCRELASSOCIATESDOCUMENT("

                 + global::ImportIO.ToIfcString(GlobalId) + ","
                 + ImportIO.ToIfcString(OwnerHistory) + ","
                 + ImportIO.SelectToIfcString(Name, Database) + ","
                 + ImportIO.SelectToIfcString(Description, Database) + ","
                 + ImportIO.SelectToIfcString(RelatedObjects, Database) + ","
                 + ImportIO.SelectToIfcString(RelatingDocument, Database) + ");";
      }


      // IfcRelationship //

      public override IfcId GetRelatingObjectId() { return RelatingDocument.Value; }
      /// <summary>
      /// Yields nothing when RelatedObjects is unset or its list is null. Null ids inside the list
      /// are skipped, so callers only see real object ids.
      /// </summary>
      public override IEnumerable<IfcId> GetRelatedObjectIds()
      {
         if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
         {
            foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull)) { yield return id; }
         }
      }


      /// <summary>
      /// Adds the document reference to the ids reported by the base class, but only when it is set
      /// and not a null id.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         foreach (var id in base.ReferencedIfcIds()) { yield return id; }
         if (RelatingDocument.Data == DataEntry.Value)
         {
            var value = RelatingDocument.Value;
            if (!(value).IsNull) { yield return RelatingDocument.Value; }
         }
      }


      /// <summary>
      /// Copies this relationship into another database. Every id, including the object's own, is
      /// translated through map. GlobalId is kept unchanged, and the public constructor registers
      /// the copy in the other database.
      /// </summary>
      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         IfcId copyId = SharedExtensions.IfcIdCopy(this.IfcId, map);
         Entry<IfcId> ownerHistory_2copy = OwnerHistory.IfcIdCopy(map);
         Entry<IfcId> name_3copy = Name.IfcIdCopy(map);
         Entry<IfcId> description_4copy = Description.IfcIdCopy(map);
         Entry<ReadOnlyCollection<IfcId>> relatedObjects_5copy = RelatedObjects.IfcIdCopy(map);
         Entry<IfcId> relatingDocument_6copy = RelatingDocument.IfcIdCopy(map);
         var copyObj = new IfcRelAssociatesDocument(other, copyId,
               GlobalId, ownerHistory_2copy, name_3copy, description_4copy, relatedObjects_5copy, relatingDocument_6copy);
      }


      /// <summary>
      /// Rebuilds the relationship after the objects in deprecations go away. It returns IfcId.Null
      /// when the relationship was deleted, null when it is left as is, or the id of a replacement.
      /// For example, related {#5,#6,#7} with #6 deprecated gives a new object over {#5,#7}, while
      /// deprecating all three deletes it.
      /// </summary>
      public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
      {
         bool toAssign = false;

         // An unset, null or empty related list, or one where every entry is deprecated, leaves
         // nothing to associate, so the relationship is removed.
         if (
               RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0
            || RelatedObjects.Value.All(id => deprecations.Contains(id))
            )
         {
            Database.RemoveObject(this.IfcId);
            return IfcId.Null;
         }
         // Starts from the current entry and is replaced only if at least one related id must be
         // dropped. toAssign records that a replacement object is needed.
         Entry<ReadOnlyCollection<IfcId>> relatedObjects_5copy = RelatedObjects;
         if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
         {
            relatedObjects_5copy = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
            toAssign = true;
         }

         bool relatingValid = false;
         if (RelatingDocument.Data == DataEntry.Value)
         {
            var value = RelatingDocument.Value;
            if (!(value).IsNull && !deprecations.Contains(RelatingDocument.Value))
            {
               relatingValid = true;
            }
         }

         // A missing, null or deprecated document also makes the relationship meaningless, so it
         // is removed. This happens even when the related list was still valid.
         if (!relatingValid)
         {
            Database.RemoveObject(this.IfcId);
            return IfcId.Null;
         }

         // No related id was deprecated and the document is valid, so the existing object stays
         // and null signals that nothing changed.
         if (!toAssign) { return null; }

         // The old object is removed first, then a replacement with the filtered list is created
         // under a fresh id (maximum + 1) that keeps the same GlobalId, OwnerHistory, Name,
         // Description and document.
         Database.RemoveObject(this.IfcId);
         var obj = new IfcRelAssociatesDocument(Database, new IfcId(Database.MaxIfcId() + 1),
               GlobalId, OwnerHistory, Name, Description, relatedObjects_5copy, RelatingDocument);
         return obj.IfcId;
      }


      /// <summary>
      /// Full equality: GlobalId and OwnerHistory must match, then the content fields are compared
      /// by SameContent.
      /// </summary>
      public override bool SameData(IIfcBase item)
      {
         if (item is IfcRelAssociatesDocument sameObject)
         {
            if (GlobalId != sameObject.GlobalId) return false;
            if (OwnerHistory != sameObject.OwnerHistory) return false;
            return SameContent(sameObject);
         }
         return false;
      }


      /// <summary>
      /// Compares only the fields that ComputeContentHash covers. RelatedObjects goes through the
      /// set comparison helper instead of plain !=, matching the set hashing in ComputeContentHash.
      /// </summary>
      public override bool SameContent(IIfcBase item)
      {
         if (item is IfcRelAssociatesDocument sameObject)
         {
            if (Name != sameObject.Name) return false;
            if (Description != sameObject.Description) return false;
            if (!RelatedObjects.ContentEqualsExpressSet(sameObject.RelatedObjects)) return false;
            if (RelatingDocument != sameObject.RelatingDocument) return false;
            return true;
         }
         return false;
      }


      /// <summary>
      /// Hashes the same four fields that SameContent compares, in a fixed order, so objects that
      /// SameContent treats as equal should get equal hashes. RelatedObjects is hashed with the set
      /// variant to match ContentEqualsExpressSet.
      /// </summary>
      private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingDocument_6)
      {
         var crc = new Obtevia.Crc32();
         crc.Add(name_3);
         crc.Add(description_4);
         crc.AddExpressSet(relatedObjects_5);
         crc.Add(relatingDocument_6);
         return crc.Inverse;
      }


      /// <summary>
      /// Lists the objects this relationship is attached to as an add-on: the non-null related ids,
      /// or an empty sequence when the list is unset or null.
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
      /// Hash over the referenced content, following references through the database. When called
      /// as an add-on, RelatedObjects is left out, so the hash does not include the objects the
      /// relationship hangs on. Add-ons registered under this object's own id are then folded in.
      /// </summary>
      public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      {
         var crc = new Obtevia.Crc32();
         crc.AddDeepHash(Database, Name, addOns);
         crc.AddDeepHash(Database, Description, addOns);
         if (!callAsAddOn) { crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns); }
         crc.AddDeepHash(Database, RelatingDocument, addOns);
         // A missing addOns dictionary or no entry for this id gives null, which is passed on to
         // the shared set hash as "no add-ons".
         var thisAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out var value)) ? value : null;
         crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
         return crc.Inverse;
      }


      /// <summary>
      /// Deep counterpart of SameContent. It compares the same fields in the same order as
      /// DeepHash, with the same rule for skipping RelatedObjects when called as an add-on, so
      /// equal objects get equal deep hashes.
      /// </summary>
      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      {
         if (item == null) { return false; }
         if (!(item is IfcRelAssociatesDocument itemObject)) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemObject.Database, itemObject.Name, itemAddOns)) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemObject.Database, itemObject.Description, itemAddOns)) { return false; }
         if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, itemObject.Database, itemObject.RelatedObjects, itemAddOns)) { return false; }
         if (!ImportDeepComparison.DeepEquals(Database, RelatingDocument, thisAddOns, itemObject.Database, itemObject.RelatingDocument, itemAddOns)) { return false; }
         // Each side's own add-on list is looked up in its own dictionary by its own id, because
         // the two objects may live in different databases with different ids.
         var thisItemAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisValue)) ? thisValue : null;
         var itemItemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(itemObject.IfcId, out var itemValue)) ? itemValue : null;
         return SharedDeepComparison.DeepEqualsExpressSet(Database, thisItemAddOns, thisAddOns, itemObject.Database, itemItemAddOns, itemAddOns, true);
      }
   }
}
