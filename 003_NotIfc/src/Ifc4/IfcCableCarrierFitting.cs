/*
 * Represents one IFC4 cable carrier fitting held in an IfcDatabase and keeps its STEP attributes,
 * including the extra PredefinedType. Objects come from four places: the public constructor,
 * Spawn, parsing STEP fields, or copying into another database. At construction a CRC32 content
 * hash is built over every attribute except GlobalId and OwnerHistory. During a deep copy the
 * target database uses that hash to find candidates that may already match, and DeepEquals then
 * confirms the match, so identical content is reused instead of duplicated. ToString writes the
 * object back as one STEP data line.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcCableCarrierFitting : IfcFlowFitting
    {
        /// <summary>
        /// The only attribute this class adds to its base. It is an enum value, not a reference, so
        /// copies carry it over unchanged with no id remapping, yet it still takes part in the
        /// hash, equality and serialization.
        /// </summary>
        public readonly Entry<IfcCableCarrierFittingTypeEnum> PredefinedType;

        // Lexer injected members, do not remove!
        public override IfcClassId ClassId() => IfcClassId.IfcCableCarrierFitting;

        /// <summary>
        /// Computes the content hash from attributes 3 to 9 and then registers the object with
        /// AddToDatabase, so every object built through this overload becomes part of the database
        /// passed in.
        /// </summary>
        public IfcCableCarrierFitting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
                   ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)
                   )
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object. Callers pass a hash they already computed, and either call
        /// AddToDatabase themselves or use the object only as an unregistered lookup probe.
        /// </summary>
        IfcCableCarrierFitting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        public static IfcCableCarrierFitting Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_9)
        {
            // A GlobalId may occur only once per database, so a duplicate throws before any id is
            // taken.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcCableCarrierFitting.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one above the current maximum; for example, with a maximum of 41 the
            // object gets 42.
            return new IfcCableCarrierFitting(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// GlobalId comes in already parsed, so only data[1] to data[8] are read here. When a field
        /// fails to parse, an error is logged, a null entry is put in its place and parsing goes
        /// on. The object is therefore always built and registered through the public constructor,
        /// and the returned flag is false if any field failed.
        /// </summary>
        public new static (bool, IfcBase) TryCableCarrierFittingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ret = true;
            string input;
            // A short field list counts as unset: with five items, indices 5 to 8 are read as "$".
            input = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> ownerHistory_2))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> name_3))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> description_4))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> objectType_5))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> objectPlacement_6))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> representation_7))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcId> tag_8))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + input);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            input = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(input, out Entry<IfcCableCarrierFittingTypeEnum> predefinedType_9))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcCableCarrierFitting " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcCableCarrierFittingTypeEnum> from " + input);
                predefinedType_9 = new Entry<IfcCableCarrierFittingTypeEnum>(DataEntry.Null, IfcCableCarrierFittingTypeEnum.NULL);
            }
            return (ret, new IfcCableCarrierFitting(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Name, Description, ObjectType and Tag are written with SelectToIfcString and given the
        /// Database. The other reference attributes are written directly from their entries.
        /// </summary>
        public override string ToString() => IfcId.ToIfcString()
            + "= IFCCABLECARRIERFITTING(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";

        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // A null id becomes a Null entry and any other id a Value entry. IfcId, GlobalId and
            // every other attribute are kept. Because the public constructor is used, the hash is
            // recomputed and AddToDatabase runs for the new object.
            return new IfcCableCarrierFitting(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }

        // Iso10303ExpressReader injected members, do not remove!

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum, so this class adds no referenced ids beyond the base
            // attributes.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference, including this object's own id, is translated through the map.
            // GlobalId and PredefinedType are copied as they are, and the public constructor
            // registers the copy in the other database.
            var ifcId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            new IfcCableCarrierFitting(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already in the map has been copied or matched before. Returning here stops
            // shared objects from being copied twice and stops reference cycles from recursing.
            if (!map.TryGetValue(IfcId, out var _))
            {
                // Referenced objects are spawned first so that their target ids are known before
                // the hash and the duplicate lookup run.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // If the GlobalId is already taken in the target, a fresh one is spawned so that
                // GlobalIds stay unique there.
                var newGlobalId_1 = (target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId); var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
                // The probe has a null database and a null id and is never registered. It only
                // carries the content hash and attributes so that ExistingIfcId can return the ids
                // of target objects with matching content, or null.
                var identicalIfcId = target.ExistingIfcId(new IfcCableCarrierFitting(null, IfcId.Null, newGlobalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
                if (identicalIfcId != null)
                {
                    // Candidates are tried in ascending Id order, so when several match, the
                    // lowest id is reused every time.
                    foreach (var candId in identicalIfcId.OrderBy(x => x.Id))
                    {
                        var candIdAsObject = (IfcCableCarrierFitting)target.GetObject(candId);
                        // A hash match alone is not enough, so DeepEquals compares the full
                        // referenced structure and add-ons before this source is mapped to the
                        // existing candidate.
                        if (DeepEquals(thisAddOns, candIdAsObject, targetAddOns, false))
                        {
                            map.Add(IfcId, candId);
                            return;
                        }
                    }
                }
                // The object is built with the precomputed hash and registered explicitly, taking
                // the id one above the target's maximum.
                var newObject = new IfcCableCarrierFitting(target, new IfcId(target.MaxIfcId() + 1), newGlobalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
                newObject.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so any add-on that refers
                // back to this object finds it in the map.
                map.Add(IfcId, newObject.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
                {
                    // Ids that no longer resolve to an object are skipped; each add-on is attached
                    // to the new object through its id.
                    foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Has no body; AddOnTo returns nothing for this class, so it never attaches to a hook
        /// object.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item)
        {
            // Adds GlobalId and OwnerHistory to the content check, so two objects that are equal
            // here are also equal under SameContent.
            return item is IfcCableCarrierFitting item1 && item != null && GlobalId == item1.GlobalId && OwnerHistory == item1.OwnerHistory && SameContent(item1);
        }

        /// <summary>
        /// Compares exactly the attributes that feed ComputeContentHash, so objects equal here have
        /// equal content hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcCableCarrierFitting item1 && item != null && Name == item1.Name && Description == item1.Description && ObjectType == item1.ObjectType && ObjectPlacement == item1.ObjectPlacement && Representation == item1.Representation && Tag == item1.Tag && PredefinedType == item1.PredefinedType;
        }

        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCableCarrierFittingTypeEnum> predefinedType_9)
        {
            // References are hashed as entries, so the hash reflects the referenced ids, not what
            // those ids point to. The enum adds its Data flag byte and adds its Value byte only
            // when Data is Value. An unset entry and a null entry therefore differ by flag alone,
            // and a stale Value behind a non-Value flag changes nothing.
            var crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(objectPlacement_6);
            crc32.Add(representation_7);
            crc32.Add(tag_8);
            crc32.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc32.Add((byte)predefinedType_9.Value);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // An empty sequence means this entity does not attach itself to any other object.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // References are followed through the Database, so two objects whose referenced ids
            // differ but whose referenced content is the same can hash equally. Attributes are
            // added in the same order as in DeepEquals.
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ObjectType, addOns);
            crc32.AddDeepHash(Database, ObjectPlacement, addOns);
            crc32.AddDeepHash(Database, Representation, addOns);
            crc32.AddDeepHash(Database, Tag, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
            // A null dictionary, or no entry for this id, passes a null set to the set hash.
            var addOnTo = addOns != null && addOns.TryGetValue(IfcId, out var addOnList) ? addOnList : null;
            crc32.Add(Database.DeepHashExpressSet(addOnTo, addOns, true));
            return crc32.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Follows DeepHash's order and returns false at the first difference. Reference
            // attributes are compared structurally across the two databases, while PredefinedType
            // is compared by value.
            if (item == null || !(item is IfcCableCarrierFitting item1))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, item1.Database, item1.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, item1.Database, item1.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, item1.Database, item1.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, item1.Database, item1.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, item1.Database, item1.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, item1.Database, item1.Tag, itemAddOns)) return false;
            if (PredefinedType != item1.PredefinedType) return false;
            // Each object's add-on list is looked up under its own id in its own dictionary,
            // because the two objects can live in different databases with different ids.
            var addOnTo1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOnList1) ? addOnList1 : null;
            var addOnTo2 = itemAddOns != null && itemAddOns.TryGetValue(item1.IfcId, out var addOnList2) ? addOnList2 : null;
            return Database.DeepEqualsExpressSet(addOnTo1, thisAddOns, item1.Database, addOnTo2, itemAddOns, true);
        }

    }// IfcCableCarrierFitting
}
