using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// A beam standard case entity with nine attributes after its id: GlobalId, OwnerHistory, the
    /// six reference entries Name through Tag, and PredefinedType. Both constructors store a
    /// precomputed content hash built from Name through PredefinedType only, so GlobalId and
    /// OwnerHistory never affect it.
    /// </summary>
    public sealed class IfcBeamStandardCase : IfcBeam
    {
		public override IfcClassId ClassId() { return IfcClassId.IfcBeamStandardCase; }

		/// <summary>
		/// Computes the content hash from the seven content attributes before chaining to the
		/// private constructor, then registers the finished object in the database.
		/// </summary>
		public IfcBeamStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBeamTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Registration runs only here, so objects built through the private constructor stay
            // outside any database until AddToDatabase is called on them.
            AddToDatabase();
        }

		/// <summary>
		/// Takes an already computed hash and does not register. SpawnDeepCopyTo uses it both for
		/// an unregistered lookup probe and for a copy it registers itself.
		/// </summary>
		private IfcBeamStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBeamTypeEnum> predefinedType_9, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, contentHash)
		{
		}

		/// <summary>
		/// Creates a new entity with the next free id. For example, if MaxIfcId returns 41 the new
		/// beam gets id 42. Duplicate GlobalIds are rejected by throwing rather than by reusing the
		/// existing entity.
		/// </summary>
		public static IfcBeamStandardCase Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBeamTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception($"IfcBeamStandardCase.Spawn : database already contains guid {globalId_1.IfcGuid}");
            }
            // Goes through the public constructor, so the returned object is already registered in
            // db.
            return new IfcBeamStandardCase(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Parses attributes 1 to 8 of a raw attribute list; GlobalId arrives already parsed as
        /// globalId_1, which is why index 0 is never read. A failed field is logged, replaced by a
        /// Null entry and turns the result flag false, but parsing continues, so every field is
        /// reported in one pass.
        /// </summary>
        public static (bool, IfcBase) TryBeamStandardCaseFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
            string s;
            bool res = true;
            // Missing trailing attributes read as "$". With a five-item list, indices 5 to 8 all
            // take this default.
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, $"IfcBeamStandardCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                // The Null fallback lets the entity still be built, so a partly broken record
                // remains in the database with unset fields.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, $"IfcBeamStandardCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, $"IfcBeamStandardCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, $"IfcBeamStandardCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, $"IfcBeamStandardCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, $"IfcBeamStandardCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, $"IfcBeamStandardCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
            s = 8 < data.Count ? data[8] : "$";
            // PredefinedType is an enumeration, so it is parsed as an Entry of IfcBeamTypeEnum and
            // falls back to the NULL member.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcBeamTypeEnum> predefinedType_9))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, $"IfcBeamStandardCase {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcBeamTypeEnum> from {s}");
                predefinedType_9 = new Entry<IfcBeamTypeEnum>(DataEntry.Null, Ifc4.IfcBeamTypeEnum.NULL);
			}
            // The public constructor registers the entity even when res is false; callers learn of
            // errors only from the first tuple item.
            return (res, new IfcBeamStandardCase(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

        /// <summary>
        /// Writes the attributes in the same order TryBeamStandardCaseFromIfcString reads them.
        /// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
        /// Database, while the other entries are written directly.
        /// </summary>
        public override String ToString()
        {
            return "" + ImportIO.ToIfcString(IfcId) + "= IFCBEAMSTANDARDCASE(" + $"{(global::ImportIO.ToIfcString(GlobalId))}," + $"{ImportIO.ToIfcString(OwnerHistory)}," + $"{ImportIO.SelectToIfcString(Name, Database)}," + $"{ImportIO.SelectToIfcString(Description, Database)}," + $"{ImportIO.SelectToIfcString(ObjectType, Database)}," + $"{ImportIO.ToIfcString(ObjectPlacement)}," + $"{ImportIO.ToIfcString(Representation)}," + $"{ImportIO.SelectToIfcString(Tag, Database)}," + $"{ImportIO.ToIfcString(PredefinedType)}" + ");";
        }

		/// <summary>
		/// Returns a fresh instance under the same IfcId and GlobalId with only placement and
		/// representation replaced; a null id becomes a Null entry instead of a Value entry. The
		/// public constructor recomputes the hash and calls AddToDatabase.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcBeamStandardCase(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}

		/// <summary>
		/// Adds no references beyond those the base class reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		/// <summary>
		/// Copies this entity into other, translating its own id and every reference through map.
		/// GlobalId and the PredefinedType enum are not ids, so they are copied unchanged. Any id
		/// the map must translate has to be present in it before this call.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var p0 = IfcId.IfcIdCopy(map);
            var p2 = OwnerHistory.IfcIdCopy(map);
            var p3 = Name.IfcIdCopy(map);
            var p4 = Description.IfcIdCopy(map);
            var p5 = ObjectType.IfcIdCopy(map);
            var p6 = ObjectPlacement.IfcIdCopy(map);
            var p7 = Representation.IfcIdCopy(map);
            var p8 = Tag.IfcIdCopy(map);
			// The public constructor registers the copy in other, so the result does not need to
			// be kept.
			new IfcBeamStandardCase(other, p0, GlobalId, p2, p3, p4, p5, p6, p7, p8, PredefinedType);
            return;
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // The map doubles as a visited set. An entity that is already mapped is not copied a
            // second time.
            if (!map.ContainsKey(IfcId))
            {
                // References are spawned first so their target ids are known before the hash and
                // the probe are built.
                var p2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var p3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var p4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var p5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var p6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var p7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var p8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // If the target already uses this GlobalId, the copy gets a new guid from
                // target.SpawnGuid; otherwise it keeps the source GlobalId.
                var globalId = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                var contentHash = ComputeContentHash(p3, p4, p5, p6, p7, p8, PredefinedType);
                // The probe has a null database and a Null id and is never registered. It only
                // serves to look up target entities with matching content.
                var existing = target.ExistingIfcId(new IfcBeamStandardCase(null, NotIfc.IfcId.Null, globalId, p2, p3, p4, p5, p6, p7, p8, PredefinedType, contentHash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id is reused. This makes repeated copies reproducible.
                    foreach (var id in existing.OrderBy(x => x.Id))
                    {
                        var candidate = (IfcBeamStandardCase)target.GetObject(id);
                        // Hash matches are confirmed with a full DeepEquals, including add-ons,
                        // before reuse. An equal hash alone is not enough.
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // No equal entity was found, so a new one is created with the next free target id.
                // The hash is reused, and registration follows explicitly because this is the
                // private constructor.
                var item = new IfcBeamStandardCase(target, new IfcId(target.MaxIfcId() + 1), globalId, p2, p3, p4, p5, p6, p7, p8, PredefinedType, contentHash);
                item.AddToDatabase();
                map.Add(IfcId, item.IfcId);
                // Each add-on listed for this entity is resolved in the source Database, entries
                // that resolve to null are skipped, and the rest are spawned into target hooked to
                // the new item's id.
                List<IfcId> addOns; if (thisAddOns.TryGetValue(IfcId, out addOns) && addOns != null) { foreach (var subItem in addOns.Select(x => Database.GetObject(x)).Where(x => x != null)) { subItem.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId); } }
            }
            return;
        }

        /// <summary>
        /// A beam standard case is never an add-on of another entity, so this does nothing; AddOnTo
        /// below agrees by returning no ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {}

		/// <summary>
		/// Identity-level equality: GlobalId and OwnerHistory must match in addition to everything
		/// SameContent checks.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
            if (item != null && item is IfcBeamStandardCase obj)
            {
                if (GlobalId == obj.GlobalId && OwnerHistory == obj.OwnerHistory)
                {
                    return SameContent(obj);
				}
			}
            return false;
		}

		/// <summary>
		/// Compares exactly the seven attributes that feed ComputeContentHash, so equal content
		/// always gives equal hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
            if (item != null && item is IfcBeamStandardCase obj)
            {
                if (Name == obj.Name && Description == obj.Description && ObjectType == obj.ObjectType && ObjectPlacement == obj.ObjectPlacement && Representation == obj.Representation && Tag == obj.Tag)
                {
                    return PredefinedType == obj.PredefinedType;
				}
			}
            return false;
		}

        static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBeamTypeEnum> predefinedType_9)
        {
            var c = new Crc32();
			c.Add(name_3);
			c.Add(description_4);
			c.Add(objectType_5);
			c.Add(objectPlacement_6);
			c.Add(representation_7);
			c.Add(tag_8);
            // The presence flag is hashed first, and the enum value is added only when the entry
            // holds a value. Two unset entries therefore hash alike whatever their Value field
            // contains.
            c.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                c.Add((byte)predefinedType_9.Value);
            }
            return c.Inverse;
        }

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Like the content hash, but each reference is hashed through the Database by what it
		/// points to rather than by its id number, and this entity's add-on set is hashed last.
		/// This lets equal structures in different databases hash alike.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
            var c = new Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, ObjectType, addOns);
            c.AddDeepHash(Database, ObjectPlacement, addOns);
            c.AddDeepHash(Database, Representation, addOns);
            c.AddDeepHash(Database, Tag, addOns);
            c.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                c.Add((byte)PredefinedType.Value);
            }
            // Passes the list of add-on ids for this entity, or null when the dictionary is
            // missing or has no entry for it.
            c.Add(Database.DeepHashExpressSet(addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> _2) ? _2 : null, addOns, true));
			return c.Inverse;
		}

		/// <summary>
		/// Structural equality across two databases: references are compared by what they point to,
		/// the enum by value, and the add-on sets last. GlobalId and OwnerHistory are not compared,
		/// so a copy under a new guid can still match.
		/// </summary>
		public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
            if (!(item is IfcBeamStandardCase obj)) { return false; }
            if (! Database.DeepEquals(Name, thisAddOns, obj.Database, obj.Name, itemAddOns)) { return false; }
            if (! Database.DeepEquals(Description, thisAddOns, obj.Database, obj.Description, itemAddOns)) { return false; }
            if (! Database.DeepEquals(ObjectType, thisAddOns, obj.Database, obj.ObjectType, itemAddOns)) { return false; }
            if (! Database.DeepEquals(ObjectPlacement, thisAddOns, obj.Database, obj.ObjectPlacement, itemAddOns)) { return false; }
            if (! Database.DeepEquals(Representation, thisAddOns, obj.Database, obj.Representation, itemAddOns)) { return false; }
            if (! Database.DeepEquals(Tag, thisAddOns, obj.Database, obj.Tag, itemAddOns)) { return false; }
            if (PredefinedType != obj.PredefinedType) { return false; }
            // Each side's add-ons are looked up in its own dictionary under its own id, because
            // the two ids usually differ between databases.
            return Database.DeepEqualsExpressSet(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> _2) ? _2 : null, thisAddOns, obj.Database, itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out List<IfcId> _3) ? _3 : null, itemAddOns, true);
		}
	}
}
