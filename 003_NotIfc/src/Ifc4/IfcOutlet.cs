/*
 * Models an outlet product with a GUID, an owner history, six further attribute references and a
 * predefined type enum, and supplies its parsing, text output, geometry update, copying and
 * comparison. The content hash passed to the base covers name through predefined type but leaves
 * out the GUID and owner history. SameContent, DeepHash and DeepEquals use that same field set,
 * and SameData adds the two excluded fields. The public constructor registers the object; the
 * private one does not, so SpawnDeepCopyTo can build an unregistered probe for ExistingIfcId and
 * register a new outlet only when no deep match exists, while Spawn refuses a GUID already
 * present.
 */
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcOutlet : IfcFlowTerminal
    {
        /// <summary>
        /// Stored as an entry so an unset value is marked by its Data state; ComputeContentHash and
        /// DeepHash include the enum value only when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcOutletTypeEnum> PredefinedType;

        #region Class

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcOutlet;
        }

        #endregion Class

        #region Constructor

        /// <summary>
        /// Builds and registers the outlet under the given id; the hash is computed from name
        /// through predefined type only.
        /// </summary>
        public IfcOutlet(IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOutletTypeEnum> predefinedType_9)

            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5,
                objectPlacement_6, representation_7, tag_8, predefinedType_9,
                ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7,
                    tag_8, predefinedType_9))
        {
            // Runs after the base and the PredefinedType assignment, so the registered object
            // already holds every field.
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object; serves for the null-database probe and for the spawned
        /// copy, which SpawnDeepCopyTo registers itself.
        /// </summary>
        private IfcOutlet(IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOutletTypeEnum> predefinedType_9,
            uint contentHash)

            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5,
                objectPlacement_6, representation_7, tag_8, contentHash)
        {
            this.PredefinedType = predefinedType_9;
        }

        #endregion Constructor

        #region Spawn

        /// <summary>
        /// Unlike the content-matched reuse in SpawnDeepCopyTo, this demands a GUID not yet in db
        /// and throws otherwise; the outlet is registered one past the largest id, e.g. 101 when
        /// the largest is 100.
        /// </summary>
        public static IfcOutlet Spawn(IfcDatabase db,
            Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOutletTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcOutlet.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcOutlet(db, new IfcId(db.MaxIfcId() + 1), globalId_1,
                ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7,
                tag_8, predefinedType_9);
        }

        #endregion Spawn

        #region Ifc

        /// <summary>
        /// data[0] is not parsed because the GUID arrives already decoded as globalId_1; indexes 1
        /// to 8 feed the remaining attributes, and any index past the list reads "$", e.g. a list
        /// of 5 strings leaves placement, representation, tag and predefined type read from "$".
        /// </summary>
        public static (bool, IfcBase) TryOutletFromIfcString(IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            var result = true;
            var str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutlet " +
                    ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutlet " +
                    ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutlet " +
                    ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutlet " +
                    ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutlet " +
                    ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutlet " +
                    ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutlet " +
                    ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            str = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcOutletTypeEnum> predefinedType_9))
            {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOutlet " +
                    ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcOutletTypeEnum> from " + str);
                predefinedType_9 = new Entry<IfcOutletTypeEnum>(DataEntry.Null, IfcOutletTypeEnum.NULL);
            }

            // The outlet is built and registered even when the flag is false, with Null entries in
            // place of the fields that failed to parse.
            return (result, new IfcOutlet(database, id, globalId_1,
                ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6,
                representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
        /// database, while owner history, placement and representation use plain ToIfcString; the
        /// field order matches the indexes TryOutletFromIfcString reads.
        /// </summary>
        public override string ToString()
            {
                return ImportIO.ToIfcString(this.IfcId) + "= IFCOUTLET(" +
                global::ImportIO.ToIfcString(this.GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                ImportIO.ToIfcString(ObjectPlacement) + "," +
                ImportIO.ToIfcString(Representation) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) + ");";
            }

        /// <summary>
        /// Returns a new outlet under the same IfcId with only placement and representation
        /// replaced, registered through the public constructor; a null id becomes a DataEntry.Null
        /// entry and any other id a DataEntry.Value entry. The constructor takes placement before
        /// representation, the reverse of this method's parameter order.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcOutlet(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType,
                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                Tag,
                PredefinedType);
        }

        #endregion Ifc

        #region Copy

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
            {
            return base.ReferencedIfcIds();
        }

            /// <summary>
            /// The outlet's own id and every id-valued attribute are remapped through map; the GUID
            /// and predefined type carry over unchanged, and the public constructor registers the
            /// copy in other.
            /// </summary>
            public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
            {
                var id = this.IfcId.IfcIdCopy(map);
                var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
                var name_3 = Name.IfcIdCopy(map);
                var description_4 = Description.IfcIdCopy(map);
                var objectType_5 = ObjectType.IfcIdCopy(map);
                var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
                var representation_7 = Representation.IfcIdCopy(map);
                var tag_8 = Tag.IfcIdCopy(map);

                new IfcOutlet(other, id, GlobalId,
                    ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6,
                    representation_7, tag_8, PredefinedType);
            }

            #endregion Copy

            #region Spawn
        /// <summary>
        /// Copies this outlet into target, reusing an existing outlet there whose content matches
        /// deeply, and records the id pair in map.
        /// </summary>
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            // Outlets already in map are skipped, which also ends recursion through add-ons.
            if (map.ContainsKey(this.IfcId)) return;

            // All seven references, owner history included, are spawned before the probe, so the
            // hash and the comparison use target-side ids.
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            // A GUID already used in target is replaced by a fresh one from SpawnGuid; otherwise
            // the source GUID is kept.
            var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

            // The hash leaves out the GUID, so an outlet whose GUID was replaced above can still
            // match an existing outlet by content, in which case the drawn GUID is discarded.
            var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6,
                representation_7, tag_8, PredefinedType);

            var ids = target.ExistingIfcId(new IfcOutlet(null, NotIfc.IfcId.Null, globalId_1, ownerHistory_2,
                name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8,
                PredefinedType, contentHash));

            if (ids != null)
            {
                // Candidates are checked in ascending id order; DeepEquals ignores GUID and owner
                // history, so the first content match is reused as it stands.
                foreach (var x in ids.OrderBy(x => x.Id))
                {
                    var y = (IfcOutlet)target.GetObject(x);
                    if (DeepEquals(thisAddOns, y, targetAddOns, false))
                    {
                        map.Add(this.IfcId, x);
                        return;
                    }
                }
            }

            // The new outlet takes one past target's largest id and reuses the hash already
            // computed.
            var spawn = new IfcOutlet(target, new IfcId(target.MaxIfcId() + 1), globalId_1,
                ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7,
                tag_8, PredefinedType, contentHash);
            spawn.AddToDatabase();
            // Recorded before add-ons are spawned, so an add-on that reaches back to this outlet
            // hits the early return.
            map.Add(this.IfcId, spawn.IfcId);

            if (thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> ids1) && ids1 != null)
            {
                // Add-on ids that no longer resolve in the source database are skipped; each
                // remaining add-on is attached to the new outlet's id.
                foreach (IfcBase x in ids1.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
                }
            }
        }

        /// <summary>
        /// Nothing happens when an outlet is reached as another object's add-on.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
            IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {

        }

        #endregion Spawn

        #region Comparison

        /// <summary>
        /// Data equality is content equality plus a matching GUID and owner history.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcOutlet x && this.GlobalId == x.GlobalId &&
                this.OwnerHistory == x.OwnerHistory &&
                    SameContent(x)) return true;
            return false;
        }

        /// <summary>
        /// Compares the seven content fields by entry equality, without following references into
        /// the database.
        /// </summary>
        public override bool SameContent(IIfcBase item)
            {
                if (item is IfcOutlet x && this.Name == x.Name &&
                    this.Description == x.Description &&
                    this.ObjectType == x.ObjectType &&
                    this.ObjectPlacement == x.ObjectPlacement &&
                    this.Representation == x.Representation &&
                    this.Tag == x.Tag &&
                    this.PredefinedType == x.PredefinedType) return true;
                return false;
            }

        /// <summary>
        /// Each reference entry is added whole, in attribute order, before the enum.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
            Entry<IfcId> tag_8, Entry<IfcOutletTypeEnum> predefinedType_9)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            crc.Add((byte)predefinedType_9.Data);
            // The enum adds its Data byte and then its value byte only when set, so two Null
            // entries hash alike whatever value they hold.
            if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        #endregion Comparison

        #region Deep Copy

        /// <summary>
        /// Returns no ids: an outlet is not attached to any other object as an add-on.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows each content reference into Database instead of hashing raw ids, applies the
        /// same Data-then-value rule for the enum as ComputeContentHash, and appends the hash of
        /// this outlet's add-on list, passing a null list when addOns is null or lacks this id.
        /// </summary>
        public override uint DeepHash(
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            var result = new Obtevia.Crc32();
            result.AddDeepHash(Database, Name, addOns);
            result.AddDeepHash(Database, Description, addOns);
            result.AddDeepHash(Database, ObjectType, addOns);
            result.AddDeepHash(Database, ObjectPlacement, addOns);
            result.AddDeepHash(Database, Representation, addOns);
            result.AddDeepHash(Database, Tag, addOns);
            result.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) result.Add((byte)PredefinedType.Value);
            System.Collections.Generic.List<IfcId> thisAddOns =
                addOns != null && addOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> x1) ?
                x1 : null;
            result.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return result.Inverse;
        }

        /// <summary>
        /// Returns false for a null or non-outlet item; otherwise compares the six references
        /// through the objects they point to in each side's database, then the predefined type by
        /// entry equality, then both add-on lists. GUID and owner history take no part.
        /// </summary>
        public override bool DeepEquals(
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item,
            System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcOutlet x)) return false;

            if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
            if (PredefinedType != x.PredefinedType) return false;

            System.Collections.Generic.List<IfcId> ids1 = thisAddOns != null &&
                thisAddOns.TryGetValue(this.IfcId, out System.Collections.Generic.List<IfcId> x1) ? x1 : null;
            System.Collections.Generic.List<IfcId> ids2 = itemAddOns != null &&
                itemAddOns.TryGetValue(x.IfcId, out System.Collections.Generic.List<IfcId> x2) ? x2 : null;
            return Database.DeepEqualsExpressSet(ids1, thisAddOns, x.Database, ids2, itemAddOns, true);
        }

        #endregion Deep Copy
    }

}
