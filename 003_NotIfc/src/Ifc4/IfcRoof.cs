/*
 * Models a roof element that lives in an IfcDatabase. It can be built from explicit arguments,
 * from parsed text fields, or as a copy into another database, and it is written back out as one
 * text line. Every construction path ends in the private constructor, which receives a content
 * hash of every attribute except the global id and owner history. The public constructor also
 * registers the object in its database. Copying comes in two forms: a one-level copy that
 * translates ids through a caller-supplied map, and a deep copy that first passes each reference
 * through IfcIdSpawn, reuses a deep-equal object already in the target, and records old-to-new ids
 * in the shared map.
 */
using System.Collections.Generic;
using Obtevia;
using System.Linq;
using System;
using NotIfc;

namespace NotIfc.Ifc4
{
    public sealed class IfcRoof : IfcBuildingElement
    {
        /// <summary>
        /// Roof kind. The base class does not know about it, so this class adds it to the content
        /// hash, the string form and every comparison itself.
        /// </summary>
        public readonly Entry<IfcRoofTypeEnum> PredefinedType;

        public override NotIfc.Ifc4.IfcClassId ClassId()
        {
            return NotIfc.Ifc4.IfcClassId.IfcRoof;
        }

        /// <summary>
        /// Hashes the same attributes that SameContent compares, then calls AddToDatabase. An
        /// object built through this constructor is therefore registered by the time it returns.
        /// GlobalId and owner history are not part of the hash.
        /// </summary>
        public IfcRoof(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRoofTypeEnum> predefinedType_9)
            : this (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        { AddToDatabase(); }

        /// <summary>
        /// Assigns fields only and does not register the object. SpawnDeepCopyTo relies on this to
        /// build a lookup probe with a null database, and it registers the real copy explicitly
        /// only when no match exists.
        /// </summary>
        private IfcRoof(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRoofTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Gives the roof an id one above the database's current maximum; with a maximum of 41, the
        /// roof gets 42. Throws when the guid is already present, so callers that may hold
        /// duplicate guids must check beforehand.
        /// </summary>
        public static IfcRoof Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRoofTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcRoof.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            return new IfcRoof(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Parses the attribute strings of one roof record; index 0 belongs to the global id, which
        /// the caller has already decoded. Each field is parsed on its own. On failure it logs an
        /// error, substitutes a null entry and clears canParse, but parsing continues. All bad
        /// fields are therefore reported, and a roof is still constructed and registered. Callers
        /// must check the returned flag to know whether the object is faithful.
        /// </summary>
        public static (bool, IfcBase) TryRoofFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool canParse = true;

            // Missing trailing fields are read as "$" and go through the same parser. A list of
            // only four entries thus still yields an object rather than an index error.
            var s1 = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s1, out Entry<IfcId> ownerHistory_2))
            {
                canParse = false;
                Messages.Handle(Messages.Type.Error, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s1);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s2 = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s2, out Entry<IfcId> name_3))
            {
                canParse = false;
                Messages.Handle(Messages.Type.Error, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s2);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s3 = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s3, out Entry<IfcId> description_4))
            {
                canParse = false;
                Messages.Handle(Messages.Type.Error, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s3);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s4 = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s4, out Entry<IfcId> objectType_5))
            {
                canParse = false;
                Messages.Handle(Messages.Type.Error, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s4);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s5 = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s5, out Entry<IfcId> objectPlacement_6))
            {
                canParse = false;
                Messages.Handle(Messages.Type.Error, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s5);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s6 = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s6, out Entry<IfcId> representation_7))
            {
                canParse = false;
                Messages.Handle(Messages.Type.Error, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s6);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s7 = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s7, out Entry<IfcId> tag_8))
            {
                canParse = false;
                Messages.Handle(Messages.Type.Error, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s7);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            var s8 = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s8, out Entry<IfcRoofTypeEnum> predefinedType_9))
            {
                canParse = false;
                Messages.Handle(Messages.Type.Error, "IfcRoof " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcRoofTypeEnum> from " + s8);
                // The enum fallback is the enum's NULL member rather than a null id.
                predefinedType_9 = new Entry<IfcRoofTypeEnum>(DataEntry.Null, IfcRoofTypeEnum.NULL);
            }
            return (canParse, new IfcRoof(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        public override string ToString()
        {
            // Writes the fields in the same order TryRoofFromIfcString reads them. Name,
            // Description, ObjectType and Tag are rendered through SelectToIfcString with the
            // database, while the other references are written as plain entries.
            return ImportIO.ToIfcString(IfcId) + "= " + "IFCROOF(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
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
        /// Returns a new roof with the same id, guid and other attributes but the given placement
        /// and representation. A null id becomes a null entry instead of a value entry. The public
        /// constructor is used, so AddToDatabase is called for the replacement.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcRoof(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType,
                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                Tag, PredefinedType);
        }
        

        // Comparing/Copying logic
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // A roof adds only an enum value, which references nothing, so the base set of
            // references is the whole set.
            return base.ReferencedIfcIds();
        }

        // used in one-level copy
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id, including the roof's own, is translated through map. PredefinedType is a
            // plain value and is passed unchanged. The public constructor registers the copy in
            // other.
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            // "copy" also global id
            new IfcRoof(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        // deepCopy
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A roof that is already mapped is skipped, so reaching it twice during one deep copy
            // produces only one target object.
            if (!map.ContainsKey(IfcId))
            {
                // References are resolved before the roof itself, so the hash and the probe below
                // are built from target-side ids.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // global id
                var guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

                // Because the hash uses target-side ids, it can match objects already stored in
                // target that have the same content.
                var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);

                // look for identical object in target database
                var candidates = target.ExistingIfcId(new IfcRoof(null, IfcId.Null, guid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
                // ExistingIfcId may return null when nothing matches. Candidates are tried in
                // ascending id order, so among several equal objects the one with the lowest id is
                // reused, which keeps the result repeatable.
                if (candidates != null)
                {
                    foreach (var id in candidates.OrderBy(x => x.Id))
                    {
                        var item = (IfcRoof)target.GetObject(id);
                            // On a deep-equal match, the roof is mapped to the existing object,
                            // and neither a new roof nor its add-ons are created.
                            if (DeepEquals(thisAddOns, item, targetAddOns, false))
                            {
                                map.Add(IfcId, id);
                                return;
                            }
                    }
                }
                // not found, create new
                var element = new IfcRoof(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
                // Required because the private constructor does not register the object. The map
                // entry is written before add-ons are copied, since they receive the same map.
                element.AddToDatabase();
                map.Add(IfcId, element.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var addOnIds))
                {
                    if (addOnIds != null)
                    {

                        // Add-on ids that no longer resolve to an object are skipped. Each
                        // remaining add-on is copied and hooked onto the new roof's id.
                        foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                        { addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, element.IfcId); }
                    }
                }
            }
        }

        /// <summary>
        /// A roof is not copied as an add-on of anything, so this does nothing; AddOnTo likewise
        /// reports no hook ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        { }

        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcRoof entity)
                {
                    // Full equality adds global id and owner history to the content check.
                    return (GlobalId == entity.GlobalId && OwnerHistory == entity.OwnerHistory && SameContent(entity));
                }
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcRoof entity)
                {
                    // Compares entries, that is referenced ids, not the referenced objects. Two
                    // roofs that point at equal but distinct objects differ here but may still
                    // match under DeepEquals.
                    return Name == entity.Name && Description == entity.Description && ObjectType == entity.ObjectType && ObjectPlacement == entity.ObjectPlacement && Representation == entity.Representation && Tag == entity.Tag
                            && PredefinedType == entity.PredefinedType;
                }
            }
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRoofTypeEnum> predefinedType_9)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // The entry kind is hashed as one byte, and the enum value is added only when one is
            // present. A null type and a real value therefore feed different bytes, and an unset
            // value adds nothing further.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) { crc.Add((byte)predefinedType_9.Value); }

            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();

            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);

            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { crc.Add((byte)PredefinedType.Value); }

            // Add-ons recorded for this roof are folded in as well; when there is no recorded
            // list, null is passed.
            List<IfcId> list = (addOns != null && addOns.TryGetValue(this.IfcId, out var l1)) ? l1 : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, list, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Follows each reference into its own database, so roofs in different databases can
        /// compare equal. Global id and owner history are ignored. Checks stop at the first
        /// difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            var other = item as IfcRoof;
            if (other == null) { return false; }

            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }

            // PredefinedType is a plain value and is compared directly.
            if (PredefinedType != other.PredefinedType)  { return false; }

            List<IfcId> thisAddOnList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l1)) ? l1 : null;
            List<IfcId> itemAddOnList = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var l2)) ? l2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnList, thisAddOns, other.Database, itemAddOnList, itemAddOns, true);
        }
    }
}
