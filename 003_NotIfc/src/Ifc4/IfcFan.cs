/*
 * Holds one IFC4 fan record in an IfcDatabase and creates it in three ways: parsing STEP attribute
 * strings, spawning with a fresh id, or copying into another database. The public constructor
 * computes a CRC content hash over every attribute except GlobalId and OwnerHistory and then
 * registers the object. The private constructor takes a precomputed hash and does not register, so
 * it serves for lookup probes and for instances registered explicitly. ToString writes the
 * attributes back in parse order. SameData and SameContent compare stored ids directly, while
 * DeepHash and DeepEquals follow references and add-on lists so that fans in different databases
 * can be matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Adds PredefinedType to the attributes inherited from IfcFlowMovingDevice; every other
    /// attribute is an Entry of IfcId handled by the base.
    /// </summary>
    public sealed class IfcFan : IfcFlowMovingDevice
    {
        /// <summary>
        /// Entry pairs a DataEntry flag with a value; parse failures and unparseable input leave it
        /// as a Null entry with IfcFanTypeEnum.NULL.
        /// </summary>
        public readonly Entry<IfcFanTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcFan; }

        /// <summary>
        /// Every object built through this constructor is hashed and added to the database,
        /// including the ones returned by TryFanFromIfcString, UpdateWithGeometry and AddCopyTo.
        /// </summary>
        public IfcFan(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFanTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not call AddToDatabase; callers either use the object only as a probe or call
        /// AddToDatabase themselves once the id is final.
        /// </summary>
        private IfcFan(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFanTypeEnum> predefinedType_9, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Throws if the guid is already known, then assigns the next id after the current maximum,
        /// so a database whose highest id is 41 gives the new fan id 42.
        /// </summary>
        public static IfcFan Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFanTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcFan.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcFan(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// data holds the STEP attributes in order; index 0 is the global id, which the caller has
        /// already parsed into globalId_1, so parsing starts at index 1. A failed field is logged,
        /// replaced by a Null entry and parsing continues, so all bad fields are reported and an
        /// object is always built and registered; the bool tells the caller whether any field
        /// failed.
        /// </summary>
        public static (bool, IfcBase) TryFanFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            // Missing trailing attributes read as "$", the STEP unset marker; with five strings in
            // data, indices 5 to 8 all take "$".
            var temp = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> name_3))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> description_4))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> objectType_5))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> objectPlacement_6))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> representation_7))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> tag_8))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = 8 < data.Count ? data[8] : "$";
            // The enum needs its own Entry type, so its fallback uses IfcFanTypeEnum.NULL rather
            // than IfcId.Null.
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcFanTypeEnum> predefinedType_9))
            {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcFanTypeEnum> from " + temp);
                predefinedType_9 = new Entry<IfcFanTypeEnum>(DataEntry.Null, IfcFanTypeEnum.NULL);
            }
            // Goes through the public constructor, so the content hash reflects any Null
            // substitutions made above.
            return (ok, new IfcFan(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        /// <summary>
        /// Attributes appear in the same order TryFanFromIfcString reads them; the select-typed
        /// ones (Name, Description, ObjectType, Tag) are written through SelectToIfcString, which
        /// also receives the Database.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCFAN("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                + ImportIO.ToIfcString(ObjectPlacement) + ","
                + ImportIO.ToIfcString(Representation) + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ","
                + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Builds a replacement with the same IfcId and GlobalId but new placement and
        /// representation; a null id becomes a Null entry, any other id a Value entry. The public
        /// constructor recomputes the hash and calls AddToDatabase for the new object.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcFan(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }

        /// <summary>
        /// PredefinedType is an enum and holds no id, so the fan adds no references beyond those
        /// the base reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each id, the fan's own included, is translated through map by IfcIdCopy; GlobalId and
        /// PredefinedType are carried over unchanged, and the public constructor registers the copy
        /// in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId_1 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            new IfcFan(other, ifcId_1, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        /// <summary>
        /// map records source id to target id and doubles as the visited set, so a fan already
        /// copied is skipped. Referenced entities are spawned into target first so their target ids
        /// can be used, and a guid already present in target is replaced by a freshly spawned one.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                var ownerHistoryThis_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var nameThis_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var descriptionThis_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectTypeThis_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacementThis_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representationThis_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tagThis_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Obtevia.QGuid globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                UInt32 hash = ComputeContentHash(nameThis_3, descriptionThis_4, objectTypeThis_5, objectPlacementThis_6, representationThis_7, tagThis_8, PredefinedType);
                // The probe has no database and a null id; it only carries the content and hash
                // that ExistingIfcId uses to look up candidate ids in target.
                var existing = target.ExistingIfcId(new IfcFan(null, IfcId.Null, globalId, ownerHistoryThis_2, nameThis_3, descriptionThis_4, objectTypeThis_5, objectPlacementThis_6, representationThis_7, tagThis_8, PredefinedType, hash));
                IfcFan final;
                if (existing != null)
                {
                    // Candidates are tried in ascending id order, so when several deep-equal fans
                    // exist the lowest id is reused.
                    foreach(var id in existing.OrderBy(x => x.Id))
                    {
                        var item = (IfcFan)target.GetObject(id);
                        if (DeepEquals(thisAddOns, item, targetAddOns, false))
                        {
                            // Reusing an existing fan maps to it and returns without spawning this
                            // fan's add-ons.
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // A new fan takes the next free id in target and, being built by the private
                // constructor, is registered explicitly on the next line.
                final = new IfcFan(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistoryThis_2, nameThis_3, descriptionThis_4, objectTypeThis_5, objectPlacementThis_6, representationThis_7, tagThis_8, PredefinedType, hash);
                final.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so any spawn that reaches
                // this fan again stops at the ContainsKey check. Add-ons listed for this fan are
                // then spawned onto the new id, with ids that resolve to no object skipped.
                map.Add(IfcId, final.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> item2_dummy) && item2_dummy != null)
                    foreach(var add in item2_dummy.Select(id => Database.GetObject(id)).Where(x => x != null))
                        add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, final.IfcId);
            }
        }

        /// <summary>
        /// Left empty: AddOnTo yields no hooks, so a fan is never attached to another entity as an
        /// add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Stricter than SameContent: GlobalId and OwnerHistory, which the content hash leaves out,
        /// must also match.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcFan val)
                return GlobalId == val.GlobalId && OwnerHistory == val.OwnerHistory && SameContent(val);
            return false;
        }

        /// <summary>
        /// Compares ids as stored, so it only makes sense between fans of the same database; use
        /// DeepEquals across databases.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcFan val)
                return Name == val.Name && Description == val.Description && ObjectType == val.ObjectType && ObjectPlacement == val.ObjectPlacement && Representation == val.Representation && Tag == val.Tag && PredefinedType == val.PredefinedType;
            return false;
        }

        /// <summary>
        /// Field order is part of the hash. The enum contributes its DataEntry flag byte, then its
        /// value byte only when the flag is Value, so a Null entry and a set entry never feed the
        /// same bytes.
        /// </summary>
        static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcFanTypeEnum> predefinedType_9)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows the content hash layout, but each reference is hashed through the entity it
        /// points to, so fans in two databases pointing at equal content under different ids hash
        /// alike. GlobalId and OwnerHistory are left out.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            // Add-ons are looked up under this fan's id; when addOns is null or has no entry, the
            // set hash is taken over null.
            List<IfcId> reallyImported = null;
            var ok = addOns != null && addOns.TryGetValue(IfcId, out reallyImported);
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ok ? reallyImported : null, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the same fields in the same order as DeepHash and returns false at the first
        /// mismatch; references are compared through each side's own database, and PredefinedType
        /// by value.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcFan val))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, val.Database, val.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, val.Database, val.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, val.Database, val.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, val.Database, val.ObjectPlacement, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, val.Database, val.Representation, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, val.Database, val.Tag, itemAddOns))
                return false;
            if (PredefinedType != val.PredefinedType)
                return false;
            // Each side's add-on list is looked up under its own IfcId in its own dictionary, and
            // a missing list is passed as null to the set comparison.
            List<IfcId> reallyImportedThis = null;
            var okThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out reallyImportedThis);
            List<IfcId> reallyImportedItem = null;
            var okItem = itemAddOns != null && itemAddOns.TryGetValue(val.IfcId, out reallyImportedItem);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, okThis ? reallyImportedThis : null, thisAddOns, val.Database, okItem ? reallyImportedItem : null, itemAddOns, true);
        }
    }
}
