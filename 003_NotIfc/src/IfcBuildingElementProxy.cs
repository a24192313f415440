/*
 * Models an IFC4 building element proxy stored in an IfcDatabase. It can be created with a fresh
 * id, parsed from STEP attribute strings, written back as a STEP instance line, re-created with
 * new geometry, or copied into another database. Every constructor path goes through the private
 * constructor, which takes a content hash computed from attributes 3 to 9; GlobalId and
 * OwnerHistory are left out of that hash. A deep copy first resolves each reference into the
 * target, then either reuses a target entity whose content deep-equals this one or adds a new one,
 * and records the id mapping. SameContent, SameData, DeepHash and DeepEquals compare at increasing
 * depth, from raw entries down to referenced objects and add-ons.
 */
using QN = Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc
{
namespace Ifc4
{
public sealed class IfcBuildingElementProxy : IfcBuildingElement
{
   /// <summary>
   /// The only attribute this class adds to its base, and it is readonly. Changing it, like
   /// changing geometry in UpdateWithGeometry, means building a new instance.
   /// </summary>
   public readonly Entry<IfcBuildingElementProxyTypeEnum> PredefinedType;

   override public IfcClassId ClassId() => IfcClassId.IfcBuildingElementProxy;
   /// <summary>
   /// Computes the content hash from attributes 3 to 9 and then calls AddToDatabase. Every object
   /// built through this constructor is therefore registered, including those made by Spawn,
   /// parsing, UpdateWithGeometry and AddCopyTo.
   /// </summary>
   public IfcBuildingElementProxy(IfcDatabase database, IfcId id,
      QN.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
      Entry<IfcBuildingElementProxyTypeEnum> predefinedType_9)
       : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
   { AddToDatabase(); }
   /// <summary>
   /// Unlike the public constructor it does not call AddToDatabase. That lets SpawnDeepCopyTo build
   /// an unregistered probe with a null database and decide for itself when to register a new
   /// entity.
   /// </summary>
   private IfcBuildingElementProxy(IfcDatabase database, IfcId id,
      QN.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
      Entry<IfcBuildingElementProxyTypeEnum> predefinedType_9,
      uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
   {
      PredefinedType = predefinedType_9;
   }

   /// <summary>
   /// The new id is one above the database's current maximum: with MaxIfcId 41 the proxy gets id
   /// 42.
   /// </summary>
   public static IfcBuildingElementProxy Spawn(
IfcDatabase db, QN.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
      Entry<IfcBuildingElementProxyTypeEnum> predefinedType_9)
   {
      // A GlobalId already known to the database is rejected with an exception rather than
      // replaced.
      if (db.GetIfcIdForGuid(globalId_1) != null)
         throw new Exception("IfcBuildingElementProxy.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcBuildingElementProxy(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
   }

   /// <summary>
   /// data[0] is not read here because the GlobalId arrives already parsed; data[1] to data[8] map
   /// to attributes 2 to 9. Any attribute that fails to parse is logged as a warning and replaced
   /// by a null entry, and the object is still built and registered; only the returned flag reports
   /// the failure.
   /// </summary>
   public static (bool, IfcBase) TryBuildingElementProxyFromIfcString(IfcDatabase database, IfcId id, QN.QGuid globalId_1, List<string> data)
   {
      bool success = true;

      // An index past the end of data reads as "$", so a list of 5 items leaves attributes 6 to 9
      // as "$".
      string item = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2))
      {
         success = false;
         QN.Messages.Handle(QN.Messages.Type.Warning, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
         // A null entry as fallback keeps the object constructible and makes the attribute write
         // as unset.
         ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      item = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3))
      {
         success = false;
         QN.Messages.Handle(QN.Messages.Type.Warning, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
         name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      item = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4))
      {
         success = false;
         QN.Messages.Handle(QN.Messages.Type.Warning, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
         description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      item = (4 < data.Count) ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectType_5))
      {
         success = false;
         QN.Messages.Handle(QN.Messages.Type.Warning, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
         objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      item = (5 < data.Count) ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectPlacement_6))
      {
         success = false;
         QN.Messages.Handle(QN.Messages.Type.Warning, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
         objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      item = (6 < data.Count) ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> representation_7))
      {
         success = false;
         QN.Messages.Handle(QN.Messages.Type.Warning, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
         representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      item = (7 < data.Count) ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> tag_8))
      {
         success = false;
         QN.Messages.Handle(QN.Messages.Type.Warning, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
         tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      item = (8 < data.Count) ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcBuildingElementProxyTypeEnum> predefinedType_9))
      {
         success = false;
         QN.Messages.Handle(QN.Messages.Type.Warning, "IfcBuildingElementProxy " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcBuildingElementProxyTypeEnum> from " + item);
         predefinedType_9 = new Entry<IfcBuildingElementProxyTypeEnum>(DataEntry.Null, IfcBuildingElementProxyTypeEnum.NULL);
      }
      return (success, new IfcBuildingElementProxy(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
   }

   /// <summary>
   /// Builds the instance line "#id= IFCBUILDINGELEMENTPROXY(...);" in attribute order. Name,
   /// Description, ObjectType and Tag go through SelectToIfcString with the database, while the
   /// other references and the enum are written directly.
   /// </summary>
   override public string ToString()
   {
      return 
         ImportIO.ToIfcString(this.IfcId) + "= IFCBUILDINGELEMENTPROXY(" +
         global::ImportIO.ToIfcString(GlobalId) + "," +
         ImportIO.ToIfcString(OwnerHistory) + "," +
         ImportIO.SelectToIfcString(Name, Database) + "," +
         ImportIO.SelectToIfcString(Description, Database) + "," +
         ImportIO.SelectToIfcString(ObjectType, Database) + "," +
         ImportIO.ToIfcString(ObjectPlacement) + "," +
         ImportIO.ToIfcString(Representation) + "," +
         ImportIO.SelectToIfcString(Tag, Database) + "," +
         ImportIO.ToIfcString(PredefinedType) +
         ");";
   }

   /// <summary>
   /// Returns a new instance under the same IfcId and GlobalId, with only placement and
   /// representation swapped. A null id becomes a Null entry rather than a Value holding a null id.
   /// Because the public constructor is used, the new instance is registered through AddToDatabase.
   /// </summary>
   override public IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
   {
      return new IfcBuildingElementProxy(
         Database,
         this.IfcId,
         GlobalId,
         OwnerHistory,
         Name,
         Description,
         ObjectType,
         new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
         new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
         Tag,
         PredefinedType
      );
   }

   override public IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
   /// <summary>
   /// Each id is translated through map before construction; GlobalId and PredefinedType are
   /// carried over unchanged. The public constructor registers the copy in other.
   /// </summary>
   override public void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
   {
      var ifcId = this.IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var representation_7 = Representation.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      new IfcBuildingElementProxy(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
   }

   override public void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
   {
      // Objects already in map are skipped, so an entity reached through several references is
      // copied at most once.
      if (!map.ContainsKey(this.IfcId))
      {
         // References are spawned into the target first, so the entries below hold target ids and
         // the hash and equality checks are made in target terms.
         var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
         // A GlobalId already present in the target is replaced by a freshly spawned one, so two
         // target entities never share a guid.
         var globalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
         uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);

         // The probe has no database and a Null id; it only serves to look up target entities with
         // matching content.
         var existingIfcIds = target.ExistingIfcId(
            new IfcBuildingElementProxy(null, NotIfc.IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
         if (existingIfcIds != null)
            foreach(var ifcId in existingIfcIds.OrderBy(x => x.Id))
            {
               var existing = (IfcBuildingElementProxy)target.GetObject(ifcId);
               if (DeepEquals(thisAddOns, existing, targetAddOns, false))
               {
                  // A match is reused: only the mapping is recorded, and no new entity or add-ons
                  // are created.
                  map.Add(IfcId, ifcId);
                  return;
               }
            };

         // With no match, a new entity is built at MaxIfcId + 1, registered explicitly and mapped
         // before its add-ons are processed.
         var resultItem = new IfcBuildingElementProxy(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
         resultItem.AddToDatabase();
         map.Add(IfcId, resultItem.IfcId);

         // Add-ons attached to this object in the source are spawned after the new entity exists,
         // so they can hook onto resultItem.IfcId. Ids that resolve to no object are skipped.
         if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnIds))
            if (addOnIds != null)
               foreach (var addOn in addOnIds
                  .Select(id => Database.GetObject(id))
                  .Where(x => x != null))
                  addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, resultItem.IfcId);
      }
   }

   override public void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
   {
   }

   /// <summary>
   /// SameData is SameContent plus GlobalId and OwnerHistory, the two attributes left out of the
   /// content hash.
   /// </summary>
   override public bool SameData(IIfcBase item)
   {
      if (item != null)
         if (item is IfcBuildingElementProxy other)
         {
            if (GlobalId != other.GlobalId) return false;
            if (OwnerHistory != other.OwnerHistory) return false;
            if (!SameContent(other)) return false;
            return true;
         };
      return false;
   }
   /// <summary>
   /// Compares entries directly, that is ids and their Data state, not the objects they refer to;
   /// DeepEquals does that.
   /// </summary>
   override public bool SameContent(IIfcBase item)
   {
      if (item != null)
         if (item is IfcBuildingElementProxy other)
         {
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (ObjectType != other.ObjectType) return false;
            if (ObjectPlacement != other.ObjectPlacement) return false;
            if (Representation != other.Representation) return false;
            if (Tag != other.Tag) return false;
            if (PredefinedType != other.PredefinedType) return false;
            return true;
         };
      return false;
   }

   /// <summary>
   /// The CRC covers the same attributes that SameContent compares, so objects with equal content
   /// hash equally. For the enum, a Data byte is always added and the value byte only when Data is
   /// Value: a Null entry adds one byte and a set value adds two.
   /// </summary>
   private static uint ComputeContentHash(
      Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,
      Entry<IfcBuildingElementProxyTypeEnum> predefinedType_9)
   {
      var hash = new QN.Crc32();
      ImportIO.Add(hash, name_3);
      ImportIO.Add(hash, description_4);
      ImportIO.Add(hash, objectType_5);
      ImportIO.Add(hash, objectPlacement_6);
      ImportIO.Add(hash, representation_7);
      ImportIO.Add(hash, tag_8);
      hash.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) hash.Add((byte)predefinedType_9.Value);
      return hash.Inverse;
   }

   override public IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
   /// <summary>
   /// Hashes the referenced objects through ImportDeepComparison rather than the raw ids, so equal
   /// structures in different databases hash the same. The add-ons attached to this object are
   /// hashed as a set, so their order does not change the result.
   /// </summary>
   override public uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
   {
      var hash = new QN.Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
      hash.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
      // A missing addOns dictionary, or no entry for this id, yields null, which is passed on as
      // an empty add-on set.
      List<IfcId> thisAddOnTo = (addOns != null && addOns.TryGetValue(this.IfcId, out var thisAddonRes)) ? thisAddonRes : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnTo, addOns, true));
      return hash.Inverse;
   }
   /// <summary>
   /// Checks the same parts in the same order as DeepHash: referenced objects deeply,
   /// PredefinedType directly, then the attached add-ons as a set. Each side is resolved in its own
   /// database, so the two objects may live in different databases.
   /// </summary>
   override public bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
   {
      if (item == null) return false;
      if (!(item is IfcBuildingElementProxy other)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
      if (PredefinedType != other.PredefinedType) return false;
      List<IfcId> thisAddOnTo = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddonRes)) ? thisAddonRes : null;
      List<IfcId> itemAddOnTo = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemAddonRes)) ? itemAddonRes : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnTo, thisAddOns, other.Database, itemAddOnTo, itemAddOns, true)) return false;
      return true;
   }
}
}
}
