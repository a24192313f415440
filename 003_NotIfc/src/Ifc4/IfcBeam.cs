/*
 * Holds one beam record inside an IfcDatabase: references to other records by id, plus a
 * predefined type enum. A beam enters a database in one of three ways. The public constructor
 * computes a CRC32 content hash and registers the record. Spawn does the same with the next free
 * id. TryBeamFromIfcString builds one from a list of attribute strings. ToString writes the record
 * back as a single IFCBEAM text line. AddCopyTo copies it to another database through an id map,
 * while SpawnDeepCopyTo first copies what it references and reuses a deep-equal record already in
 * the target where one exists. SameData and SameContent compare fields directly, while DeepHash
 * and DeepEquals follow references and add-on lists through the databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4
{
    public class IfcBeam : IfcBuildingElement
    {
        /// <summary>
        /// The only attribute added over the base class; it takes part in the content hash, both
        /// equality checks, DeepHash and the text output.
        /// </summary>
        public readonly Entry<IfcBeamTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcBeam; }
        /// <summary>
        /// The hash covers attributes 3 to 9 only, so two beams that differ just in GlobalId or
        /// OwnerHistory get the same content hash.
        /// </summary>
        public IfcBeam(IfcDatabase database, IfcId id
            , QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
            , Entry<IfcBeamTypeEnum> predefinedType_9
        ) : this(database, id
            , globalId_1
            , ownerHistory_2
            , name_3
            , description_4
            , objectType_5
            , objectPlacement_6
            , representation_7
            , tag_8
            , predefinedType_9
            , ComputeContentHash(
name_3
, description_4
, objectType_5
, objectPlacement_6
, representation_7
, tag_8
, predefinedType_9
))
        {
            // Runs after the chained constructor has set PredefinedType, so the record is fully
            // populated when it is registered.
            AddToDatabase();
        }
        /// <summary>
        /// Takes a ready hash and does not register the record; SpawnDeepCopyTo uses it both for an
        /// unregistered probe with a null database and for a copy it registers itself.
        /// </summary>
        protected IfcBeam(IfcDatabase database, IfcId id
            , QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
            , Entry<IfcBeamTypeEnum> predefinedType_9
            , uint contentHash
        ) : base(database, id
            , globalId_1
            , ownerHistory_2
            , name_3
            , description_4
            , objectType_5
            , objectPlacement_6
            , representation_7
            , tag_8
            , contentHash
)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Throws if the GUID is already in db; otherwise takes MaxIfcId() + 1 as the id (max 41
        /// gives 42), and the public constructor registers the record.
        /// </summary>
        public static IfcBeam Spawn(IfcDatabase db, QGuid globalId_1
            , Entry<IfcId> ownerHistory_2
            , Entry<IfcId> name_3
            , Entry<IfcId> description_4
            , Entry<IfcId> objectType_5
            , Entry<IfcId> objectPlacement_6
            , Entry<IfcId> representation_7
            , Entry<IfcId> tag_8
            , Entry<IfcBeamTypeEnum> predefinedType_9
        )
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcBeam.Spawn : database already contains guid " + globalId_1.IfcGuid);
            else
                return new IfcBeam(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        /// <summary>
        /// data[1] to data[8] feed attributes 2 to 9; data[0] is not read here because the GUID
        /// arrives already parsed. A failed field is logged, set to a Null entry and turns result
        /// false, but parsing continues.
        /// </summary>
        public static (bool, IfcBase) TryBeamFromIfcString( IfcDatabase database, IfcId id, QGuid globalId_1
            , List<string> data )
        {
            bool result = true;
            Entry<IfcId> ownerHistory_2;
            {
                // A missing trailing entry is parsed as "$"; with data.Count of 5, indexes 5 to 8
                // all take this path.
                string s = 1 < data.Count ? data[1] : "$";
                if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
                {
                    result = false;
                    Messages.Handle(Messages.Type.Error, $"IfcBeam {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                    ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            Entry<IfcId> name_3;
            {
                string s = 2 < data.Count ? data[2] : "$";
                if (!ImportIO.TryFromIfcString(s, out name_3))
                {
                    result = false;
                    Messages.Handle(Messages.Type.Error, $"IfcBeam {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                    name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            Entry<IfcId> description_4;
            {
                string s = 3 < data.Count ? data[3] : "$";
                if (!ImportIO.TryFromIfcString(s, out description_4))
                {
                    result = false;
                    Messages.Handle(Messages.Type.Error, $"IfcBeam {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                    description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            Entry<IfcId> objectType_5;
            {
                string s = 4 < data.Count ? data[4] : "$";
                if (!ImportIO.TryFromIfcString(s, out objectType_5))
                {
                    result = false;
                    Messages.Handle(Messages.Type.Error, $"IfcBeam {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                    objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            Entry<IfcId> objectPlacement_6;
            {
                string s = 5 < data.Count ? data[5] : "$";
                if (!ImportIO.TryFromIfcString(s, out objectPlacement_6))
                {
                    result = false;
                    Messages.Handle(Messages.Type.Error, $"IfcBeam {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                    objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            Entry<IfcId> representation_7;
            {
                string s = 6 < data.Count ? data[6] : "$";
                if (!ImportIO.TryFromIfcString(s, out representation_7))
                {
                    result = false;
                    Messages.Handle(Messages.Type.Error, $"IfcBeam {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                    representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            Entry<IfcId> tag_8;
            {
                string s = 7 < data.Count ? data[7] : "$";
                if (!ImportIO.TryFromIfcString(s, out tag_8))
                {
                    result = false;
                    Messages.Handle(Messages.Type.Error, $"IfcBeam {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                    tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
                }
            }
            Entry<IfcBeamTypeEnum> predefinedType_9;
            {
                string s = 8 < data.Count ? data[8] : "$";
                if (!ImportIO.TryFromIfcString(s, out predefinedType_9))
                {
                    result = false;
                    Messages.Handle(Messages.Type.Error, $"IfcBeam {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcBeamTypeEnum> from {s}");
                    // The enum falls back to IfcBeamTypeEnum.NULL rather than IfcId.Null like the
                    // reference attributes.
                    predefinedType_9 = new Entry<IfcBeamTypeEnum>(DataEntry.Null, IfcBeamTypeEnum.NULL);
                }
            }
            // Goes through the public constructor, so the beam is registered in database even when
            // result is false.
            return (result, new IfcBeam(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

/// <summary>
/// Name, Description, ObjectType and Tag are written through SelectToIfcString with Database, while
/// GlobalId, OwnerHistory, ObjectPlacement, Representation and PredefinedType use plain
/// ToIfcString.
/// </summary>
public override string ToString()
        {
            return
IfcId.ToIfcString() + "= IFCBEAM(" + 
GlobalId.ToIfcString() + "," +
OwnerHistory.ToIfcString() + "," +
Name.SelectToIfcString(Database) + "," +
Description.SelectToIfcString(Database) + "," +
ObjectType.SelectToIfcString(Database) + "," +
ObjectPlacement.ToIfcString() + "," +
Representation.ToIfcString() + "," +
Tag.SelectToIfcString(Database) + "," +
PredefinedType.ToIfcString() + ");";
        }

        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // A null id becomes a Null entry rather than a Value entry that holds a null id.
            Entry<IfcId> objectPlacementIdEntry = new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId);
            Entry<IfcId> representationIdEntry = new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId);
            
            // Keeps IfcId, GlobalId and every other attribute, and swaps in only placement and
            // representation; the public constructor recomputes the hash and calls AddToDatabase.
            return new IfcBeam(Database, IfcId, GlobalId
            , OwnerHistory
            , Name
            , Description
            , ObjectType
            , objectPlacementIdEntry
            , representationIdEntry
            , Tag
            , PredefinedType);
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum, so this type adds no ids beyond those the base reports.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id, including this record's own, is translated through map; GlobalId and
            // PredefinedType are carried over unchanged.
            IfcId ifcId_1 = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            // The object is not kept, because the public constructor registers it in other.
            new IfcBeam(other, ifcId_1, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Skips beams already in map, so a beam reached through several referrers is copied
            // only once.
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced records are spawned first, so the entries below already hold target
                // ids when the hash is computed.
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // On a GUID clash in target the copy gets a fresh GUID instead of failing as Spawn
                // does.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

                var contentHash = ComputeContentHash
(name_3
, description_4
, objectType_5
, objectPlacement_6
, representation_7
, tag_8
, PredefinedType);
                // The probe has a null database and is never registered; it only lets the target
                // look up records that may match by content hash.
                var guidMatch = target.ExistingIfcId(new IfcBeam(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
                if (guidMatch != null)
                {
                    // Ordering by Id makes the lowest matching id win when several candidates pass
                    // DeepEquals.
                    foreach (var it in guidMatch.OrderBy(x => x.Id))
                    {
                        var existing = (IfcBeam)target.GetObject(it);
                        // A deep match means no new record is made; this id is mapped onto the
                        // existing one and the add-ons are not copied again.
                        if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                        {
                            map.Add(this.IfcId, it);
                            return;
                        }
                    }
                }

                // Uses the protected constructor with the hash already computed, so the explicit
                // AddToDatabase call that follows is required.
                IfcBeam created = new IfcBeam(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
                created.AddToDatabase();
                // The mapping is stored before add-ons are spawned, so each add-on can find this
                // beam's new id through map.
                map.Add(this.IfcId, created.IfcId);
                // Add-ons listed for this id in the source are spawned onto the new id; ids with
                // no object in Database are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out var rs) && rs != null)
                    foreach (var it in rs.Select(id => Database.GetObject(id)).Where(x => x != null))
                        it.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, created.IfcId);

            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        { }

        public override bool SameData(IIfcBase item)
        {
            // Adds GlobalId and OwnerHistory to the field-by-field check done by SameContent.
            if (item != null && item is IfcBeam item2 && GlobalId == item2.GlobalId && OwnerHistory == item2.OwnerHistory)
                return SameContent(item);
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // The ClassId check also rejects a subclass that reports a different class id.
            if (item != null && item is IfcBeam item2 && IfcClassId.IfcBeam == item2.ClassId() && Name == item2.Name && Description == item2.Description && ObjectType == item2.ObjectType && ObjectPlacement == item2.ObjectPlacement && Representation == item2.Representation && Tag == item2.Tag && PredefinedType == item2.PredefinedType)
                return true;
            return false;
        }

        /// <summary>
        /// Hashes the six reference entries, then the enum entry's Data byte, and its value byte
        /// only when Data is Value, so entries without a value hash by their state alone.
        /// </summary>
        private static uint ComputeContentHash
(Entry<IfcId> name_3
, Entry<IfcId> description_4
, Entry<IfcId> objectType_5
, Entry<IfcId> objectPlacement_6
, Entry<IfcId> representation_7
, Entry<IfcId> tag_8
, Entry<IfcBeamTypeEnum> predefinedType_9
)
        {
            Crc32 hasher = new Crc32();
            hasher.Add(name_3);
hasher.Add(description_4);
hasher.Add(objectType_5);
hasher.Add(objectPlacement_6);
hasher.Add(representation_7);
hasher.Add(tag_8);
hasher.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                hasher.Add((byte)predefinedType_9.Value);
            // Returns the Inverse of the running CRC; DeepHash finishes the same way.
            return hasher.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // A beam is not an add-on of any other record.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows each reference through Database instead of hashing raw ids, so equivalent beams
        /// in different databases can hash alike. GlobalId and OwnerHistory are left out, matching
        /// DeepEquals. callAsAddOn is not read.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
hash.AddDeepHash(Database, Description, addOns);
hash.AddDeepHash(Database, ObjectType, addOns);
hash.AddDeepHash(Database, ObjectPlacement, addOns);
hash.AddDeepHash(Database, Representation, addOns);
hash.AddDeepHash(Database, Tag, addOns);
hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                hash.Add((byte)PredefinedType.Value);
            List<IfcId> itAddOns;
            // With no addOns map, or no entry for this id, a null list is hashed as the add-on
            // set.
            List<IfcId> attAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out itAddOns) ? itAddOns : null;
            hash.Add(Database.DeepHashExpressSet(attAddOns, addOns, true));

            return hash.Inverse;
        }

        /// <summary>
        /// Cheap type checks come first, then each reference is compared across the two databases,
        /// stopping at the first mismatch. GlobalId and OwnerHistory are ignored, which lets
        /// SpawnDeepCopyTo reuse a beam whose GUID differs.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcBeam item2)) return false;
            if (IfcClassId.IfcBeam != item2.ClassId()) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item2.Database, item2.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item2.Database, item2.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, item2.Database, item2.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, item2.Database, item2.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, item2.Database, item2.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, item2.Database, item2.Tag, itemAddOns)) return false;
            // The enum holds no reference, so direct comparison is enough.
            if (PredefinedType != item2.PredefinedType) return false;
            List<IfcId> itAddOns;
            List<IfcId> attAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out itAddOns) ? itAddOns : null;
            List<IfcId> it2AddOns;
            List<IfcId> att2AddOns = itemAddOns != null && itemAddOns.TryGetValue(item2.IfcId, out it2AddOns) ? it2AddOns : null;

            // The add-on sets attached to each beam must also match; a missing map or entry gives
            // a null list on that side.
            if (!Database.DeepEqualsExpressSet(attAddOns, thisAddOns, item2.Database, att2AddOns, itemAddOns, true)) return false;

            return true;
        }
    }
}
