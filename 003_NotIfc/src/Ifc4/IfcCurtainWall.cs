/*
 * Models an IFC4 curtain wall held in an IfcDatabase. It reads the wall from parsed step attribute
 * strings, writes it back as an IFCCURTAINWALL line, and copies it into other databases. Every
 * construction computes a CRC32 content hash over the attributes after GlobalId and OwnerHistory
 * and hands it to the base class. The public constructor registers the object through
 * AddToDatabase; the private one leaves registration to its caller. Equality is checked at three
 * depths: SameData, SameContent, and DeepHash/DeepEquals, which also cover referenced entities and
 * add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// IFC4 ENTITY IfcCurtainWall
    /// </summary>
    public sealed class IfcCurtainWall : IfcBuildingElement
    {
        /// <summary>
        /// Holds a null entry with IfcCurtainWallTypeEnum.NULL when parsing fails, so readers
        /// should check Data before using Value.
        /// </summary>
        public readonly Entry<IfcCurtainWallTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCurtainWall;
        }

        /// <summary>
        /// Hashes name through predefined type (not GlobalId or OwnerHistory), then chains to the
        /// private constructor. AddToDatabase runs in this body so PredefinedType is already set
        /// when the object is registered.
        /// </summary>
        public IfcCurtainWall(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCurtainWallTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object. SpawnDeepCopyTo uses it for a detached probe (null
        /// database, null id) and for a new element that it then adds explicitly.
        /// </summary>
        IfcCurtainWall(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCurtainWallTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        public static IfcCurtainWall Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCurtainWallTypeEnum> predefinedType_9)
        {
            // A GlobalId may map to only one element per database, so a duplicate throws rather
            // than creating a second entry.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcCurtainWall.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one past the current maximum; with MaxIfcId() at 41 the wall gets id
            // 42.
            return new IfcCurtainWall(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Index 0 of data is the GlobalId, which the caller has already parsed into globalId_1, so
        /// reading starts at index 1. Each failed attribute is logged, replaced by a null entry and
        /// parsing continues. A wall is therefore always built and registered, and success only
        /// reports whether every attribute parsed.
        /// </summary>
        public static ValueTuple<bool, IfcBase> TryCurtainWallFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var success = true;
            string item;
            // Missing trailing attributes are read as "$". With data.Count of 5, indices 5 to 8
            // all become "$" and go through the same parser as an explicit null.
            item = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(item, out ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "" + ("IfcCurtainWall " + ImportIO.ToIfcString(id)) + " : " + ("Cannot parse Entry<IfcId> from " + item));
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(item, out name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "" + ("IfcCurtainWall " + ImportIO.ToIfcString(id)) + " : " + ("Cannot parse Entry<IfcId> from " + item));
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(item, out description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "" + ("IfcCurtainWall " + ImportIO.ToIfcString(id)) + " : " + ("Cannot parse Entry<IfcId> from " + item));
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = data.Count > 4 ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(item, out objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "" + ("IfcCurtainWall " + ImportIO.ToIfcString(id)) + " : " + ("Cannot parse Entry<IfcId> from " + item));
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = data.Count > 5 ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(item, out objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "" + ("IfcCurtainWall " + ImportIO.ToIfcString(id)) + " : " + ("Cannot parse Entry<IfcId> from " + item));
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = data.Count > 6 ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(item, out representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "" + ("IfcCurtainWall " + ImportIO.ToIfcString(id)) + " : " + ("Cannot parse Entry<IfcId> from " + item));
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = data.Count > 7 ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(item, out tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "" + ("IfcCurtainWall " + ImportIO.ToIfcString(id)) + " : " + ("Cannot parse Entry<IfcId> from " + item));
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            item = data.Count > 8 ? data[8] : "$";
            Entry<IfcCurtainWallTypeEnum> predefinedType_9;
            if (!ImportIO.TryFromIfcString(item, out predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "" + ("IfcCurtainWall " + ImportIO.ToIfcString(id)) + " : " + ("Cannot parse Entry<Ifc4.IfcCurtainWallTypeEnum> from " + item));
                // The enum fallback pairs DataEntry.Null with IfcCurtainWallTypeEnum.NULL,
                // matching what the hash and equality code expect of a null entry.
                predefinedType_9 = new Entry<IfcCurtainWallTypeEnum>(DataEntry.Null, IfcCurtainWallTypeEnum.NULL);
            }
            // The public constructor is used here, so the wall is added to the database even when
            // success is false.
            return new ValueTuple<bool, IfcBase>(success, new IfcCurtainWall(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        public override string ToString()
        {
            // Name, Description, ObjectType and Tag are written through SelectToIfcString together
            // with Database. GlobalId, OwnerHistory, ObjectPlacement, Representation and
            // PredefinedType are written from the entry alone. The attribute order here must match
            // the indices read in TryCurtainWallFromIfcString.
            return "" + ImportIO.ToIfcString(IfcId) + "= IFCCURTAINWALL(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Returns a replacement with the new placement and representation, which the constructor
        /// stores in place of this element under the same id. A null id becomes a null entry rather than a value holding a
        /// null id.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcCurtainWall(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum and holds no id, so the base set of references is
            // complete.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each reference is translated through map with IfcIdCopy, while GlobalId and
        /// PredefinedType are carried over unchanged. The public constructor registers the clone in
        /// other, so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var clone = new IfcCurtainWall(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map has been copied, or matched to an existing element, so shared
            // or repeated references are processed once.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entities are spawned first so their target ids are known before the
                // content hash and the duplicate search need them.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // If the target already uses this GlobalId, a fresh one is spawned instead of
                // throwing as Spawn does.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
                // The probe has no database and a null id. It only carries the translated
                // attributes and hash so ExistingIfcId can look up candidates with matching
                // content.
                var dup = target.ExistingIfcId(new IfcCurtainWall(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
                if (dup != null)
                {
                    // Candidates are tried in ascending id order, so when several are deeply equal
                    // the lowest id is chosen every time.
                    foreach (var ifcId in from x in dup orderby x.Id ascending select x)
                    {
                        var ptr = (IfcCurtainWall) target.GetObject(ifcId);
                        // DeepEquals compares this source element, with its own add-ons, against
                        // the candidate in the target and the target's add-ons.
                        if (DeepEquals(thisAddOns, ptr, targetAddOns, false))
                        {
                            // On a match the source id maps to the existing element and nothing is
                            // added. The add-ons are not copied either, because DeepEquals has
                            // already matched them.
                            map.Add(IfcId, ifcId);
                            return;
                        }
                    }
                }
                // This uses the same id rule as Spawn, and reuses the hash computed above instead
                // of recomputing it.
                var added = new IfcCurtainWall(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
                added.AddToDatabase();
                // The mapping is recorded only after the element is registered, so add-on copies
                // below can resolve this id through map.
                map.Add(IfcId, added.IfcId);
                // Add-ons are listed under this element's id in thisAddOns. Ids that no longer
                // resolve to objects are skipped, and each remaining add-on is hooked onto the new
                // target id.
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
                {
                    foreach (var addOn in from id in addOns select Database.GetObject(id) into x where x != null select x)
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, added.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// A curtain wall is never copied as an add-on of another element; this matches AddOnTo
        /// returning an empty sequence.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Requires the same GlobalId and OwnerHistory before comparing content, so two walls with
        /// identical attributes but different GlobalIds are not the same data.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (!(item is null))
            {
                if (item is IfcCurtainWall x)
                {
                    if (GlobalId == x.GlobalId)
                    {
                        if (OwnerHistory == x.OwnerHistory)
                        {
                            return SameContent(x);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares entries directly, so references count as equal only when they hold the same
        /// ids. The entities behind them are not compared. These are the same fields, in the same
        /// order, that ComputeContentHash covers.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (!(item is null))
            {
                if (item is IfcCurtainWall x)
                {
                    if (Name == x.Name)
                    {
                        if (Description == x.Description)
                        {
                            if (ObjectType == x.ObjectType)
                            {
                                if (ObjectPlacement == x.ObjectPlacement)
                                {
                                    if (Representation == x.Representation)
                                    {
                                        if (Tag == x.Tag)
                                        {
                                            return PredefinedType == x.PredefinedType;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The order in which fields are added fixes the hash. Reordering these calls changes every
        /// stored hash and breaks matching against hashes computed elsewhere.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCurtainWallTypeEnum> predefinedType_9)
        {
            var hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, objectType_5);
            ImportIO.Add(hash, objectPlacement_6);
            ImportIO.Add(hash, representation_7);
            ImportIO.Add(hash, tag_8);
            // The Data flag is always hashed, but the enum value only when Data is Value. All null
            // entries therefore hash alike whatever enum they carry.
            hash.Add((byte) predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                hash.Add((byte) predefinedType_9.Value);
            }
            // Returns Inverse of the accumulated CRC32 as the content hash.
            return hash.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows ComputeContentHash field by field, but passes each reference to AddDeepHash with
        /// Database and addOns instead of adding the entry directly. It then folds in a hash of
        /// this element's add-on set.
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
            hash.Add((byte) PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                hash.Add((byte) PredefinedType.Value);
            }
            // When addOns is null or has no entry for this id, null is passed as this element's
            // add-on list.
            List<IfcId> thisHasAddOns = addOns != null && addOns.TryGetValue(IfcId, out var thisAddOns) ? thisAddOns : null;
            hash.Add(Database.DeepHashExpressSet(thisHasAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Each reference is compared in this element's database against the matching reference in
        /// x.Database. This lets SpawnDeepCopyTo match a source element with a candidate in another
        /// database. Checks return false at the first mismatch, in the same field order as
        /// DeepHash.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }
            if (!(item is IfcCurtainWall x))
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Representation, thisAddOns, x.Database, x.Representation, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns))
            {
                return false;
            }
            // PredefinedType is compared as a whole entry, so a null entry and a value entry
            // differ even when they hold the same enum.
            if (PredefinedType != x.PredefinedType)
            {
                return false;
            }
            // Each side looks up its add-ons under its own id in its own map, since the two
            // elements may come from different databases with different ids.
            List<IfcId> thisHasAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisHasAddOns_) ? thisHasAddOns_ : null;
            List<IfcId> xHasAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var xHasAddOns_) ? xHasAddOns_ : null;
            return Database.DeepEqualsExpressSet(thisHasAddOns, thisAddOns, x.Database, xHasAddOns, itemAddOns, true);
        }
    }
}
