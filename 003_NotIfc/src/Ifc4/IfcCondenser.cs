/*
 * Models a condenser product entity as an immutable record held in an IfcDatabase, with one enum
 * field (PredefinedType) added to the inherited product attributes. Instances come from three
 * routes: parsing a list of attribute strings, Spawn for fresh objects, and copying or
 * deep-copying into another database. The public constructor computes a content hash and registers
 * the object. The private constructor takes a precomputed hash and does not register, so callers
 * choose when to call AddToDatabase. The equality and hash members compare either direct ids or
 * the referenced objects' contents, including add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcCondenser : IfcEnergyConversionDevice
    {
        /// <summary>
        /// Enum attribute paired with a data flag; it is compared and hashed by value, never
        /// remapped as an id.
        /// </summary>
        public readonly Entry<IfcCondenserTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcCondenser;

        /// <summary>
        /// Public construction always registers the new object in the given database after the base
        /// fields are set.
        /// </summary>
        public IfcCondenser(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCondenserTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Builds the object without registering it, so it can serve as a lookup probe or be added
        /// later by the caller.
        /// </summary>
        private IfcCondenser(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCondenserTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Creates a brand-new condenser with the next free id, MaxIfcId() + 1; for example, if the
        /// highest id is 41, the new one gets 42.
        /// </summary>
        public static IfcCondenser Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCondenserTypeEnum> predefinedType_9)
        {
            // A non-null result means another object already owns this guid, and two objects must
            // not share one.
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception($"{nameof(IfcCondenser)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}");
            }
            return new IfcCondenser(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Reads attributes from positions 1 to 8 of data; position 0 is not read, and the guid
        /// arrives separately as globalId_1.
        /// </summary>
        public static (bool success, IfcBase ifcBase) TryCondenserFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Stays true only while every attribute parses; any failure turns it false but parsing
            // continues.
            var success = true;
            // A missing trailing attribute is read as "$", so a short list yields unset entries
            // rather than an index error.
            var data0 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(data0, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcCondenser {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data0}");
                // Substitutes a null-flagged entry so the object can still be built despite the
                // bad text.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data1 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(data1, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcCondenser {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data1}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data2 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(data2, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcCondenser {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data2}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data3 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(data3, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcCondenser {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data3}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data4 = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(data4, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcCondenser {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data4}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data5 = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(data5, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcCondenser {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data5}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data6 = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(data6, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcCondenser {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data6}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data7 = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(data7, out Entry<IfcCondenserTypeEnum> predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"IfcCondenser {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcCondenserTypeEnum> from {data7}");
                // Falls back to the enum's NULL member with a null flag, matching how the id
                // attributes fall back.
                predefinedType_9 = new Entry<IfcCondenserTypeEnum>(DataEntry.Null, IfcCondenserTypeEnum.NULL);
            }
            // The object is built and registered through the public constructor even when success
            // is false, so callers get a partial object together with the failure flag.
            return (success, new IfcCondenser(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Emits one entity line in the same attribute order that TryCondenserFromIfcString reads;
        /// Name, Description, ObjectType and Tag go through SelectToIfcString with the database,
        /// while the others use plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return $"{ImportIO.ToIfcString(IfcId)}= IFCCONDENSER({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(ObjectPlacement)},{ImportIO.ToIfcString(Representation)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.ToIfcString(PredefinedType)});";
        }

        /// <summary>
        /// Returns a new instance with the same IfcId and guid and replaced placement and
        /// representation; it goes through the public constructor, so it is registered as well.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // A null id becomes a null-flagged entry instead of a value-flagged entry that wraps a
            // null id.
            return new IfcCondenser(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }

        /// <summary>
        /// PredefinedType is not an id, so the referenced ids are just those the base type reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Copies this object into other, translating every id through map; the guid and the enum
        /// are carried over unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var predefinedType_9 = PredefinedType;
            // Built through the public constructor, which registers it in other; the reference is
            // not kept.
            new IfcCondenser(other, newIfcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
            return;
        }

        /// <summary>
        /// Copies this object and everything it references into target, reusing an equal existing
        /// object when there is one, and records the old-to-new id pairing in map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map has been handled, so repeat visits through shared references do
            // nothing.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced objects are spawned first so that their ids in target are known
                // before this object's hash and probe are built.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The guid is kept unless target already uses it, in which case target supplies a
                // fresh one.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                // OwnerHistory is left out of the hash, so objects that differ only in owner
                // history land in the same lookup bucket.
                var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
                // The probe has no database and no id; it only carries content for ExistingIfcId
                // to match against.
                var existingItem = target.ExistingIfcId(new IfcCondenser(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
                if (existingItem != null)
                {
                    // Candidates are checked in ascending id order, so the lowest-numbered
                    // deep-equal match is reused.
                    foreach (var existingIfcId in existingItem.OrderBy(x => x.Id))
                    {
                        var existing = (IfcCondenser)target.GetObject(existingIfcId);
                        if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                        {
                            map.Add(IfcId, existingIfcId);
                            return;
                        }
                    }
                }
                // No match was found, so a new object is created with the next id; the private
                // constructor means it must be added explicitly on the next line.
                var newObject = new IfcCondenser(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
                newObject.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so any lookup of this id
                // through map during that step finds the new object.
                map.Add(IfcId, newObject.IfcId);
                // Add-ons attached to this object in the source are re-created in target and
                // hooked to the new id; ids that resolve to no object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var adder) && adder != null)
                {
                    foreach (var item in adder.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// A condenser attaches to no host, so there is nothing to do when it is reached as an
        /// add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        { }

        /// <summary>
        /// Full equality: the guid and owner history must match, followed by the content
        /// comparison.
        /// </summary>
        public override bool SameData(IIfcBase? item)
        {
            if (!(item is IfcCondenser other))
            {
                return false;
            }
            if (GlobalId != other.GlobalId || OwnerHistory != other.OwnerHistory)
            {
                return false;
            }
            return SameContent(other);
        }

        /// <summary>
        /// Compares the attributes that feed the content hash, by id and flag rather than by the
        /// referenced objects.
        /// </summary>
        public override bool SameContent(IIfcBase? item)
        {
            if (!(item is IfcCondenser other))
            {
                return false;
            }
            if (Name != other.Name || Description != other.Description || ObjectType != other.ObjectType || ObjectPlacement != other.ObjectPlacement || Representation != other.Representation || Tag != other.Tag)
            {
                return false;
            }
            if (PredefinedType != other.PredefinedType)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Hashes exactly the fields SameContent compares, so equal content gives equal hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCondenserTypeEnum> predefinedType_9)
        {
            var hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(tag_8);
            // The flag byte is always added, and the value byte only when a value is present; for
            // example, a null-flagged type adds one byte and a value-flagged type adds two.
            hash.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                hash.Add((byte)predefinedType_9.Value);
            }
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike the content hash, this hashes the contents of the referenced objects, so equal
        /// structures in different databases, or under different ids, hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                hash.Add((byte)PredefinedType.Value);
            }
            List<IfcId>? addOn;
            // Objects with no add-on entry, or a null addOns dictionary, hash their add-on set as
            // null.
            addOn = addOns != null && addOns.TryGetValue(IfcId, out var a) ? a : null;
            hash.Add(Database.DeepHashExpressSet(addOn, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Structural equality that may span two databases: each reference is compared by the
        /// content it points to, and the add-on sets must match as well.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcCondenser childItem))
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, childItem.Database, childItem.Name, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Description, thisAddOns, childItem.Database, childItem.Description, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(ObjectType, thisAddOns, childItem.Database, childItem.ObjectType, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, childItem.Database, childItem.ObjectPlacement, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Representation, thisAddOns, childItem.Database, childItem.Representation, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Tag, thisAddOns, childItem.Database, childItem.Tag, itemAddOns))
            {
                return false;
            }
            // The enum is compared directly, with both flag and value, since it holds no reference
            // to follow.
            if (PredefinedType != childItem.PredefinedType)
            {
                return false;
            }
            List<IfcId>? thisAddOn, itemAddOn;
            // A missing add-on list on either side is passed as null to the set comparison.
            thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisA) ? thisA : null;
            itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(childItem.IfcId, out var itemA) ? itemA : null;
            if (!Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, childItem.Database, itemAddOn, itemAddOns, true))
            {
                return false;
            }
            return true;
        }
    }
}
