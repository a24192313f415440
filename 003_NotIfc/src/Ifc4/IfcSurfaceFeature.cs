/*
 * Holds one surface feature record of an IFC model in an IfcDatabase, with a GUID and owner
 * history as identity and name, description, object type, placement, representation, tag and
 * predefined type as content. Records enter a database by parsing a list of field strings, by
 * Spawn with a fresh id, or by copying from another database. The public constructor registers
 * each object it builds. The private one only builds, so its object can serve as a lookup probe. A
 * CRC32 content hash over the content fields lets SpawnDeepCopyTo find candidate records in the
 * target, and DeepEquals confirms a candidate before it is reused.
 */
namespace NotIfc.Ifc4
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class IfcSurfaceFeature : IfcFeatureElement
    {
        /// <summary>
        /// Enumerated subtype of the feature. Unlike the inherited fields it holds no entity id, so
        /// copies take it unchanged and the hashes add it as bytes.
        /// </summary>
        public readonly Entry<IfcSurfaceFeatureTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcSurfaceFeature;

        /// <summary>
        /// Computes the content hash from the content fields only, leaving GlobalId and
        /// OwnerHistory out. It passes the hash to the private constructor and then hands the
        /// finished object to AddToDatabase.
        /// </summary>
        public IfcSurfaceFeature(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSurfaceFeatureTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Builds the object without registering it. SpawnDeepCopyTo uses it with a null database
        /// to make a probe for ExistingIfcId, and with a real target before calling AddToDatabase
        /// itself.
        /// </summary>
        private IfcSurfaceFeature(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSurfaceFeatureTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// The GUID is this record's identity, so a GUID already known to db is rejected rather
        /// than reused. The new record takes the next id after the largest in use, for example 42
        /// when MaxIfcId returns 41, and the public constructor registers it.
        /// </summary>
        public static IfcSurfaceFeature Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSurfaceFeatureTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcSurfaceFeature.Spawn : database already contains guid " + globalId_1.IfcGuid);

            var id = new IfcId(db.MaxIfcId() + 1);
            return new IfcSurfaceFeature(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Field strings are read from position 1 on, because the GUID at position 0 arrives
        /// already parsed as globalId_1. Every field is attempted even after a failure, so all bad
        /// fields are reported, and success only tells the caller whether any of them failed.
        /// </summary>
        public static (bool, IfcBase) TrySurfaceFeatureFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var success = true;
            string s;
            // A missing position is read as "$", the STEP unset marker; with a six-item list,
            // positions 6 to 8 all fall back to it.
            s = 1 < data.Count ? data[1] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                // A field that cannot be parsed is reported and replaced by a null entry, so
                // construction can still go ahead.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            // The predefined type parses to an enum entry instead of an id. Its fallback pairs
            // DataEntry.Null with the NULL enum member.
            if (!s.TryFromIfcString(out Entry<IfcSurfaceFeatureTypeEnum> predefinedType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSurfaceFeature " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcSurfaceFeatureTypeEnum> from " + s);
                predefinedType_9 = new Entry<IfcSurfaceFeatureTypeEnum>(DataEntry.Null, IfcSurfaceFeatureTypeEnum.NULL);
            }


            // Even with success false the object is built through the public constructor and so
            // handed to AddToDatabase.
            return (success, new IfcSurfaceFeature(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Writes the record as one STEP instance line. Name, Description, ObjectType and Tag are
        /// written through SelectToIfcString with the database, while the other fields print their
        /// own entry text.
        /// </summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCSURFACEFEATURE("
                                                  + GlobalId.ToIfcString() + ","
                                                  + OwnerHistory.ToIfcString() + ","
                                                  + Name.SelectToIfcString(Database) + ","
                                                  + Description.SelectToIfcString(Database) + ","
                                                  + ObjectType.SelectToIfcString(Database) + ","
                                                  + ObjectPlacement.ToIfcString() + ","
                                                  + Representation.ToIfcString() + ","
                                                  + Tag.SelectToIfcString(Database) + ","
                                                  + PredefinedType.ToIfcString() + ");";

        /// <summary>
        /// Returns a new object with the same IfcId and GlobalId and with the given placement and
        /// representation swapped in. A null id becomes a DataEntry.Null entry instead of a value
        /// entry. The public constructor is used, so the new object goes to AddToDatabase under the
        /// existing id.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
            => new IfcSurfaceFeature(Database, IfcId, GlobalId,
                                               OwnerHistory, Name, Description, ObjectType,
                                               new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                                               new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                                               Tag, PredefinedType);

        /// <summary>
        /// The predefined type holds no entity id, so the references come only from the inherited
        /// fields.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies the record into other with its own id and every id-valued field translated
        /// through map, keeping GlobalId and the predefined type unchanged.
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


            _ = new IfcSurfaceFeature(other,
                                              id, GlobalId,
                                              ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);

        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
                                             IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // if already remapped, we are done
            if (map.ContainsKey(IfcId))
                return;

            // Referenced records are copied first, so their target ids are known before the
            // content hash and the match search below use them.
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            // Keeps the source GUID unless the target already has a record with it, in which case
            // the target spawns a new GUID.
            var guid = target.GetIfcIdForGuid(GlobalId) is null ? GlobalId : target.SpawnGuid();

            // The hash leaves out GlobalId and OwnerHistory, so a target record with another GUID
            // can still be found as a match on content.
            var contentHash = ComputeContentHash(
                name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);

            // The probe has a null database and a null id. It is never registered and serves only
            // as the key for the lookup.
            var existing = target.ExistingIfcId(new IfcSurfaceFeature(null, IfcId.Null,
                                                                              guid,
                                                                              ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));

            // try to find an existing one
            if (existing != null)
                foreach (var id in existing.OrderBy(x => x.Id))
                {
                    // Candidates are checked in ascending id order, so the lowest-id record that
                    // is deep-equal wins. DeepEquals compares referenced records and add-on sets,
                    // so a matching hash alone does not cause reuse.
                    var r = (IfcSurfaceFeature)target.GetObject(id);
                    if (DeepEquals(thisAddOns, r, targetAddOns, false))
                    {
                        // Recording the match ends the copy. This record's add-ons are not spawned
                        // in this branch, because DeepEquals already required the matched record's
                        // add-on set to be equal.
                        map.Add(IfcId, id);
                        return;
                    }
                }

            {
                // hadn't found one, create here
                var r = new IfcSurfaceFeature(target,
                                                      new IfcId(target.MaxIfcId() + 1),
                                                      guid,
                                                      ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
                // The private constructor skipped registration, so it is done here before the
                // mapping is recorded.
                r.AddToDatabase();

                // The mapping is recorded before add-ons are spawned, so map already holds this
                // record while they run.
                map.Add(IfcId, r.IfcId);

                // Add-ons listed for this record are looked up in the source database, and ones
                // not found there are skipped. Each remaining add-on is spawned into target with
                // the new record's id as its hook.
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
                    foreach (var gc in addOns
                        .Select(id => Database.GetObject(id))
                        .Where(x => x != null))
                            gc.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, r.IfcId);
            }
        }

        /// <summary>
        /// This type takes no action when it is spawned as an add-on of another record.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
                                          IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,
                                          IfcId hookId)
        {
        }

        /// <summary>
        /// An identity match needs equal GlobalId and OwnerHistory in addition to the content
        /// match.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null
                && item is IfcSurfaceFeature o
                && GlobalId == o.GlobalId
                && OwnerHistory == o.OwnerHistory)
                return SameContent(o);
            return false;
        }

        /// <summary>
        /// Compares the same fields that feed ComputeContentHash, entry by entry, without following
        /// references into the database.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null
                && item is IfcSurfaceFeature o
                && Name == o.Name
                && Description == o.Description
                && ObjectType == o.ObjectType
                && ObjectPlacement == o.ObjectPlacement
                && Representation == o.Representation
                && Tag == o.Tag
                && PredefinedType == o.PredefinedType)
                return true;
            return false;
        }

        /// <summary>
        /// Feeds the content fields into a CRC32 in a fixed order and returns the inverted value.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcSurfaceFeatureTypeEnum> predefinedType_9)
        {
            Obtevia.Crc32 crc32 = new Obtevia.Crc32();

            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(objectPlacement_6);
            crc32.Add(representation_7);
            crc32.Add(tag_8);
            // The enum is added as its data-state byte, with the value byte added only when a
            // value is present. Two null entries therefore hash alike, whatever value they carry.
            crc32.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc32.Add((byte)predefinedType_9.Value);


            return crc32.Inverse;
        }

        /// <summary>
        /// A surface feature hooks onto no other record, so the list is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, each referenced field is hashed through its record in Database
        /// together with the add-on map. The add-on set attached to this record is hashed as a
        /// whole at the end, and GlobalId and OwnerHistory stay out, as in the content hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ObjectType, addOns);
            crc32.AddDeepHash(Database, ObjectPlacement, addOns);
            crc32.AddDeepHash(Database, Representation, addOns);
            crc32.AddDeepHash(Database, Tag, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc32.Add((byte)PredefinedType.Value);
            // With a null map, or no entry for this record, the add-on set is hashed from a null
            // list.
            var list = addOns != null && addOns.TryGetValue(IfcId, out var hookGeometries) ? hookGeometries : null;
            crc32.Add(Database.DeepHashExpressSet(list, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Walks the same fields as DeepHash. Referenced records are compared across the two
        /// databases and the predefined type by entry, then the add-on sets are compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            IfcSurfaceFeature o = item as IfcSurfaceFeature;
            if (o == null)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, o.Database, o.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, o.Database, o.Tag, itemAddOns))
                return false;
            if (PredefinedType != o.PredefinedType)
                return false;
            // Each side looks up its add-ons under its own id, because the two records can have
            // different ids in different databases.
            var EL = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var hookEL) ? hookEL : null;
            var FL = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var itemFL) ? itemFL : null;
            return Database.DeepEqualsExpressSet(EL, thisAddOns, o.Database, FL, itemAddOns, true);
        }
    }
}
