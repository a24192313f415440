/*
 * Models an IFC4 junction box that lives in an IfcDatabase. It adds a predefined-type enum to the
 * reference attributes that the flow-fitting base carries. Objects are created in three ways:
 * Spawn gives a new id, TryJunctionBoxFromIfcString parses STEP attribute strings, and the copy
 * methods rebuild the object in another database. The public constructor computes a CRC32 content
 * hash over every attribute except GlobalId and OwnerHistory and then calls AddToDatabase. The
 * private constructor only assigns fields, so it can build an unregistered probe. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals all cover the same attribute set, so a new attribute
 * must be added to each of them.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{

    /// <summary>
    /// Sealed leaf entity: every creation path ends in one of the two constructors below, and only
    /// the public one adds itself to the database.
    /// </summary>
    public sealed class IfcJunctionBox : IfcFlowFitting
    {
        /// <summary>
        /// Holds a plain enum rather than an IfcId reference. For that reason it is hashed as raw
        /// bytes and compared with == instead of being followed through the database.
        /// </summary>
        public readonly Entry<IfcJunctionBoxTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
            => IfcClassId.IfcJunctionBox;

        /// <summary>
        /// Chaining through this(...) lets the hash be computed from the arguments before the base
        /// constructor stores it. AddToDatabase runs only in the body, after PredefinedType is
        /// assigned, so the object is complete when it is added.
        /// </summary>
        public IfcJunctionBox(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcJunctionBoxTypeEnum> predefinedType_9)
            : this
            (
                database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
                 ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)
            )
            => AddToDatabase();

        /// <summary>
        /// Takes a precomputed hash and never calls AddToDatabase. SpawnDeepCopyTo uses this to
        /// build a probe with a null database, and to build a copy that it adds explicitly.
        /// </summary>
        private IfcJunctionBox(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcJunctionBoxTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
            => PredefinedType = predefinedType_9;

        public static IfcJunctionBox Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcJunctionBoxTypeEnum> predefinedType_9)
        {
            // GUIDs must be unique per database, so a repeated GUID throws instead of creating a
            // second object.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new System.Exception("IfcJunctionBox.Spawn : database already contains guid " + globalId_1.IfcGuid);
            else
                return new IfcJunctionBox(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Index 0 of data is not read here; the caller passes the already parsed GlobalId. Indices
        /// 1 to 8 map in order to OwnerHistory through PredefinedType.
        /// </summary>
        public static (bool, IfcBase) TryJunctionBoxFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Becomes false on any failed attribute. Parsing still goes on, so that every bad
            // attribute gets its own error message.
            bool ok = true;
            string sValue;
            // A short list is padded with "$", STEP's null marker. For example, a list of 5
            // strings makes attributes 5 to 8 parse as "$".
            sValue = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(sValue, out ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcJunctionBox {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                // A failed reference falls back to a null entry, so the object can still be built.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(sValue, out name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcJunctionBox {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(sValue, out description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcJunctionBox {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(sValue, out objectType_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcJunctionBox {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(sValue, out objectPlacement_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcJunctionBox {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(sValue, out representation_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcJunctionBox {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(sValue, out tag_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcJunctionBox {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {sValue}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            sValue = 8 < data.Count ? data[8] : "$";
            Entry<IfcJunctionBoxTypeEnum> predefinedType_9;
            if (!ImportIO.TryFromIfcString(sValue, out predefinedType_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcJunctionBox {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcJunctionBoxTypeEnum> from {sValue}");
                // The enum fallback pairs DataEntry.Null with the NULL member, which matches how
                // an absent value is represented.
                predefinedType_9 = new Entry<IfcJunctionBoxTypeEnum>(DataEntry.Null, IfcJunctionBoxTypeEnum.NULL);
            }
            // The public constructor is used, so the object is hashed and added to the database
            // even when ok is false. The caller must check the flag.
            return (ok, new IfcJunctionBox(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Builds the STEP line "#id= IFCJUNCTIONBOX(...);" with attributes in schema order. Name,
        /// Description, ObjectType and Tag are written through SelectToIfcString, which also takes
        /// the Database, unlike the plain references.
        /// </summary>
        public override string ToString()
            => ImportIO.ToIfcString(IfcId) + "= IFCJUNCTIONBOX(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                ImportIO.ToIfcString(ObjectPlacement) + "," +
                ImportIO.ToIfcString(Representation) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) + ");";

        /// <summary>
        /// Returns a new instance with the same IfcId through the public constructor, so the hash
        /// is recomputed and AddToDatabase is called again. A null id becomes a DataEntry.Null
        /// entry; any other id becomes Value. The placement argument comes before the
        /// representation argument in the constructor.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
            => new IfcJunctionBox(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        /// <summary>
        /// PredefinedType is not a reference, so the base list already covers every referenced id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
            => base.ReferencedIfcIds();

        /// <summary>
        /// Each id, including this object's own, is translated through map. GlobalId is reused
        /// unchanged. The public constructor adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            _ = new IfcJunctionBox(other, copyId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already in map has been copied, for example when it is reached through a
            // second reference. Returning early prevents duplicates.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced objects are spawned first. Their target ids must be known before the
                // content hash and the duplicate lookup can use them.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the GUID unless the target already uses it; in that case the target makes
                // a new one.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
                // The probe has a null database and IfcId.Null, so it is never added. It exists
                // only to ask the target for objects that match it.
                var existing = target.ExistingIfcId(new IfcJunctionBox(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order, so the lowest id that matches
                    // deeply is reused every time.
                    foreach (var id in existing.OrderBy(x => x.Id))
                    {
                        var e = (IfcJunctionBox)target.GetObject(id);
                        // A deep match means the target already holds an equivalent object. Its id
                        // is mapped and no copy is made.
                        if (DeepEquals(thisAddOns, e, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                var copy = new IfcJunctionBox(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
                // The private constructor skips adding, so it is done here once the copy is fully
                // built.
                copy.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so each add-on can look up
                // this copy as its hook.
                map.Add(IfcId, copy.IfcId);
                // Add-ons attached to this object in the source are spawned onto the copy. Missing
                // lists and ids that resolve to null are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var addOns))
                    if (addOns is not null)
                        foreach (var instance in addOns.Select(id => Database.GetObject(id)).Where(x => x is not null))
                            instance!.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
            }

        }

        /// <summary>
        /// A junction box is never hung onto another object, which matches AddOnTo returning
        /// nothing, so there is nothing to do here.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        { }

        /// <summary>
        /// Identity equality: matching GlobalId and OwnerHistory, plus every attribute checked by
        /// SameContent.
        /// </summary>
        public override bool SameData(IIfcBase? item)
            => item is not null &&
                item is IfcJunctionBox other &&
                GlobalId == other.GlobalId &&
                OwnerHistory == other.OwnerHistory &&
                SameContent(other);

        /// <summary>
        /// Checks the same attributes that ComputeContentHash hashes. Objects equal here therefore
        /// have equal content hashes.
        /// </summary>
        public override bool SameContent(IIfcBase? item)
            => item is not null &&
                item is IfcJunctionBox other &&
                Name == other.Name &&
                Description == other.Description &&
                ObjectType == other.ObjectType &&
                ObjectPlacement == other.ObjectPlacement &&
                Representation == other.Representation &&
                Tag == other.Tag &&
                PredefinedType == other.PredefinedType;

        /// <summary>
        /// Attributes are fed in a fixed order.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcJunctionBoxTypeEnum> predefinedType_9)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            // The DataEntry flag byte is always added; the enum value byte only when one is
            // present. A null type and a set type therefore feed different bytes.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
            => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike the content hash, references are followed through Database with AddDeepHash
        /// instead of hashing raw ids.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // A missing add-on map, or no entry for this object, counts as no add-ons, and null is
            // passed on.
            var addOn = addOns is not null && addOns.TryGetValue(IfcId, out var x) ? x : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks attributes in the same order as DeepHash and returns false on the first mismatch.
        /// References are compared through each side's own database, so objects from two different
        /// databases can be equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (item is not IfcJunctionBox other) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            // The enum is compared directly, since it references nothing.
            if (PredefinedType != other.PredefinedType) return false;
            var addOn = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var x) ? x : null;
            var itemAddOn = itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out var y) ? y : null;
            // Add-ons are checked last. Each side's list comes from its own map, looked up by its
            // own IfcId.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
        }
    }
}
