/*
 * Keeps a chiller entity in an IfcDatabase: it reads one from parsed IFC text items, writes it
 * back as an IFCCHILLER line, compares it and copies it into other databases. The public
 * constructor computes a CRC content hash from every attribute except GlobalId and OwnerHistory,
 * then registers the instance with AddToDatabase. The private constructor takes a ready hash and
 * does not register, so SpawnDeepCopyTo can build an unregistered probe before deciding whether to
 * add a real copy. Deep copies spawn referenced entities first and record old-to-new ids in a
 * shared map. They reuse an equal target entity when one exists and otherwise append one at the
 * next free id.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using Obtevia;

namespace NotIfc.Ifc4
{
   public sealed class IfcChiller : IfcEnergyConversionDevice
   {
       /// <summary>
       /// The only attribute this class adds beyond its base. It goes into the content hash,
       /// SameContent, DeepHash and DeepEquals, but it holds no id, so copying passes it through
       /// without remapping.
       /// </summary>
       public readonly Entry<IfcChillerTypeEnum> PredefinedType;

      public override IfcClassId ClassId() { return IfcClassId.IfcChiller; }

      /// <summary>
      /// The hash is computed before chaining, and AddToDatabase runs only after the private
      /// constructor has set every field, so registration sees a complete object.
      /// </summary>
      public IfcChiller(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcChillerTypeEnum> predefinedType_9) : 
         this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, 
		 ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) 
      { AddToDatabase(); }

      /// <summary>
      /// This constructor does not call AddToDatabase. Callers that use it directly must register
      /// the instance themselves, as SpawnDeepCopyTo does, or leave it unregistered, as with its
      /// probe that has a null database.
      /// </summary>
      private IfcChiller(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcChillerTypeEnum> predefinedType_9, uint contentHash) : 
         base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) 
      {
            PredefinedType = predefinedType_9;
      }

      public static IfcChiller Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcChillerTypeEnum> predefinedType_9)
      {
         // A GUID already present in the database is rejected with an exception rather than
         // duplicated.
         if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcChiller.Spawn : database already contains guid " + globalId_1.IfcGuid); }
         // The new id is one past the current maximum: with MaxIfcId 41 the chiller gets id 42.
         return new IfcChiller(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
      }


      //CUSTOM FromIfcString
        public static (bool, IfcBase) TryChillerFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Stays true only if every attribute parses. Each failure logs an error and
            // substitutes a null entry, so an entity is still built.
            bool success = true;
            string stringValue;


            // Index 0 holds the GlobalId, which the caller has already parsed into globalId_1, so
            // reading starts at index 1. Items beyond the list are read as "$": with 5 items,
            // indexes 5 to 8 all become "$".
            stringValue = (1 < data.Count) ? data[1] : "$"; //OWNERHISTORY
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<NotIfc.IfcId> ownerHistory_2)) 
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcChiller " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                ownerHistory_2 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringValue = (2 < data.Count) ? data[2] : "$"; //NAME
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<NotIfc.IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcChiller " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                name_3 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            stringValue = (3 < data.Count) ? data[3] : "$"; //DESCRIPTION
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<NotIfc.IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcChiller " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                description_4 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            stringValue = (4 < data.Count) ? data[4] : "$"; //OBJECTTYPE
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<NotIfc.IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcChiller " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                objectType_5 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            stringValue = (5 < data.Count) ? data[5] : "$"; //OBJECTPLACEMENT
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<NotIfc.IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcChiller " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                objectPlacement_6 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            stringValue = (6 < data.Count) ? data[6] : "$"; //REPRESENTATION
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<NotIfc.IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcChiller " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                representation_7 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            stringValue = (7 < data.Count) ? data[7] : "$"; //TAG
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<NotIfc.IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcChiller " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringValue);
                tag_8 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            stringValue = (8 < data.Count) ? data[8] : "$"; //PREDEFINEDTYPE
            // The enumeration uses its own parser, and on failure it falls back to
            // IfcChillerTypeEnum.NULL instead of IfcId.Null.
            if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcChillerTypeEnum> predefinedType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcChiller " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcChillerTypeEnum> from " + stringValue);
                predefinedType_9 = new Entry<IfcChillerTypeEnum>(DataEntry.Null, IfcChillerTypeEnum.NULL);
            }


            // Built through the public constructor, so the entity is hashed and added to the
            // database even when success is false. The caller receives both the flag and the
            // entity.
            var ent = new IfcChiller(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
            return (success, ent);
        }

        public override string ToString()
        {
            // Attributes are written in positions 1 to 9, matching the indexes read by
            // TryChillerFromIfcString. Name, Description, ObjectType and Tag go through
            // SelectToIfcString with the database, and the others use plain ToIfcString.
            return ImportIO.ToIfcString(this.IfcId)
            + "= IFCCHILLER("
            + global::ImportIO.ToIfcString(GlobalId) + "," //1
            + ImportIO.ToIfcString(OwnerHistory) + "," //2
            + ImportIO.SelectToIfcString(Name, Database) + "," //3
            + ImportIO.SelectToIfcString(Description, Database) + "," //4
            + ImportIO.SelectToIfcString(ObjectType, Database) + "," //5
            + ImportIO.ToIfcString(ObjectPlacement) + "," //6
            + ImportIO.ToIfcString(Representation) + "," //7
            + ImportIO.SelectToIfcString(Tag, Database) + "," //8
            + ImportIO.ToIfcString(PredefinedType) + ");";//9
        }

        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Returns a new object under the same IfcId, carrying over every attribute except
            // placement and representation. A null id becomes an entry flagged Null instead of
            // Value. The public constructor runs, so the new object is registered too.
            return new IfcChiller(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<NotIfc.IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<NotIfc.IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }

        /// <summary>
        /// The only new attribute is an enumeration, so there are no references beyond those the
        /// base reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-valued attribute, including the entity's own id, is translated through map
            // into the other database's ids. GlobalId and PredefinedType are reused as they are,
            // and the public constructor registers the result in other.
            var id_copy = IfcId.IfcIdCopy(map);
            var ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map);
            var name_3_copy = Name.IfcIdCopy(map);
            var description_4_copy = Description.IfcIdCopy(map);
            var objectType_5_copy = ObjectType.IfcIdCopy(map);
            var objectPlacement_6_copy = ObjectPlacement.IfcIdCopy(map);
            var representation_7_copy = Representation.IfcIdCopy(map);
            var tag_8_copy = Tag.IfcIdCopy(map);

            new IfcChiller(other, id_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, objectType_5_copy, objectPlacement_6_copy, representation_7_copy, tag_8_copy, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entity already in map has been copied or matched, so it is skipped. This stops a
            // shared entity reached by several paths from being copied twice.
            if (!map.ContainsKey(IfcId))
            {
                // References are spawned before this entity, so their target ids are known for the
                // hash, the probe and the final copy.
                var ownerHistory_2_spawn = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3_spawn = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4_spawn = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5_spawn = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6_spawn = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7_spawn = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8_spawn = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // If the target already uses this GUID, a fresh one is taken so the copy does not
                // collide.
                var globalId_1_copy = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                var hash = ComputeContentHash(name_3_spawn, description_4_spawn, objectType_5_spawn, objectPlacement_6_spawn, representation_7_spawn, tag_8_spawn, PredefinedType);
                // The probe has a null database and a Null id and is never registered. It serves
                // only as a content key for ExistingIfcId to find candidates.
                var existingIds = target.ExistingIfcId(new IfcChiller(null, NotIfc.IfcId.Null, globalId_1_copy, ownerHistory_2_spawn, name_3_spawn, description_4_spawn, objectType_5_spawn, objectPlacement_6_spawn, representation_7_spawn, tag_8_spawn, PredefinedType, hash));
                if (existingIds != null)
                {
                    // Candidates are tried in ascending id order, so when several are deep-equal
                    // the lowest id is the one mapped.
                    foreach (var existingId in existingIds.OrderBy(x => x.Id))
                    {
                        var existing = (IfcChiller)target.GetObject(existingId);
                        // Only a full deep match, add-ons included, reuses an existing entity. A
                        // hash hit alone is not enough.
                        if (DeepEquals(thisAddOns, existing, targetAddOns, false)) { map.Add(IfcId, existingId); return; }
                    }
                }
                var copy = new IfcChiller(target, new IfcId(target.MaxIfcId() + 1), globalId_1_copy, ownerHistory_2_spawn, name_3_spawn, description_4_spawn, objectType_5_spawn, objectPlacement_6_spawn, representation_7_spawn, tag_8_spawn, PredefinedType, hash);
                // Needed because the private constructor does not register the copy.
                copy.AddToDatabase();
                // The mapping is recorded before add-ons are copied, and each add-on receives
                // copy.IfcId as its hook.
                map.Add(IfcId, copy.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
                {
                    // Add-on ids whose object cannot be found are skipped.
                    foreach (var addOn in addOns.Select(id => (IfcBase)Database.GetObject(id)).Where(x => x != null)) { addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId); }
                }
            }
        }

        /// <summary>
        /// Left empty, and AddOnTo returns nothing, so a chiller never attaches itself as an add-on
        /// to another entity.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// SameData is SameContent plus GlobalId and OwnerHistory, the two fields the content hash
        /// leaves out.
        /// </summary>
        public override bool SameData(IIfcBase item) { if (item != null) { var ent = item as IfcChiller; if (ent != null) { return (GlobalId == ent.GlobalId) && (OwnerHistory == ent.OwnerHistory) && SameContent(ent); } } return false; }
        /// <summary>
        /// Compares entries with ==, which covers the stored ids and not the contents of the
        /// entities they refer to. DeepEquals handles that.
        /// </summary>
        public override bool SameContent(IIfcBase item) { if (item != null) { var ent = item as IfcChiller; if (ent != null) { return (Name == ent.Name) && (Description == ent.Description) && (ObjectType == ent.ObjectType) && (ObjectPlacement == ent.ObjectPlacement) && (Representation == ent.Representation) && (Tag == ent.Tag) && PredefinedType == ent.PredefinedType; } } return false; }
      private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcChillerTypeEnum> predefinedType_9)			
      {
            var crc = new Crc32();
			crc.Add(name_3); //1
            crc.Add(description_4); //2
            crc.Add(objectType_5); //3
            crc.Add(objectPlacement_6); //4
            crc.Add(representation_7); //5
            crc.Add(tag_8); //6
            // The null/value flag is hashed first and the enum byte only when a value is set. That
            // keeps an unset type apart from one whose value happens to be the same byte.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value); //7

            return crc.Inverse;
      }
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, each reference is hashed through AddDeepHash with the add-on
        /// table rather than as a raw entry. The attributes keep the same order as DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns); //1
            crc.AddDeepHash(Database, Description, addOns); //2
            crc.AddDeepHash(Database, ObjectType, addOns); //3
            crc.AddDeepHash(Database, ObjectPlacement, addOns); //4
            crc.AddDeepHash(Database, Representation, addOns); //5
            crc.AddDeepHash(Database, Tag, addOns); //6
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);

            // An entity with no add-on entry hashes a null set.
            var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var tAddOns)) ? tAddOns : null;
            crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true)); //7
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // A null item or one of another class never counts as equal.
            if (item == null) { return false; }
            var ent = item as IfcChiller;
            if (ent == null) { return false; }

            // Checks run in attribute order and stop at the first mismatch. Each reference is
            // resolved in its own database: this entity's for its side, ent.Database for the
            // other.
            if (!Database.DeepEquals(Name, thisAddOns, ent.Database, ent.Name, itemAddOns)) { return false; } //1
            if (!Database.DeepEquals(Description, thisAddOns, ent.Database, ent.Description, itemAddOns)) { return false; } //2
            if (!Database.DeepEquals(ObjectType, thisAddOns, ent.Database, ent.ObjectType, itemAddOns)) { return false; } //3
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, ent.Database, ent.ObjectPlacement, itemAddOns)) { return false; } //4
            if (!Database.DeepEquals(Representation, thisAddOns, ent.Database, ent.Representation, itemAddOns)) { return false; } //5
            if (!Database.DeepEquals(Tag, thisAddOns, ent.Database, ent.Tag, itemAddOns)) { return false; } //6
            // The enumeration holds no reference, so it is compared directly.
            if (PredefinedType != ent.PredefinedType) return false;

            // Each side's add-on list is looked up by that side's own id, because the same entity
            // usually has different ids in the two databases.
            var thisEntry = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tAddOns)) ? tAddOns : null;
            var itemEntry = (itemAddOns != null && itemAddOns.TryGetValue(ent.IfcId, out var iAddOns)) ? iAddOns : null;
            return Database.DeepEqualsExpressSet(thisEntry, thisAddOns, ent.Database, itemEntry, itemAddOns, true); //7
        }
    }
}
