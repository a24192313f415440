/*
 * Models the relationship that ties one space (RelatedSpace) to a collection of covering ids
 * (RelatedCoverings) inside an IfcDatabase. Instances come from Spawn, from
 * TryRelCoversSpacesFromIfcString when reading text records, or from AddCopyTo when copying into
 * another database. Each of these paths goes through the public constructor, which computes a
 * content hash and registers the object. ToString writes the attributes back in the order the
 * parser reads them, and RespawnRelationship prunes deprecated ids by removing this object and
 * building a replacement. SameData/SameContent and DeepHash/DeepEquals compare instances at a
 * shallow and a deep level.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
   public sealed class IfcRelCoversSpaces : IfcRelConnects
   {
      public override IfcClassId ClassId() => IfcClassId.IfcRelCoversSpaces;


      /// <summary>
      /// Id of the single space; ReferencedIfcIds and RespawnRelationship treat it as present only
      /// when Data is DataEntry.Value and the id is not null.
      /// </summary>
      public readonly Entry<IfcId> RelatedSpace;
      /// <summary>
      /// Covering ids; after a failed parse this entry holds DataEntry.Null with an empty
      /// collection, and readers check both Data and a non-null Value before enumerating.
      /// </summary>
      public readonly Entry<ReadOnlyCollection<IfcId>> RelatedCoverings;

      /// <summary>
      /// Hashes the four content attributes first, passes the hash to the private constructor
      /// through this(...), and only then calls AddToDatabase, so the object is registered once
      /// every field is set.
      /// </summary>
      public IfcRelCoversSpaces(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatedSpace_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6)
          : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedSpace_5, relatedCoverings_6, ComputeContentHash(name_3, description_4, relatedSpace_5, relatedCoverings_6))
      {
         AddToDatabase();
      }
      /// <summary>
      /// Stores the fields without registering; the precomputed contentHash handed to the base
      /// excludes GlobalId and OwnerHistory.
      /// </summary>
      private IfcRelCoversSpaces(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatedSpace_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
      {
         RelatedSpace = relatedSpace_5;
         RelatedCoverings = relatedCoverings_6;
      }

      public static IfcRelCoversSpaces Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatedSpace_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6)
      {
         // A GlobalId already in the database is rejected with an exception before any id is
         // allocated.
         if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelCoversSpaces.Spawn : database already contains guid " + globalId_1.IfcGuid);
         // The new id is one past the current maximum, e.g. a MaxIfcId() of 41 gives 42; the
         // public constructor then adds the object.
         return new IfcRelCoversSpaces(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedSpace_5, relatedCoverings_6);
      }

      /// <summary>
      /// Parses one record's attribute strings; data[0] is not read because the GlobalId arrives
      /// decoded, so data[i] holds attribute number i+1. A missing slot is read as "$", and each
      /// parse failure sets OK to false, logs an Info message and substitutes a DataEntry.Null
      /// entry, so the object is still built and added to the database even when ok is false.
      /// </summary>
      public static (bool ok, IfcBase decoded) TryRelCoversSpacesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
      {
         bool OK = true;
         string str;

         str = (1 < data.Count) ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> OwnerHistory_2)) { OK = false; Messages.Handle(Messages.Type.Info, "IfcRelCoversSpaces " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); OwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };

         str = (2 < data.Count) ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> Name_3)) { OK = false; Messages.Handle(Messages.Type.Info, "IfcRelCoversSpaces " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); Name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };

         str = (3 < data.Count) ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> Description_4)) { OK = false; Messages.Handle(Messages.Type.Info, "IfcRelCoversSpaces " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); Description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };

         str = (4 < data.Count) ? data[4] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> RelatedSpace_5)) { OK = false; Messages.Handle(Messages.Type.Info, "IfcRelCoversSpaces " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); RelatedSpace_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };

         str = (5 < data.Count) ? data[5] : "$";
         // The collection fallback carries ImportIO.EmptyIfcIdCollection rather than null, while
         // the scalar fallbacks use IfcId.Null.
         if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> RelatedCoverings_6)) { OK = false; Messages.Handle(Messages.Type.Info, "IfcRelCoversSpaces " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); RelatedCoverings_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); };

         var decode = (IfcBase)new IfcRelCoversSpaces(database, id, globalId_1, OwnerHistory_2, Name_3, Description_4, RelatedSpace_5, RelatedCoverings_6);

         return (OK, decode);
      }

      [SuppressMessage("Style", "IDE0057:Use range operator", Justification = "Must be compatible with NETStandard2.0")]
      public override string ToString()
      {
         // Name and Description go through SelectToIfcString with the database, while the other
         // references use plain ToIfcString.
         return ImportIO.ToIfcString(this.IfcId) + "= IFCRELCOVERSSPACES("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + ImportIO.ToIfcString(OwnerHistory) + ","
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.ToIfcString(RelatedSpace) + ","
            + ImportIO.ToIfcString(RelatedCoverings) + ");";
      }

      public override IfcId GetRelatingObjectId()
      {
         // Returns the stored id without checking Data; for an entry substituted during parsing
         // this is IfcId.Null.
         return RelatedSpace.Value;
      }

      public override IEnumerable<IfcId> GetRelatedObjectIds()
      {
         // Yields nothing when the entry is not a value or has no collection, and null ids inside
         // the collection are skipped.
         if (RelatedCoverings.Data == DataEntry.Value && RelatedCoverings.Value != null)
         {
            foreach (var found in RelatedCoverings.Value.Where(id => !id.IsNull)) yield return found;
         }
         yield break;
      }

      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         // Base references come first, then the space, then the coverings; an id repeated in the
         // coverings is yielded as often as it appears.
         foreach (var found in base.ReferencedIfcIds()) yield return found;
         if (RelatedSpace.Data == DataEntry.Value) { var val = RelatedSpace.Value; if (!val.IsNull) yield return RelatedSpace.Value; }
         if (RelatedCoverings.Data == DataEntry.Value && RelatedCoverings.Value != null)
         {
            foreach (var found in RelatedCoverings.Value.Where(id => !id.IsNull)) yield return found;
         }
         yield break;
      }

      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         // Every reference, including this object's own id, is translated through map while
         // GlobalId is kept, and the public constructor registers the copy in other.
         var id = this.IfcId.IfcIdCopy(map);
         var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
         var name_3 = Name.IfcIdCopy(map);
         var description_4 = Description.IfcIdCopy(map);
         var relatedSpace_5 = RelatedSpace.IfcIdCopy(map);
         var relatedCoverings_6 = RelatedCoverings.IfcIdCopy(map);
         var clone = new IfcRelCoversSpaces(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedSpace_5, relatedCoverings_6);
      }

      /// <summary>
      /// The result has three meanings: IfcId.Null when this object was removed without
      /// replacement, null when nothing it references is deprecated and it stays, or the id of a
      /// replacement built with the surviving coverings.
      /// </summary>
      public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
      {
         bool changed = false;

         // A missing, null or deprecated space leaves nothing to relate, so the relationship is
         // removed.
         if (RelatedSpace.Data != DataEntry.Value || RelatedSpace.Value.IsNull || deprecations.Contains(RelatedSpace.Value))
         {
            Database.RemoveObject(this.IfcId);
            return IfcId.Null;
         }

         // Also removed when no covering survives; e.g. coverings 10 and 11 with deprecations 10
         // and 11 make All true.
         if (RelatedCoverings.Data != DataEntry.Value || RelatedCoverings.Value == null || RelatedCoverings.Value.Count == 0 || RelatedCoverings.Value.All(id => deprecations.Contains(id)))
         {
            Database.RemoveObject(this.IfcId);
            return IfcId.Null;
         }
         var selectedRelatedCoverings_6 = RelatedCoverings;
         // Example: coverings 10, 11, 12 with deprecation 11 give a new value entry holding 10 and
         // 12 in their original order.
         if (RelatedCoverings.Value.Any(id => deprecations.Contains(id))) { 
            selectedRelatedCoverings_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedCoverings.Value.Where(id => !deprecations.Contains(id)).ToArray()));
            changed = true;
         }
         if (!changed) return null;

         // The old object is removed before the replacement is constructed and added under a fresh
         // id; the replacement reuses GlobalId, OwnerHistory, Name, Description and RelatedSpace.
         Database.RemoveObject(this.IfcId);

         return new IfcRelCoversSpaces(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, RelatedSpace, selectedRelatedCoverings_6).IfcId;
      }

      public override bool SameData(IIfcBase? item)
      {
         // Adds GlobalId and OwnerHistory to the attributes that SameContent compares.
         if (item is not null && item is IfcRelCoversSpaces ifcRelCoversSpaces && GlobalId == ifcRelCoversSpaces.GlobalId && OwnerHistory == ifcRelCoversSpaces.OwnerHistory)
         {
            return SameContent(ifcRelCoversSpaces);
         }
         return false;
      }

      public override bool SameContent(IIfcBase? item)
      {
         if (item is not null && item is IfcRelCoversSpaces ifcRelCoversSpaces)
         {
            {
               // Scalar entries compare with ==, and the coverings go through
               // ContentEqualsExpressSet; these are the same four attributes ComputeContentHash
               // covers, so the two have to change together.
               if (Name == ifcRelCoversSpaces.Name && Description == ifcRelCoversSpaces.Description && RelatedSpace == ifcRelCoversSpaces.RelatedSpace && RelatedCoverings.ContentEqualsExpressSet(ifcRelCoversSpaces.RelatedCoverings))
               {
                  return true;
               }
            }
         }
         return false;
      }

      static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatedSpace_5, Entry<ReadOnlyCollection<IfcId>> relatedCoverings_6)
      {
         // Attributes are added in a fixed order, with the coverings going through AddExpressSet,
         // and crc.Inverse becomes the content hash.
         var crc = new Crc32();
         crc.Add(name_3);
         crc.Add(description_4);
         crc.Add(relatedSpace_5);
         crc.AddExpressSet(relatedCoverings_6);
         return crc.Inverse;
      }

      public override IEnumerable<IfcId> AddOnTo()
      {
         // Reports no ids to attach to, unlike IfcRelDefinesByProperties, which returns its
         // related objects.
         return Enumerable.Empty<IfcId>();
      }

      public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
      {
         // Each attribute is hashed with the database and the addOns map passed along. Then the
         // attachments recorded for this id in addOns, or null when there are none, are hashed
         // through DeepHashExpressSet.
         var h = new Crc32();
         h.AddDeepHash(Database, Name, addOns);
         h.AddDeepHash(Database, Description, addOns);
         h.AddDeepHash(Database, RelatedSpace, addOns);
         h.AddDeepHashExpressSet(Database, RelatedCoverings, addOns);

         // add addOns
         List<IfcId>? itemAttachments = addOns != null && addOns.TryGetValue(this.IfcId, out var attachment1) ? attachment1 : null;
         h.Add(Database.DeepHashExpressSet(itemAttachments, addOns, true));

         return h.Inverse;
      }

      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
      {
         // Checks the type first, then each attribute in the order DeepHash uses, returning false
         // at the first mismatch. The attachment lists of both sides, each looked up by that
         // object's own id, must also match.
         if (item is null) return false;
         if (item is not IfcRelCoversSpaces v1) return false;
         if (!Database.DeepEquals(Name, thisAddOns, v1.Database, v1.Name, itemAddOns)) return false;
         if (!Database.DeepEquals(Description, thisAddOns, v1.Database, v1.Description, itemAddOns)) return false;
         if (!Database.DeepEquals(RelatedSpace, thisAddOns, v1.Database, v1.RelatedSpace, itemAddOns)) return false;
         if (!Database.DeepEqualsExpressSet(RelatedCoverings, thisAddOns, v1.Database, v1.RelatedCoverings, itemAddOns)) return false;

         // compare Attachments
         {
            List<IfcId>? thisAttachments = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var attachment0) ? attachment0 : null;
            List<IfcId>? itemAttachments = itemAddOns != null && itemAddOns.TryGetValue(v1.IfcId, out var attachment1) ? attachment1 : null;
            if (!Database.DeepEqualsExpressSet(thisAttachments, thisAddOns, v1.Database, itemAttachments, itemAddOns, true)) return false;
         }

         return true;
      }
   }
}
