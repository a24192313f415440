/*
 * Holds one unitary control element record inside an IfcDatabase: the inherited product attributes
 * plus a predefined type. Records come into being three ways: through the public constructor,
 * which hashes the content and registers the record; through Spawn, which picks the next free id;
 * or through the text parser, which swaps any unparsable attribute for a null entry and reports
 * the failure. ToString writes the record back as one exchange-format line. For moving records
 * between databases, AddCopyTo remaps ids through a caller-supplied map. SpawnDeepCopyTo first
 * copies the records this one refers to, then either reuses a deep-equal record in the target or
 * adds a new one, with ComputeContentHash, DeepHash and DeepEquals supplying the matching keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcUnitaryControlElement : IfcDistributionControlElement
    {
        /// <summary>
        /// The only attribute this type adds. It is hashed and compared with the content attributes
        /// and written last by ToString.
        /// </summary>
        public readonly Entry<IfcUnitaryControlElementTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcUnitaryControlElement; }
        /// <summary>
        /// The hash covers only the content attributes, not globalId or ownerHistory, so it lines
        /// up with SameContent. The constructor registers the record itself, so every caller of
        /// this overload puts a record into the database.
        /// </summary>
        public IfcUnitaryControlElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcUnitaryControlElementTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Sets fields without registering. SpawnDeepCopyTo uses this overload both for a lookup
        /// probe with a null database and for the new record, which it then registers explicitly.
        /// </summary>
        private IfcUnitaryControlElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcUnitaryControlElementTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        public static IfcUnitaryControlElement Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcUnitaryControlElementTypeEnum> predefinedType_9)
        {
            // A guid may appear only once per database. The new id is one past the current
            // maximum, so if the highest id is 41 the record gets 42.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcUnitaryControlElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcUnitaryControlElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Parses attributes from data[1] to data[8]; data[0] is never read because the global id
        /// arrives separately. An index past the end of the list is read as "$", so a list of five
        /// items parses "$" for indexes 5 to 8 instead of throwing. Each failure logs an error,
        /// substitutes a null entry and clears success, but the record is still built through the
        /// public constructor and so registered. The caller gets it either way.
        /// </summary>
        public static (bool, IfcBase) TryUnitaryControlElementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string str;
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcUnitaryControlElementTypeEnum> predefinedType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElement " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcUnitaryControlElementTypeEnum> from " + str);
                // The enum fallback pairs the Null tag with the enum's NULL member rather than an
                // id.
                predefinedType_9 = new Entry<IfcUnitaryControlElementTypeEnum>(DataEntry.Null, IfcUnitaryControlElementTypeEnum.NULL);
            }

            var item = new IfcUnitaryControlElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
            return (success, item);
        }

        public override string ToString()
        {
            // Name, Description, ObjectType and Tag are written through SelectToIfcString with the
            // database, while the other attributes use plain ToIfcString. The attributes follow
            // GlobalId in the same order as the parser's indexes 1 to 8.
            return IfcId.ToIfcString() + "= IFCUNITARYCONTROLELEMENT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
        }

        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Each id becomes a Null-tagged entry when it is null and a Value entry otherwise. The
            // new instance keeps this record's IfcId and goes through the public constructor,
            // which calls AddToDatabase again.
            return new IfcUnitaryControlElement(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds no ids of its own, because PredefinedType is an enum and not a reference.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id-bearing field is translated through map. GlobalId and PredefinedType hold no
            // record ids and are passed on unchanged.
            var id_1 = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            // The public constructor registers the copy in other, so nothing further is done with
            // item.
            var item = new IfcUnitaryControlElement(other, id_1, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A record that is already mapped is skipped, so reaching it from several referrers
            // copies it only once.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced records are copied first so their target ids exist before the hash
                // and the probe are built from them.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source guid unless the target already uses it, in which case the
                // target supplies a fresh one.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                var hash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
                // The probe has no database and a Null id and is never registered; it serves only
                // as the lookup key. The lookup may return null.
                var candidates = target.ExistingIfcId(new IfcUnitaryControlElement(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash));
                if (candidates != null)
                {
                    // Visiting candidates in ascending id order makes the choice repeatable: the
                    // lowest-id candidate that is deep-equal wins and is mapped instead of adding
                    // a duplicate.
                    foreach (var candidate in candidates.OrderBy(x => x.Id))
                    {
                        var candidateTyped = (IfcUnitaryControlElement)target.GetObject(candidate);
                        if (DeepEquals(thisAddOns, candidateTyped, targetAddOns, false))
                        {
                            map.Add(IfcId, candidate);
                            return;
                        }
                    }
                }

                // Registers the new record and maps it before copying add-ons, so add-ons that
                // point back at this record find its target id. item.IfcId is passed as their
                // hook.
                var item = new IfcUnitaryControlElement(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hash);
                item.AddToDatabase();
                map.Add(IfcId, item.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> list) && list != null)
                {
                    foreach (var addOn in list.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for this type, whose AddOnTo yields no ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// SameData is SameContent plus matching GlobalId and OwnerHistory.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcUnitaryControlElement itemTyped)
                return GlobalId == itemTyped.GlobalId && OwnerHistory == itemTyped.OwnerHistory && SameContent(itemTyped);
            return false;
        }
        public override bool SameContent(IIfcBase item)
        {
            // Compares entries directly, so references to different ids count as different even if
            // the records they point to are alike; DeepEquals covers that case.
            if (item != null && item is IfcUnitaryControlElement itemTyped)
                return Name == itemTyped.Name && Description == itemTyped.Description && ObjectType == itemTyped.ObjectType && ObjectPlacement == itemTyped.ObjectPlacement && Representation == itemTyped.Representation && Tag == itemTyped.Tag && PredefinedType == itemTyped.PredefinedType;
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcUnitaryControlElementTypeEnum> predefinedType_9)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(tag_8);
            // The tag byte is hashed always but the value byte only for Value entries, so two
            // Null-tagged entries hash the same whatever placeholder value they carry.
            hash.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                hash.Add((byte)predefinedType_9.Value);
            }
            // The result is hash.Inverse rather than the raw running value, the same as in
            // DeepHash.
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the referenced records through AddDeepHash rather than their ids, so equivalent
        /// records in databases with different numbering can hash alike. The hash also folds in
        /// this record's add-ons from addOns, passing a null list when there is no entry.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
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
            var thisItems = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisAddOns) ? thisAddOns : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisItems, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Compares referenced records across the two databases and returns false at the first
        /// mismatch. GlobalId and OwnerHistory are not compared, so a copy given a fresh guid can
        /// still match. Add-on lists are compared last, with a missing dictionary or entry treated
        /// as a null list.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcUnitaryControlElement itemTyped)) return false;

            if (!Database.DeepEquals(Name, thisAddOns, itemTyped.Database, itemTyped.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, itemTyped.Database, itemTyped.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, itemTyped.Database, itemTyped.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, itemTyped.Database, itemTyped.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, itemTyped.Database, itemTyped.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, itemTyped.Database, itemTyped.Tag, itemAddOns)) return false;
            if (PredefinedType != itemTyped.PredefinedType) return false;
            List<IfcId> thisItems = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null;
            List<IfcId> itemItems = itemAddOns != null && itemAddOns.TryGetValue(itemTyped.IfcId, out List<IfcId> itemList) ? itemList : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisItems, thisAddOns, itemTyped.Database, itemItems, itemAddOns, true);
        }
    }
}
