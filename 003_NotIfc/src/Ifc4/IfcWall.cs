/*
 * Represents one wall record in an IFC database, with a predefined type on top of the attributes
 * inherited from IfcBuildingElement. Walls come from three places: text parsing in
 * TryWallFromIfcString, Spawn with a fresh id, or copying into another database. A content hash
 * over the name, description, object type, placement, representation, tag and predefined type is
 * computed once at construction and passed to the base class. SpawnDeepCopyTo uses that hash,
 * together with DeepEquals, to reuse an equal wall already in the target instead of adding a
 * duplicate. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover the same seven
 * fields and leave out the global id and owner history.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public class IfcWall : IfcBuildingElement
    {
        /// <summary>
        /// Readonly, so changing the type means building a new wall. The entry holds a DataEntry
        /// flag plus an enum value.
        /// </summary>
        public readonly Entry<IfcWallTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcWall;

        /// <summary>
        /// Registers the new object through AddToDatabase. Every caller of this constructor
        /// therefore adds to its database, including the parser, AddCopyTo and UpdateWithGeometry.
        /// </summary>
        public IfcWall(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) => AddToDatabase();
        /// <summary>
        /// Takes a precomputed hash and does not register. SpawnDeepCopyTo relies on this for its
        /// database-less probe and for the copy it registers only after the duplicate check.
        /// </summary>
        protected IfcWall(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) => PredefinedType = predefinedType_9;


        public static IfcWall Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9)
        {
            // A guid may appear only once per database, so a second wall with the same guid throws
            // instead of being added.
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception("IfcWall.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one past the largest id in use. For example, a maximum of 41 gives the
            // new wall id 42.
            return new IfcWall(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }


        /// <summary>
        /// Index 0 of data is never read because the global id arrives already parsed. Indices 1 to
        /// 8 map to attributes 2 to 9 in declaration order.
        /// </summary>
        public static (bool, IfcBase) TryWallFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            // Stays true only if all eight fields parse. A failure logs an error and substitutes a
            // null entry, but parsing continues, so every bad field is reported in one pass.
            var result = true;

            // A short list is padded with "$", the STEP unset marker, instead of being indexed out
            // of range. A list of length 1 yields "$" for every field.
            var d_2 = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(d_2, out Entry<IfcId> ownerHistory_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d_2);
                // The fallback is an explicit null entry, so the constructor always receives a
                // value.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var d_3 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(d_3, out Entry<IfcId> name_3))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var d_4 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(d_4, out Entry<IfcId> description_4))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var d_5 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(d_5, out Entry<IfcId> objectType_5))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d_5);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var d_6 = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(d_6, out Entry<IfcId> objectPlacement_6))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d_6);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var d_7 = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(d_7, out Entry<IfcId> representation_7))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d_7);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var d_8 = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(d_8, out Entry<IfcId> tag_8))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d_8);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var d_9 = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(d_9, out Entry<IfcWallTypeEnum> predefinedType_9))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWall " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcWallTypeEnum> from " + d_9);
                // The enum fallback uses IfcWallTypeEnum.NULL with a Null flag, matching the
                // reference fallbacks above.
                predefinedType_9 = new Entry<IfcWallTypeEnum>(DataEntry.Null, IfcWallTypeEnum.NULL);
            }

            // The wall is built and registered even when result is false, so callers must check
            // the flag rather than the returned object.
            return (result, new IfcWall(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Writes fields in the same order the parser reads them. Name, Description, ObjectType and
        /// Tag go through SelectToIfcString, which also receives Database; the other fields are
        /// written on their own.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCWALL(" +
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

        /// <summary>
        /// Keeps the same IfcId and guid and swaps only placement and representation. A null id
        /// becomes a Null-flagged entry and any other id becomes a Value entry.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
            => new IfcWall(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType,
                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                Tag, PredefinedType);



        /// <summary>
        /// PredefinedType is an enum rather than a reference, so the base list is complete.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();


        /// <summary>
        /// Every reference, including the wall's own id, is translated through map, while GlobalId
        /// and PredefinedType are copied unchanged. Map must already hold the target ids for all of
        /// them.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var owi = OwnerHistory.IfcIdCopy(map);
            var ni = Name.IfcIdCopy(map);
            var ii = Description.IfcIdCopy(map);
            var oti = ObjectType.IfcIdCopy(map);
            var op = ObjectPlacement.IfcIdCopy(map);
            var rep = Representation.IfcIdCopy(map);
            var ti = Tag.IfcIdCopy(map);
            // The result is not kept because the public constructor registers the wall in other.
            new IfcWall(other, id, GlobalId, owi, ni, ii, oti, op, rep, ti, PredefinedType);
        }


        /// <summary>
        /// Copies the wall and, recursively, what it references into target, recording
        /// source-to-target ids in map. An equal wall already in target is reused instead of
        /// duplicated.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A wall already in map is skipped, so shared or repeated references are copied only
            // once.
            if (!map.ContainsKey(IfcId))
            {
                // References are spawned first so the entries below hold target-side ids. The hash
                // and the comparison are then made in the target's terms.
                var ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // The source guid is kept unless target already uses it, in which case a new guid
                // is spawned.
                var guid = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
                var hash = ComputeContentHash(name, description, objectType, objectPlacement, representation, tag, PredefinedType);
                // The probe has no database and a null id, and is built with the non-registering
                // constructor, so it exists only to query target.
                var existing = target.ExistingIfcId(new IfcWall(null, IfcId.Null, guid, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType, hash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id wins consistently.
                    foreach (var exId in from x in existing orderby x.Id select x)
                    {
                        var ex = (IfcWall)target.GetObject(exId);
                        if (this.DeepEquals(thisAddOns, ex, targetAddOns, false))
                        {
                            // Reusing a match returns early, so this wall's add-ons are not copied
                            // onto the existing wall.
                            map.Add(IfcId, exId);
                            return;
                        }
                    }
                }
                var n = new IfcWall(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType, hash);
                // Explicit registration is needed because the protected constructor does not add
                // to the database.
                n.AddToDatabase();
                map.Add(IfcId, n.IfcId);

                // Each add-on listed for this wall in thisAddOns is copied and hooked to the new
                // target id. Ids with no object in Database are filtered out.
                if (thisAddOns.TryGetValue(IfcId, out var atl))
                {
                    if (atl != null)
                    {
                        var a = from id in atl select Database.GetObject(id) into ibs where ibs != null select ibs;
                        foreach (var ooo in a)
                        {
                            ooo.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, n.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty because a wall is never an add-on of something else, which matches AddOnTo.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        { }


        public override bool SameData(IIfcBase item)
        {
            // Adds the identity fields, global id and owner history, on top of the content
            // comparison.
            if ((item is IfcWall x) && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory)
                return SameContent(x);
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcWall x)
            {
                // Checking ClassId rejects a derived type that reports a different class id, even
                // though it passes the IfcWall cast.
                return IfcClassId.IfcWall == x.ClassId() && Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && Tag == x.Tag && PredefinedType == x.PredefinedType;
            }
            return false;
        }



        /// <summary>
        /// Leaves out globalId and ownerHistory, so walls differing only in those share a hash.
        /// This is what lets SpawnDeepCopyTo find content duplicates.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWallTypeEnum> predefinedType_9)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            // The flag byte is always hashed, but the enum byte only when a value is set. Any two
            // Null-flagged entries therefore hash the same whatever enum they carry.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike the content hash, this follows referenced objects through AddDeepHash and also
        /// folds in this wall's add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var h = new Obtevia.Crc32();
            h.AddDeepHash(Database, Name, addOns);
            h.AddDeepHash(Database, Description, addOns);
            h.AddDeepHash(Database, ObjectType, addOns);
            h.AddDeepHash(Database, ObjectPlacement, addOns);
            h.AddDeepHash(Database, Representation, addOns);
            h.AddDeepHash(Database, Tag, addOns);
            h.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                h.Add((byte)PredefinedType.Value);
            // A missing addOns dictionary, or no entry for this id, passes null as the add-on set.
            var aolA = addOns != null && addOns.TryGetValue(IfcId, out var aol) ? aol : null;
            h.Add(Database.DeepHashExpressSet(aolA, addOns, true));
            return h.Inverse;
        }

        /// <summary>
        /// Compares field by field in the same order as the hash and returns at the first
        /// difference. The add-on sets are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcWall x))
                return false;
            if (IfcClassId.IfcWall != x.ClassId())
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, x.Database, x.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns))
                return false;
            if (PredefinedType != x.PredefinedType)
                return false;
            // Each side's add-ons are looked up under its own id in its own dictionary, since the
            // two walls may live in different databases.
            var a = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ta) ? ta : null;
            var b = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var ib) ? ib : null;
            return Database.DeepEqualsExpressSet(a, thisAddOns, x.Database, b, itemAddOns, true);
        }

    }
}
