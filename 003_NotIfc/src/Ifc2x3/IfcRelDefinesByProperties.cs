/*
 * Relates one property definition (RelatingPropertyDefinition) to a collection of objects, which
 * the IfcRelDefines base stores. Creation by Spawn, by TryRelDefinesByPropertiesFromIfcString or
 * by AddCopyTo goes through the public constructor, which hashes the content and registers the
 * object. The protected constructor lets derived classes chain without registering. Unlike
 * IfcRelCoversSpaces, AddOnTo names the related objects, and the deep hash and deep comparison
 * leave those objects out when called as an add-on. SameContent and DeepEquals also require the
 * exact class id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
   public class IfcRelDefinesByProperties : IfcRelDefines
   {
      public override IfcClassId ClassId() => IfcClassId.IfcRelDefinesByProperties;


      /// <summary>
      /// Id of the property definition; GetRelatingObjectId returns it directly, and
      /// RespawnRelationship removes the relationship when it is missing, null or deprecated.
      /// </summary>
      public readonly Entry<IfcId> RelatingPropertyDefinition;

      /// <summary>
      /// Computes the content hash before chaining and calls AddToDatabase last, once every field
      /// is set.
      /// </summary>
      public IfcRelDefinesByProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6)
          : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6))
      {
         AddToDatabase();
      }
      /// <summary>
      /// Does not call AddToDatabase, so a derived class chaining here is not registered by this
      /// constructor.
      /// </summary>
      protected IfcRelDefinesByProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash)
      {
         RelatingPropertyDefinition = relatingPropertyDefinition_6;
      }

      public static IfcRelDefinesByProperties Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6)
      {
         // Rejects a GlobalId that is already in the database before an id is allocated.
         if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelDefinesByProperties.Spawn : database already contains guid " + globalId_1.IfcGuid);
         // Allocates MaxIfcId() + 1, e.g. 42 when the maximum is 41.
         return new IfcRelDefinesByProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6);
      }

      /// <summary>
      /// Reads attributes 2 to 6 from data[1] to data[5]; data[0] is skipped because the GlobalId
      /// is passed in decoded. A short list yields "$" for the missing slots. Any parse failure
      /// clears OK, logs an Info message and substitutes a DataEntry.Null entry, and the object is
      /// still constructed and added.
      /// </summary>
      public static (bool ok, IfcBase decoded) TryRelDefinesByPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
      {
         bool OK = true;
         string str;

         str = (1 < data.Count) ? data[1] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> OwnerHistory_2)) { OK = false; Messages.Handle(Messages.Type.Info, "IfcRelDefinesByProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); OwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };

         str = (2 < data.Count) ? data[2] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> Name_3)) { OK = false; Messages.Handle(Messages.Type.Info, "IfcRelDefinesByProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); Name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };

         str = (3 < data.Count) ? data[3] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> Description_4)) { OK = false; Messages.Handle(Messages.Type.Info, "IfcRelDefinesByProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); Description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };

         str = (4 < data.Count) ? data[4] : "$";
         // The related-objects fallback carries ImportIO.EmptyIfcIdCollection rather than null.
         if (!ImportIO.TryFromIfcString(str, out Entry<ReadOnlyCollection<IfcId>> RelatedObjects_5)) { OK = false; Messages.Handle(Messages.Type.Info, "IfcRelDefinesByProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str); RelatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); };

         str = (5 < data.Count) ? data[5] : "$";
         if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> RelatingPropertyDefinition_6)) { OK = false; Messages.Handle(Messages.Type.Info, "IfcRelDefinesByProperties " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); RelatingPropertyDefinition_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };

         var decode = (IfcBase)new IfcRelDefinesByProperties(database, id, globalId_1, OwnerHistory_2, Name_3, Description_4, RelatedObjects_5, RelatingPropertyDefinition_6);

         return (OK, decode);
      }

      [SuppressMessage("Style", "IDE0057:Use range operator", Justification = "Must be compatible with NETStandard2.0")]
      public override string ToString()
      {
         // Attributes are written in parser order: the related objects come before the property
         // definition, the reverse of IfcRelCoversSpaces, where the single id precedes the
         // collection.
         return ImportIO.ToIfcString(this.IfcId) + "= IFCRELDEFINESBYPROPERTIES("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + ImportIO.ToIfcString(OwnerHistory) + ","
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.ToIfcString(RelatedObjects) + ","
            + ImportIO.ToIfcString(RelatingPropertyDefinition) + ");";
      }

      public override IfcId GetRelatingObjectId()
      {
         // Returns the stored id without checking Data; a fallback from parsing yields IfcId.Null.
         return RelatingPropertyDefinition.Value;
      }

      public override IEnumerable<IfcId> GetRelatedObjectIds()
      {
         // These are the same non-null ids the IfcRelDefines base contributes to ReferencedIfcIds,
         // yielded only for a non-null value collection.
         if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
         {
            foreach (var found in RelatedObjects.Value.Where(id => !id.IsNull)) yield return found;
         }
         yield break;
      }

      public override IEnumerable<IfcId> ReferencedIfcIds()
      {
         // The base already yields the related objects, so only the property definition is
         // appended here.
         foreach (var found in base.ReferencedIfcIds()) yield return found;
         if (RelatingPropertyDefinition.Data == DataEntry.Value) { var val = RelatingPropertyDefinition.Value; if (!val.IsNull) yield return RelatingPropertyDefinition.Value; }
         yield break;
      }

      public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      {
         // References are translated through map and GlobalId is kept; the public constructor adds
         // the copy to other.
         var id = this.IfcId.IfcIdCopy(map);
         var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
         var name_3 = Name.IfcIdCopy(map);
         var description_4 = Description.IfcIdCopy(map);
         var relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
         var relatingPropertyDefinition_6 = RelatingPropertyDefinition.IfcIdCopy(map);
         var clone = new IfcRelDefinesByProperties(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingPropertyDefinition_6);
      }

      /// <summary>
      /// Returns IfcId.Null when the relationship is removed, null when no reference is deprecated,
      /// or the id of a replacement that holds only the surviving related objects.
      /// </summary>
      public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
      {
         bool changed = false;
         // An empty, missing or fully deprecated object list removes the relationship; e.g.
         // objects 5 and 6 with both deprecated.
         if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
         {
            Database.RemoveObject(this.IfcId);
            return IfcId.Null;
         }
         var selectedRelatedObjects_5 = RelatedObjects;
         // Example: objects 5, 6, 7 with 6 deprecated become a new entry holding 5 and 7, which is
         // used only if the property-definition check below passes.
         if (RelatedObjects.Value.Any(id => deprecations.Contains(id))) { 
            selectedRelatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
            changed = true;
         }

         // Runs after the filtering, but any failure here still removes this object and discards
         // the filtered list.
         if (RelatingPropertyDefinition.Data != DataEntry.Value || RelatingPropertyDefinition.Value.IsNull || deprecations.Contains(RelatingPropertyDefinition.Value))
         {
            Database.RemoveObject(this.IfcId);
            return IfcId.Null;
         }
         if (!changed) return null;

         // The old object leaves the database before its replacement, which carries the same
         // GlobalId and other attributes, is added under a new id.
         Database.RemoveObject(this.IfcId);

         return new IfcRelDefinesByProperties(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, selectedRelatedObjects_5, RelatingPropertyDefinition).IfcId;
      }

      public override bool SameData(IIfcBase? item)
      {
         // Requires matching GlobalId and OwnerHistory before delegating to SameContent.
         if (item is not null && item is IfcRelDefinesByProperties ifcRelDefinesByProperties && GlobalId == ifcRelDefinesByProperties.GlobalId && OwnerHistory == ifcRelDefinesByProperties.OwnerHistory)
         {
            return SameContent(ifcRelDefinesByProperties);
         }
         return false;
      }

      public override bool SameContent(IIfcBase? item)
      {
         if (item is not null && item is IfcRelDefinesByProperties ifcRelDefinesByProperties)
         {
            // The exact class id must match, so a derived instance reporting a different ClassId
            // is never equal even though it passes the type test.
            if (IfcClassId.IfcRelDefinesByProperties == ifcRelDefinesByProperties.ClassId())
            {
               // Compares the same four attributes ComputeContentHash covers, with the related
               // objects going through ContentEqualsExpressSet.
               if (Name == ifcRelDefinesByProperties.Name && Description == ifcRelDefinesByProperties.Description && RelatedObjects.ContentEqualsExpressSet(ifcRelDefinesByProperties.RelatedObjects) && RelatingPropertyDefinition == ifcRelDefinesByProperties.RelatingPropertyDefinition)
               {
                  return true;
               }
            }
         }
         return false;
      }

      static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingPropertyDefinition_6)
      {
         // Hashes Name, Description, the related objects via AddExpressSet, then the property
         // definition; changing the members or their order changes the resulting hash values.
         var crc = new Crc32();
         crc.Add(name_3);
         crc.Add(description_4);
         crc.AddExpressSet(relatedObjects_5);
         crc.Add(relatingPropertyDefinition_6);
         return crc.Inverse;
      }

      public override IEnumerable<IfcId> AddOnTo()
      {
         // Null ids are filtered out, and an entry that is not a value, or has no collection,
         // gives an empty sequence.
         if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null)
            return RelatedObjects.Value.Where(id => !id.IsNull);
         return Enumerable.Empty<IfcId>();
      }

      public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
      {
         var h = new Crc32();
         h.AddDeepHash(Database, Name, addOns);
         h.AddDeepHash(Database, Description, addOns);
         // When callAsAddOn is true the related objects are left out, so two add-ons that differ
         // only in those objects hash alike.
         if (!callAsAddOn) h.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
         h.AddDeepHash(Database, RelatingPropertyDefinition, addOns);

         // add addOns
         List<IfcId>? itemAttachments = addOns != null && addOns.TryGetValue(this.IfcId, out var attachment1) ? attachment1 : null;
         // Attachments stored under this id in addOns are hashed through DeepHashExpressSet; with
         // no entry the list passed is null.
         h.Add(Database.DeepHashExpressSet(itemAttachments, addOns, true));

         return h.Inverse;
      }

      public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
      {
         if (item is null) return false;
         if (item is not IfcRelDefinesByProperties v1) return false;
         // Applies the same exact-class rule as SameContent.
         if (IfcClassId.IfcRelDefinesByProperties != v1.ClassId()) return false;
         if (!Database.DeepEquals(Name, thisAddOns, v1.Database, v1.Name, itemAddOns)) return false;
         if (!Database.DeepEquals(Description, thisAddOns, v1.Database, v1.Description, itemAddOns)) return false;
         // Skipped when callAsAddOn is true, matching DeepHash.
         if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, v1.Database, v1.RelatedObjects, itemAddOns)) return false;
         if (!Database.DeepEquals(RelatingPropertyDefinition, thisAddOns, v1.Database, v1.RelatingPropertyDefinition, itemAddOns)) return false;

         // compare Attachments
         {
            // Each side's attachments are looked up by its own id in its own map and compared with
            // DeepEqualsExpressSet.
            List<IfcId>? thisAttachments = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var attachment0) ? attachment0 : null;
            List<IfcId>? itemAttachments = itemAddOns != null && itemAddOns.TryGetValue(v1.IfcId, out var attachment1) ? attachment1 : null;
            if (!Database.DeepEqualsExpressSet(thisAttachments, thisAddOns, v1.Database, itemAttachments, itemAddOns, true)) return false;
         }

         return true;
      }
   }
}
